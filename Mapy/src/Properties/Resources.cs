namespace Mapy.Properties
{
    using System.Drawing;

    /// <summary>
    /// Obrázky aplikace. Kresba vozidla chybí, proto se kreslí zástupná: silueta 21×11 bodů v čistě žluté
    /// barvě #FFFF00 na průhledném pozadí (Animation.ChangeColor přebarvuje právě tyto body).
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Vozidlo z boku přídí doleva; při každém čtení nová bitmapa, takže přebarvení nezmění další čtení.
        /// </summary>
        internal static Bitmap car_21x11_yellow
        {
            get
            {
                Bitmap bitmap = new Bitmap(21, 11);
                using (Graphics g = Graphics.FromImage(bitmap))
                using (Brush yellow = new SolidBrush(Color.FromArgb(255, 255, 255, 0)))
                {
                    // kabina s okny, karoserie a kola
                    g.FillRectangle(yellow, 6, 0, 10, 4);
                    g.FillRectangle(yellow, 0, 4, 21, 4);
                    g.FillRectangle(yellow, 2, 8, 4, 3);
                    g.FillRectangle(yellow, 15, 8, 4, 3);
                    g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                    g.FillRectangle(Brushes.Transparent, 7, 1, 3, 2);
                    g.FillRectangle(Brushes.Transparent, 11, 1, 4, 2);
                }
                return bitmap;
            }
        }
    }
}
