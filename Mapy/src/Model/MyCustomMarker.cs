using System.Drawing;
using GMap.NET;
using GMap.NET.WindowsForms;

namespace Mapy.Model
{
    /// <summary>
    /// Značka vozidla: obrázek B se středem na poloze značky.
    /// </summary>
    public class MyCustomMarker : GMapMarker
    {
        private Bitmap b;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="p">Poloha vozidla.</param>
        /// <param name="b">Obrázek vozidla.</param>
        public MyCustomMarker(PointLatLng p, Bitmap b)
            : base(p)
        {
            this.b = b;
        }

        /// <summary>
        /// Obrázek vozidla; jeho změna překreslí mapu.
        /// </summary>
        public Bitmap B
        {
            get { return this.b; }
            set
            {
                this.b = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Obdélník obrázku vůči poloze značky.
        /// </summary>
        public override Rectangle Area
        {
            get { return new Rectangle(-this.b.Width / 2, -this.b.Height / 2, this.b.Width, this.b.Height); }
        }

        /// <summary>
        /// Nakreslí obrázek se středem v bodě polohy.
        /// </summary>
        /// <param name="g">Plátno mapy.</param>
        /// <param name="point">Bod polohy na mapě.</param>
        public override void OnRender(Graphics g, Point point)
        {
            g.DrawImage(this.b, point.X - this.b.Width / 2, point.Y - this.b.Height / 2, this.b.Width, this.b.Height);
        }
    }
}
