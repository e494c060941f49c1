using System.Drawing;
using GMap.NET;
using GMap.NET.WindowsForms;

namespace Mapy.Model
{
    /// <summary>
    /// Značka vozidla: obrázek se středem na poloze značky.
    /// </summary>
    public class MyCustomMarker : GMapMarker
    {
        private Bitmap bitmap;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="p">Poloha vozidla.</param>
        /// <param name="bitmap">Obrázek vozidla.</param>
        public MyCustomMarker(PointLatLng p, Bitmap bitmap)
            : base(p)
        {
            this.bitmap = bitmap;
        }

        /// <summary>
        /// Obrázek vozidla; jeho změna překreslí mapu.
        /// </summary>
        public Bitmap Bitmap
        {
            get { return this.bitmap; }
            set
            {
                this.bitmap = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Obdélník obrázku vůči poloze značky.
        /// </summary>
        public override Rectangle Area
        {
            get { return new Rectangle(-this.bitmap.Width / 2, -this.bitmap.Height / 2, this.bitmap.Width, this.bitmap.Height); }
        }

        /// <summary>
        /// Nakreslí obrázek se středem v bodě polohy.
        /// </summary>
        /// <param name="g">Plátno mapy.</param>
        /// <param name="point">Bod polohy na mapě.</param>
        public override void OnRender(Graphics g, Point point)
        {
            g.DrawImage(this.bitmap, point.X - this.bitmap.Width / 2, point.Y - this.bitmap.Height / 2, this.bitmap.Width, this.bitmap.Height);
        }
    }
}
