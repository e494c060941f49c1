/*
 * Holds one point of a drive: the drive and car it belongs to, its date and a set of integer and
 * floating-point values. Every value is passed to the single constructor, and all properties have
 * private setters, so a point cannot be changed once it is built. Points are matched to their
 * drive only by DriveId.
 */
using System;

namespace KnihaJizd.Model
{
    public class DrivePoint
    {
        /// <summary>
        /// The drive list finds the last point of a drive and removes a drive's points by DriveId
        /// alone, so CarId plays no part in that grouping.
        /// </summary>
        private int driveId;
        private int carId;
        private DateTime date;

        private int iz;

        private double lt;
        private double ld;
        
        private int sp;

        private int hd;
        
        private int s1;
        private int s2;

        private double t1;
        private double t2;

        private double un;

        private int i;
        private int o;

        public int DriveId
        {
            get { return driveId; }
            private set { driveId = value; }
        }
        public int CarId
        {
            get { return carId; }
            private set { carId = value; }
        }
        public DateTime Date
        {
            get { return date; }
            private set { date = value; }
        }

        public int IZ
        {
            get { return iz; }
            private set { iz = value; }
        }

        public double LT
        {
            get { return lt; }
            private set { lt = value; }
        }
        public double LD
        {
            get { return ld; }
            private set { ld = value; }
        }

        public int SP
        {
            get { return sp; }
            private set { sp = value; }
        }

        public int HD
        {
            get { return hd; }
            private set { hd = value; }
        }

        public int S1
        {
            get { return s1; }
            private set { s1 = value; }
        }
        public int S2
        {
            get { return s2; }
            private set { s2 = value; }
        }

        public double T1
        {
            get { return t1; }
            private set { t1 = value; }
        }
        public double T2
        {
            get { return t2; }
            private set { t2 = value; }
        }

        public double UN
        {
            get { return un; }
            private set { un = value; }
        }

        public int I
        {
            get { return i; }
            private set { i = value; }
        }
        public int O
        {
            get { return o; }
            private set { o = value; }
        }

        /// <summary>
        /// Konstruktor Bodu Jizdy
        /// </summary>
        /// <param name="driveId">ID jizdy ke které bod patři</param>
        /// <param name="carId">ID vozu ke kterému bod patří</param>
        /// <param name="date">datum</param>
        public DrivePoint(int driveId, int carId, DateTime date, int iz, double lt, double ld, int sp, int hd, int s1, int s2, double t1, double t2, double un, int i, int o)
        {
            // Parameters come in the same order as the fields are declared, so callers must pass
            // the values in exactly this order. If they swap two parameters of the same type, such
            // as s1 and s2 or t1 and t2, the code still compiles and the two values are simply
            // exchanged.
            DriveId = driveId;
            CarId = carId;
            Date = date;
            IZ = iz;
            LT = lt;
            LD = ld;
            SP = sp;
            HD = hd;
            S1 = s1;
            S2 = s2;
            T1 = t1;
            T2 = t2;
            UN = un;
            I = i;
            O = o;
        }

    }
}
