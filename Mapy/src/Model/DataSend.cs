using System.Runtime.InteropServices;

namespace Mapy.Model
{
    /// <summary>
    /// Žádost o polohu vozidla pro GPS konektor, jak jde po síti (7 bajtů bez zarovnání).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DataSend
    {
        /// <summary>
        /// Magické číslo žádosti, 0xAAAA.
        /// </summary>
        public ushort MagicNumber;

        /// <summary>
        /// Rezerva, 0.
        /// </summary>
        public byte Res;

        /// <summary>
        /// Adresa vozidla (spodní bajt evidenčního čísla).
        /// </summary>
        public byte Id;

        /// <summary>
        /// Podsíť vozidla (horní bajt evidenčního čísla).
        /// </summary>
        public byte SubNet;

        /// <summary>
        /// Druh žádosti; poloha je 1.
        /// </summary>
        public byte Type;

        /// <summary>
        /// Kontrolní součet všech předchozích bajtů modulo 256; vždy poslední.
        /// </summary>
        public byte Sum;
    }
}
