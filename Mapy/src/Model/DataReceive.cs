using System;
using System.Runtime.InteropServices;

namespace Mapy.Model
{
    /// <summary>
    /// Odpověď GPS konektoru s polohou vozidla, jak jde po síti: přesně 63 bajtů bez zarovnání.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DataReceive
    {
        /// <summary>
        /// Magické číslo odpovědi, 0xBBBB.
        /// </summary>
        public ushort MagicNumber;

        /// <summary>
        /// Příkaz; poloha vozidla je 1.
        /// </summary>
        public byte Prikaz;

        /// <summary>
        /// Adresa vozidla.
        /// </summary>
        public ushort Id;

        /// <summary>
        /// Údaje GPS jednotky vozidla.
        /// </summary>
        public GpsData GpsData;
    }

    /// <summary>
    /// Údaje GPS jednotky vozidla (58 bajtů).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GpsData
    {
        /// <summary>
        /// 0 = neplatná data (jednotka nepřipojena).
        /// </summary>
        public byte Status;

        /// <summary>
        /// Počet satelitů: spodní půlbajt použité, horní viditelné.
        /// </summary>
        public byte NS;

        /// <summary>
        /// Azimut ve stupních; platí jen s nastaveným bitem 0x80.
        /// </summary>
        public int HD;

        /// <summary>
        /// Zeměpisná šířka ve stupních.
        /// </summary>
        public double LT;

        /// <summary>
        /// Zeměpisná délka ve stupních.
        /// </summary>
        public double LD;

        /// <summary>
        /// Čas polohy jako datum OLE Automation (DateTime se do struktury přenášet nedá).
        /// </summary>
        private double time;

        /// <summary>
        /// Rychlost v km/h.
        /// </summary>
        public ushort SP;

        /// <summary>
        /// Teplota 1 ve °C.
        /// </summary>
        public double T1;

        /// <summary>
        /// Teplota 2 ve °C.
        /// </summary>
        public double T2;

        /// <summary>
        /// Napětí ve V.
        /// </summary>
        public double UN;

        /// <summary>
        /// Vstupy; bit 128 = zapnutý klíček.
        /// </summary>
        public byte I;

        /// <summary>
        /// Výstupy.
        /// </summary>
        public byte O;

        /// <summary>
        /// Čas polohy.
        /// </summary>
        public DateTime Time
        {
            get { return DateTime.FromOADate(this.time); }
        }
    }
}
