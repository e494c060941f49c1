namespace KnihaJizd.Model
{
    /// <summary>
    /// Jízda, která ještě nebyla uzavřena (vůz je ve stavu jízda)
    /// </summary>
    public class OpenDrive
    {
        private int driveId;
        private int carId;
        private bool hasStart;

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
        /// <summary>
        /// Zda začátek jízdy měl platnou polohu
        /// </summary>
        public bool HasStart
        {
            get { return hasStart; }
            private set { hasStart = value; }
        }

        /// <summary>
        /// Konstruktor otevřené jízdy
        /// </summary>
        /// <param name="driveId">ID jízdy</param>
        /// <param name="carId">ID vozu</param>
        /// <param name="hasStart">zda začátek jízdy měl platnou polohu</param>
        public OpenDrive(int driveId, int carId, bool hasStart)
        {
            DriveId = driveId;
            CarId = carId;
            HasStart = hasStart;
        }
    }
}
