using System;
using System.Collections.Generic;
using System.Linq;
using KnihaJizd.Model;
using System.Windows.Forms;
using GMap.NET.WindowsForms;
using Mapy.Model;
using System.Drawing;
using GMap.NET;
using Mapy.Properties;

namespace Mapy.Controller
{
    public delegate void EndDriveEventHandler();
    public delegate void MoveMapEventHandler();

	/// <summary>
	/// Třída provádí animaci jízdy.
	/// </summary>
    public class Animation 
    {
        public event EndDriveEventHandler EndDrive;
        public event MoveMapEventHandler MoveMap;

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Pokud true, intervaly jsou měněny během animace.
        /// </summary>
        public bool DynamicSpeed { get; set; }

        /// <summary>
        /// Režim vyskakovacího okna na markeru.
        /// </summary>
        public MarkerTooltipMode MarkerMode { get; set; }

        /// <summary>
        /// Pokud true, opakuje animaci.
        /// </summary>
        public bool AnimationAgain { get; set; }

        /// <summary>
        /// Rychlost přehrávání.
        /// </summary>
        public double AnimationSpeed { get; set; }

        /// <summary>
        /// Barva markeru.
        /// </summary>
        public Color Color { get; private set; }

        /// <summary>
        /// Pokud true, mapa se posunuje na marker.
        /// </summary>
        public bool MoveMapProp { get; private set; }

        #endregion

        private Timer timer = new Timer();
        private List<PointLatLng> drLatLng = new List<PointLatLng>();
        private int i = 0, timerTick = 0, maxSpeed = -1, coefficient = 0;  
        private double avgs = 0;
        private MyCustomMarker carMarker;
        private List<Drive> dr;
        private List<DrivePoint> drPoints;
        private Bitmap carBitmap = Resources.car_21x11_yellow;
        private bool moveMap;
        private string markerToolTipText = string.Empty;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="driveList">Jízda.</param>
        /// <param name="drivePoints">Body trasy.</param>
        /// <param name="latLng">Souřadnice.</param>
        /// <param name="marker">Marker vozidla.</param>
        public Animation(List<Drive> driveList, List<DrivePoint> drivePoints, List<List<PointLatLng>> latLng, MyCustomMarker marker)
        {
            DynamicSpeed = Settings.Default.DynamicSpeed;
            MarkerMode = Settings.Default.MarkerMode;
            AnimationAgain = Settings.Default.AnimationAgain;
            AnimationSpeed = Settings.Default.AnimationSpeed;

            dr = driveList;
            drPoints = drivePoints;

            foreach (var l in latLng)
                foreach (PointLatLng p in l)
                    drLatLng.Add(p);

            carMarker = marker;
            carMarker.ToolTipMode = MarkerMode;

            timer.Tick += new EventHandler(timer_Tick);

            //courseSum
            int courseSum = 0;
            foreach (var cs in drPoints)
                courseSum += cs.SP;

            //Určení průměrné rychlosti
            avgs = (double)courseSum / drPoints.Count;

            // Order matters: getCoefficient needs avgs and maxSpeed to be set first.
            initializeInterval();
            getMaxSpeed();
            getCoefficient();

            //výchozí barva markeru
            ChangeColor(Color = Settings.Default.DefaultCarColor);
        }

        /// <summary>
        /// Vypočítá koeficient pro výpočet dynamické změny intervalu.
        /// </summary>
        private void getCoefficient()
        {
            coefficient = (int)(maxSpeed / avgs) + 1;
        }

        /// <summary>
        /// Zjistí maximální rychlost.
        /// </summary>
        private void getMaxSpeed()
        {
            foreach (var item in drPoints) 
                if (item.SP > maxSpeed)
                    maxSpeed = item.SP;
        }

        /// <summary>
        /// Inicializuje interval.
        /// </summary>
        private void initializeInterval()
        {
            int numOfPoints = drLatLng.Count;
            TimeSpan totalTime = getTotalTime(dr);
            // Total drive time is spread evenly over all points, e.g. 60 000 ms over 300 points
            // gives 200 ms per point. Dividing by AnimationSpeed 2 gives a base tick of 100 ms.
            int timeBetweenPoints = (int)(totalTime.TotalMilliseconds / numOfPoints);
            timerTick = (int)(timeBetweenPoints / AnimationSpeed);
        }

        /// <summary>
        /// Vrací celkovou dobu cesty.
        /// </summary>
        /// <param name="dr">Jízda.</param>
        /// <returns>Doba cesty.</returns>
        private TimeSpan getTotalTime(List<Drive> dr)
        {
            TimeSpan totalTime = new TimeSpan();

            foreach (Drive d in dr)
                totalTime = totalTime.Add(d.DriveTime);

            return totalTime;
        }

        /// <summary>
        /// Ovládá každý tik.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Running past the end is how the ride ends: drLatLng[i] or drPoints[i] throws, and
            // the catch either stops or loops. drPoints has to be at least as long as drLatLng, or
            // the tooltip lines throw first.
            try
            {
                timer.Interval = Math.Max(1, DynamicSpeed ? getInterval(i) : timerTick);
                carMarker.Position = drLatLng[i];

                carMarker.ToolTipText = "Rychlost: " + drPoints[i].SP.ToString() + " Km/h\n";
                carMarker.ToolTipText += "Azimut: " + drPoints[i].HD.ToString() + "°\n";
                carMarker.ToolTipText += "GPS satelity: " + drPoints[i].S1.ToString() + "/" + drPoints[i].S2.ToString();

                // The heading is shifted by 270 degrees to match the bitmap's drawn orientation.
                // rotateImg adds the 270 back to test the real heading.
                Bitmap old = carMarker.Bitmap;
                carMarker.Bitmap = rotateImg(carBitmap, drPoints[i].HD - 270);
                old.Dispose();
                i++;
            }
            catch (Exception)
            {
                if (!AnimationAgain)
                {
                    timer.Enabled = false;
                    if (EndDrive != null) EndDrive();
                }
                i = 0;
            }

            // The map is followed on every tick, including the tick that ends the ride.
            if (MoveMapProp)
                if (MoveMap != null) MoveMap();
        }

        /// <summary>
        /// Vrací interval.
        /// </summary>
        /// <param name="j">Index bodu trasy.</param>
        /// <returns>Interval.</returns>
        private int getInterval(int j)
        {
            int s = drPoints[j].SP;
            // Speed 0 counts as 1 km/h, so standing points get the longest interval.
            if (s == 0)
                s = 1;

            double value = (coefficient - s / avgs);

            // Scales timerTick so a point at average speed gets exactly timerTick. With
            // coefficient 3, avgs 40 and timerTick 100: speed 40 gives 100*(3-1)/2 = 100, speed 90
            // gives 100*0.75/2 = 37. Faster points get shorter ticks. timer_Tick raises a result
            // under 1 ms to 1 ms, the shortest interval the Timer takes.
            return (int)((timerTick * value) / (coefficient - 1));
        }

        /// <summary>
        /// Spustí časovač.
        /// </summary>
        public void Run()
        {
            timer.Enabled = true;
        }

        /// <summary>
        /// Pozastaví animaci.
        /// </summary>
        public void Pause()
        {
            timer.Enabled = false;
        }

        /// <summary>
        /// Otočí ikonou markeru a vrací nově vzniklou bitmapu.
        /// </summary>
        /// <param name="b">Původní ikona markeru.</param>
        /// <param name="angle">Úhel natočení ve stupních.</param>
        /// <returns>Nová ikona markeru.</returns>
        private Bitmap rotateImg(Bitmap b, float angle)
        {
            Bitmap tempBitmap = b;

            // For headings under 180 degrees the bitmap is mirrored on a copy, so the car does not
            // end up upside down. The shared carBitmap is not changed, and the copy is disposed once drawn.
            if (angle + 270 < 180)
            {
                tempBitmap = b.Clone() as Bitmap;
                tempBitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
            }

            // The canvas is larger than the icon, so the rotated car is not clipped. A new bitmap
            // is made on every tick.
            Bitmap rotatedImage = new Bitmap(b.Width * 2, b.Height * 3);

            using (Graphics gfx = Graphics.FromImage(rotatedImage))
            {
                gfx.TranslateTransform((float)rotatedImage.Width / 2, (float)rotatedImage.Height / 2);
                gfx.RotateTransform(angle);
                gfx.TranslateTransform(-(float)rotatedImage.Width / 2, -(float)rotatedImage.Height / 2);
                gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                gfx.DrawImage(tempBitmap, new System.Drawing.Point(10, 10));
            }
            if (tempBitmap != b) tempBitmap.Dispose();

            return rotatedImage;
        }

        /// <summary>
        /// Ukončí animaci.
        /// </summary>
        public void End()
        {
            // The index is reset before stopping, so the next Run starts from the first point.
            i = 0;
            timer.Enabled = false;

            if (EndDrive != null)
                EndDrive();
        }

        /// <summary>
        /// Mění rychlost animace podle hodnoty.
        /// </summary>
        /// <param name="value">Nově nastavená rychlost animace.</param>
        public void ChangeAnimationSpeed(decimal value)
        {
            // Same formula as initializeInterval, but with the new speed. The next tick picks it
            // up.
            int timeBetweenPoints = (int)(getTotalTime(dr).TotalMilliseconds / drLatLng.Count);
            timerTick = (int)(timeBetweenPoints / value);

            AnimationSpeed = (double)value;
        }

        /// <summary>
        /// Mění režim vyskakovacího okna markeru podle hodnoty.
        /// </summary>
        /// <param name="markerTooltipMode">Nově nastavený režim vyskakovacího okna markeru</param>
        public void ChangeMarkerMode(MarkerTooltipMode markerTooltipMode)
        {
            MarkerMode = markerTooltipMode;
            carMarker.ToolTipMode = markerTooltipMode;
        }

        /// <summary>
        /// Mění barvu markeru podle hodnoty.
        /// </summary>
        /// <param name="color">Nově nastavená barva markeru.</param>
        public void ChangeColor(Color color)
        {
            // The recolour starts from the resource every time, so an earlier colour does not stop
            // the yellow pixels from matching.
            carBitmap = Resources.car_21x11_yellow;
            Color tempColor;

            for (int x = 0; x < carBitmap.Width; x++)
            {
                for (int y = 0; y < carBitmap.Height; y++)
                {
                    tempColor = carBitmap.GetPixel(x, y);
                    // Only exactly opaque pure yellow pixels are replaced; anti-aliased edges keep
                    // their colour.
                    if (tempColor.Name == "ffffff00")
                        carBitmap.SetPixel(x, y, color);
                }
            }

            Color = color;
        }

        /// <summary>
        /// Mění nastavení posouvání mapy za markerem vozidla.
        /// </summary>
        /// <param name="move">True = mapa je posunuta do středu markeru.</param>
        public void ChangeMoveSetting(bool move)
        {
            MoveMapProp = move;
        }
    }
}
