/*
 * Shows a map window that draws recorded drives, replays them as an animation and shows the live
 * position of a vehicle. A message on the named pipe "Drive" is marshalled to the UI thread and
 * passed to Route.GetRoute, which yields the drive list and the point lists. reloadMap draws those
 * lists as routes with start and end markers on one shared overlay. Animation is built lazily from
 * the same lists and moves the shared car marker. Live position works by sending a UDP request
 * while a BackgroundWorker listens for the reply, which setPositionOnMap then draws as a rotated
 * car icon. The window also prints or exports the map as an image and starts two companion
 * programs.
 */
namespace Mapy
{
    using GMap.NET;
    using GMap.NET.MapProviders;
    using GMap.NET.WindowsForms;
    using GMap.NET.WindowsForms.Markers;
    using KnihaJizd;
    using KnihaJizd.Controller;
    using KnihaJizd.Model;
    using Mapy.Controller;
    using Mapy.Model;
    using Mapy.Properties;
    using Mapy.View;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Net.Sockets;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// The window holds all route, animation and position state in its fields, and its menu
    /// handlers change that state only on the UI thread.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Starts as a default User and is replaced on login or logout; InitializeVisibleComponent
        /// reads its UserId and UserName to set up the menus.
        /// </summary>
        private User user = new User();
        private IContainer components = null;
        private BackgroundWorker bw;
        /// <summary>
        /// One inner list of map points per drive, indexed in step with driveList; reloadMap draws
        /// one route for each inner list.
        /// </summary>
        private List<List<PointLatLng>> driveLatLng = new List<List<PointLatLng>>();
        private int i = 0;
        /// <summary>
        /// Per-point drive data passed to Route.GetRoute and Animation together with the lat/lng
        /// lists.
        /// </summary>
        private List<DrivePoint> drivePoints = new List<DrivePoint>();
        /// <summary>
        /// Null while no route is loaded; InitializeAnimationComponent enables the animation menu
        /// and speed box only when it is set.
        /// </summary>
        private List<Drive> driveList;
        /// <summary>
        /// The single overlay that carries every route, start and end marker and the car marker;
        /// clearing a route removes it from the map and reloadMap adds it back.
        /// </summary>
        private GMapOverlay overlay;
        /// <summary>
        /// Holds the route drawn last by reloadMap, which is the one the map zooms and centers on.
        /// </summary>
        private GMapRoute route;
        private PipeServer pipeServer;
        /// <summary>
        /// Shared by the animation and by the live position display; setPositionOnMap swaps in a
        /// new marker each time and disposes the old bitmap.
        /// </summary>
        private MyCustomMarker carMarker;
        /// <summary>
        /// Null until the first start or an accepted animation settings dialog; reloadMap sets it
        /// back to null when a new route arrives.
        /// </summary>
        private Animation animation = null;
        private Udp udp = new Udp();
        /// <summary>
        /// The vehicle id sent with each UDP position request; -1 until the position dialog is
        /// accepted.
        /// </summary>
        private int CarIdToOnlinePosition = -1;
        /// <summary>
        /// When true, setPositionOnMap gives the car marker a permanent tooltip with speed,
        /// heading, satellites and key state.
        /// </summary>
        private bool actualPositionInfo = false;
        private MenuStrip menuStrip1;
        private GMapControl gmap;
        private ToolStripMenuItem animovatTrasuToolStripMenuItem;
        private PrintDocument printDocument;
        private ToolStripMenuItem otevřítKnihuJízdToolStripMenuItem;
        private ToolStripMenuItem mapyToolStripMenuItem;
        private ToolStripMenuItem konecToolStripMenuItem;
        private ToolStripMenuItem tiskToolStripMenuItem;
        private ToolStripMenuItem vzhledStránkyToolStripMenuItem;
        private ToolStripMenuItem náhledToolStripMenuItem;
        private ToolStripMenuItem tiskToolStripMenuItem1;
        private ToolStripMenuItem exportToolStripMenuItem;
        private ToolStripMenuItem doJPGToolStripMenuItem;
        private PageSetupDialog pageSetupDialog;
        private SaveFileDialog saveFileDialog;
        private ToolStripMenuItem spustitAnimaciToolStripMenuItem;
        private ToolStripMenuItem pozastavitAnimaciToolStripMenuItem;
        private ToolStripMenuItem zastavitToolStripMenuItem;
        private ToolStripMenuItem nastaveníToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel poziceStatusBar;
        private NumericUpDown numericUpDown;
        private Label label1;
        private ToolStripMenuItem dejPoziciToolStripMenuItem;
        private ToolStripMenuItem zrušitTrasuToolStripMenuItem1;
        private ToolStripMenuItem nastaveníToolStripMenuItem4;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem zjistitPolohuToolStripMenuItem;
        private ToolStripMenuItem nastaveníToolStripMenuItem3;
        private ToolStripMenuItem přihlásitToolStripMenuItem;
        private ToolStripMenuItem odhlásitToolStripMenuItem;
        private Label loginLabel;
        private Timer timer;
        private ToolStripMenuItem zastavitZjišťováníPolohyToolStripMenuItem;
        private ToolStripMenuItem otevřítGPSKonektorToolStripMenuItem;


        /// <summary>
        /// Hlavni konstruktor okna s mapou.
        /// </summary>
        public MainForm()
        {
            // Controls must exist before the following calls, because they configure gmap, the
            // menu items and the labels.
            this.InitializeComponent();
            this.InitializeMap();
            this.InitializeAnimationComponent();
            this.InitializeVisibleComponent();

            // The print document is shared by the page setup dialog, preview and print, so page
            // settings chosen in one apply to the others.
            this.pipeServer = new PipeServer();
            this.printDocument = new PrintDocument();
            this.printDocument.DefaultPageSettings.Landscape = true;
            this.printDocument.DocumentName = "Mapa";
            this.printDocument.PrintPage += this.printDocument_PrintPage;
            // Handlers are attached before Listen starts, so no pipe message or UDP reply arrives
            // without a subscriber.
            this.pipeServer.PipeMessage += this.pipeServer_PipeMessage;
            this.udp.EndReceiveUdpData += this.udp_EndReceiveUdpData;
            this.pageSetupDialog.Document = this.printDocument;
            this.pipeServer.Listen("Drive");

            // The worker only waits for one UDP reply; zjistitPolohuToolStripMenuItem_Click and
            // timer_Tick start it before sending each request.
            bw = new BackgroundWorker();
            bw.DoWork += bw_DoWork;
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;     
        }


        /// <summary>
        /// Nacte nastaveni serveru.
        /// </summary>
        /// <returns>Retezec obsahujici nastaveni serveru.</returns>
        private string getConnString()
        {
            // Returns the value of the first text node in DBSetting.xml, or an empty string when
            // the file has no text node or cannot be read; in that last case an error box is shown
            // first.
            string ret = string.Empty;
            try
            {
                XmlTextReader r = new XmlTextReader("DBSetting.xml");
                // With no resolver, references to external DTDs or entities in the file are not
                // fetched.
                r.XmlResolver = null;
                while (r.Read())
                {
                    if (r.NodeType == XmlNodeType.Text)
                    {
                        ret = r.Value;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                MyMessage.ShowError("Problém se souborem DBSetting.xml.\nAplikace nebude pracovat správně.");
            }
            return ret;
        }


        /// <summary>
        /// Zobrazi na mape aktualni pozici.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Obsahuje informace o poloze vozidla.</param>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after bw_DoWork returns, so the marker can be updated directly
            // from here.
            if (this.udp.DrivePoint != null)
            {
                this.setPositionOnMap(e.Result as DrivePoint);
            }
        }


        /// <summary>
        /// Zjisti aktualni pozici vozidla.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; the received point is handed to bw_RunWorkerCompleted
            // through e.Result.
            this.udp.ReceivePosition();
            e.Result = this.udp.DrivePoint;
        }


        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
        }


        /// <summary>
        /// Obsluha udalosti UDP. Nasledne zavola obnoveni polohy vozidla na mape.
        /// </summary>
        private void udp_EndReceiveUdpData()
        {
            // Refreshes the marker from the point the UDP object holds after a receive completes.
            this.setPositionOnMap(this.udp.DrivePoint);
        }


        /// <summary>
        /// Obnoveni polohy vozidla na mape.
        /// </summary>
        /// <param name="drivePoint">Bod trasy - poloha vozidla.</param>
        private void setPositionOnMap(DrivePoint drivePoint)
        {
            // The old marker is taken off the overlay and its bitmap freed before a new one is
            // built at the point's LT/LD position, so at most one car icon is shown.
            this.overlay.Markers.Remove(this.carMarker);
            if (this.carMarker != null) this.carMarker.Bitmap.Dispose();
            this.carMarker = new MyCustomMarker(new PointLatLng(drivePoint.LT, drivePoint.LD), Resources.car_21x11_yellow);

            if (this.actualPositionInfo)
            {
                string key = "Vypnut";
                if ((drivePoint.I & 128) == 128)
                {
                    key = "Zapnut";
                }
                this.carMarker.ToolTipMode = MarkerTooltipMode.Always;
                this.carMarker.ToolTipText = "Rychlost: " + drivePoint.SP.ToString() + " Km/h\n";
                this.carMarker.ToolTipText += "Azimut: " + drivePoint.HD.ToString() + "°\n";
                this.carMarker.ToolTipText += "GPS satelity: " + drivePoint.S1.ToString() + "/" + drivePoint.S2.ToString() + "\n";
                this.carMarker.ToolTipText += "Klíček: " + key;
            }

            // The unrotated icon is replaced by a rotated copy and then disposed, so the marker
            // keeps only the rotated bitmap.
            Bitmap source = this.carMarker.Bitmap;
            // Heading is shifted by 270 degrees before rotation; for example heading 300 turns the
            // icon by 30 degrees, and heading 90 turns it by -180 degrees.
            this.carMarker.Bitmap = this.rotateImg(source, drivePoint.HD - 270);
            source.Dispose();
            this.overlay.Markers.Add(this.carMarker);
            // Centers the map on the vehicle and widens the zoom range to 1–19 from the 2–18 set
            // on the control at startup.
            this.gmap.Position = this.carMarker.Position;
            this.gmap.MinZoom = 1;
            this.gmap.MaxZoom = 19;
            this.gmap.Invalidate();
        }


        /// <summary>
        /// Otoceni obrazku o uhel v parametru angle.
        /// </summary>
        /// <param name="b">Puvodni obrazek.</param>
        /// <param name="angle">Uhel o ktery se ma otocit.</param>
        /// <returns></returns>
        private Bitmap rotateImg(Bitmap b, float angle)
        {
            // Returns a new bitmap and never changes b; a temporary clone is used only when
            // mirroring is needed and is disposed before returning.
            Bitmap buffer = b;
            // angle + 270 is the original heading, so headings below 180 get a mirrored icon;
            // Rotate180FlipX equals a top-to-bottom flip, so the icon is not drawn upside down
            // once rotated.
            if ((angle + 270f) < 180f)
            {
                buffer = b.Clone() as Bitmap;
                buffer.RotateFlip(RotateFlipType.Rotate180FlipX);
            }

            // The canvas is twice as wide and three times as tall as the icon, for example 42x33
            // for a 21x11 icon, so the rotated image has room around it.
            Bitmap final = new Bitmap(b.Width * 2, b.Height * 3);

            using (Graphics g = Graphics.FromImage(final))
            {
                // Translating to the canvas center, rotating and translating back makes the
                // rotation pivot on the center of the canvas rather than its corner.
                g.TranslateTransform(final.Width / 2f, final.Height / 2f);
                g.RotateTransform(angle);
                g.TranslateTransform(-final.Width / 2f, -final.Height / 2f);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(buffer, new Point(10, 10));
            }
            if (buffer != b) buffer.Dispose();
            return final;
        }


        /// <summary>
        /// Inicializuje animaci.
        /// </summary>
        private void InitializeAnimationComponent()
        {
            // Called at startup, after each pipe message and after a route is cleared, so the
            // animation controls follow whether driveList is set.
            if (this.driveList == null)
            {
                this.animovatTrasuToolStripMenuItem.Enabled = false;
                this.numericUpDown.Enabled = false;
            }
            else
            {
                this.animovatTrasuToolStripMenuItem.Enabled = true;
                this.numericUpDown.Enabled = true;
            }

        }


        /// <summary>
        /// Obsluha udalosti konce animace. Zapne tlačítko pro spuštění animace a vypne pozastavení animace.
        /// </summary>
        private void animation_EndDrive()
        {
            // Puts the pause item back to "Pozastavit" with Tag "0", so the next toggle pauses;
            // the stop item stays enabled so the car marker can still be removed.
            this.spustitAnimaciToolStripMenuItem.Enabled = true;
            this.pozastavitAnimaciToolStripMenuItem.Enabled = false;
            this.pozastavitAnimaciToolStripMenuItem.Text = "Pozastavit";
            this.pozastavitAnimaciToolStripMenuItem.Tag = "0";
            this.zastavitToolStripMenuItem.Enabled = true;
        }


        //Inicializace mapy, globálních proměnných ....apod.
        private void InitializeMap()
        {
            // ServerOnly makes GMap fetch tiles from the provider's server instead of a local
            // cache.
            this.gmap.MapProvider = GoogleMapProvider.Instance;
            GMaps.Instance.Mode = AccessMode.ServerOnly;
            this.gmap.DragButton = MouseButtons.Left;
            // Replaces the wheel zoom mode set in InitializeComponent, so wheel zoom keeps the
            // point under the mouse without re-centering.
            this.gmap.MouseWheelZoomType = MouseWheelZoomType.MousePositionWithoutCenter;
            this.gmap.Position = new PointLatLng(49.8, 15.6);

            // This overlay is created once here and reused for every route and marker.
            this.overlay = new GMapOverlay(this.gmap, "map");

            this.gmap.Overlays.Add(this.overlay);
            
        }


        /// <summary>
        /// Inicialzaze hodnoty po spuštění.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.InitializeAnimationComponent();
            // Setting Value raises ValueChanged, which does nothing yet because no animation
            // exists; the stored speed must lie within the box's 1–200 range or NumericUpDown
            // throws.
            this.numericUpDown.Value = Settings.Default.AnimationSpeed;
        }


        /// <summary>
        /// Vytvoření elementu pro tisk.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Takes a snapshot of the map control and draws it at the same pixel rectangle on the
            // page; HasMorePages is left false, so the job is one page.
            Graphics objGraph = e.Graphics;
            using (Bitmap bmp = new Bitmap(this.gmap.Width, this.gmap.Height))
            {
                this.gmap.DrawToBitmap(bmp, this.gmap.ClientRectangle);
                objGraph.DrawImage(bmp, gmap.ClientRectangle);
            }
        }


        /// <summary>
        /// Zprostredkuje kominikaci s aplikaci KnihaJizd. Prijme zpravu, podle ktere zkonstruuje trasu.
        /// </summary>
        /// <param name="message">Zprava obsahujici id trasy</param>
        private void pipeServer_PipeMessage(string message)
        {
            try
            {
                // Pipe messages arrive off the UI thread; Invoke calls this method again on the UI
                // thread, where the else branch runs, and an exception from either path is caught
                // below.
                if (this.InvokeRequired)
                {
                    this.Invoke(new NewMessageDelegate(this.pipeServer_PipeMessage), new object[] { message });
                }
                else
                {
                    // Fresh lists are created for each message and handed to Route.GetRoute, so
                    // the data of the previous route is not mixed into the new one.
                    this.drivePoints = new List<DrivePoint>();
                    this.driveLatLng = new List<List<PointLatLng>>();

                    this.driveList = Route.GetRoute(message, this.drivePoints, this.driveLatLng);

                    this.reloadMap();

                    this.InitializeAnimationComponent();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
                MyMessage.ShowError("Trasu se nepodařilo zobrazit.\n" + e.Message);
            }
        }


        /// <summary>
        /// Zobrazeni trasy na mape.
        /// </summary>
        private void reloadMap()
        {
            // Old routes and markers are removed first, so only the route from the latest message
            // is shown.
            this.overlay.Routes.Clear();
            this.overlay.Markers.Clear();
            // Any running animation is ended and dropped, because it holds the old route lists. The
            // next start builds a new one from the current data.
            if (this.animation != null) this.animation.End();
            this.animation = null;
            this.InitializeAnimationComponent();

            this.spustitAnimaciToolStripMenuItem.Enabled = true;
            this.pozastavitAnimaciToolStripMenuItem.Enabled = false;
            this.zastavitToolStripMenuItem.Enabled = false;
            // iterator points into driveList alongside the current inner list, so driveList must
            // hold at least as many drives as driveLatLng holds lists, and each list needs at
            // least one point for First and Last.
            int iterator = 0;
            // last starts at (0,0), so the first drive always gets a start marker unless it begins
            // within the rounding tolerance of (0,0).
            PointLatLng last = new PointLatLng();
            foreach (List<PointLatLng> item in this.driveLatLng)
            {
                this.route = new GMapRoute(item, "route");
                this.route.Stroke.Width = Settings.Default.RouteWidth;
                this.route.Stroke.Color = Settings.Default.RouteColor;
                // A green start marker is added only when this drive does not begin where the
                // previous one ended; a chain of connected drives shows one start and a red end
                // marker for each drive.
                bool eq = this.gpsEquals(last, item.First());
                if (!eq)
                {
                    GMapMarker marker = new GMapMarkerGoogleGreen(item.First());
                    marker.ToolTipText = "Start:" + this.driveList[iterator].LocationStart;
                    this.overlay.Markers.Add(marker);
                }

                GMapMarker marker2 = new GMapMarkerGoogleRed(item.Last());
                last = item.Last();
                marker2.ToolTipText = "Cíl: " + this.driveList[iterator].LocationEnd;

                this.overlay.Routes.Add(this.route);
                this.overlay.Markers.Add(marker2);
                iterator++;
            }

            // The overlay is added again when clearing a route has removed it from the map.
            if (!this.gmap.Overlays.Contains(this.overlay)) this.gmap.Overlays.Add(this.overlay);
            this.gmap.MinZoom = 1;
            this.gmap.MaxZoom = 19;
            // Centers on the last drawn route; the fixed Zoom that follows replaces the zoom it
            // chose, so the final zoom is always 12.
            this.gmap.ZoomAndCenterRoute(this.route);
            this.gmap.Zoom = 12;
            this.gmap.Invalidate();
        }


        /// <summary>
        /// Porovna dva body podle pozice. Vrati true, pokud jsou stejne s presnosti 4 des. mist.
        /// </summary>
        /// <param name="overPoint"></param>
        /// <param name="pointLatLng"></param>
        /// <returns></returns>
        private bool gpsEquals(PointLatLng overPoint, PointLatLng pointLatLng)
        {
            // Both points are rounded to 4 decimals before comparing, so coordinates differ only
            // in steps of 0.0001 and the strict limit of 0.0005 accepts at most 0.0004. For
            // example 49.80004 and 49.80036 round to 49.8000 and 49.8004 and count as equal.
            const double tolerance = 0.0005;
            double t1 = Math.Round(overPoint.Lat, 4);
            double t2 = Math.Round(overPoint.Lng, 4);
            double t3 = Math.Round(pointLatLng.Lat, 4);
            double t4 = Math.Round(pointLatLng.Lng, 4);

            if ((Math.Abs(t1 - t3) < tolerance) & (Math.Abs(t2 - t4) < tolerance))
            {
                return true;
            }
            return false;
        }


        //UDALOST pro zavření okna.
        private void konecToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Stops GMap from caching tiles once the window is closed.
            this.gmap.Manager.CancelTileCaching();
        }


        //METODY sloužící k tisku.
        private void vzhledStránkyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog edits the shared print document's settings, which preview and print then
            // use.
            this.pageSetupDialog.ShowDialog();
        }


        private void náhledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (PrintPreviewDialog dlg = new PrintPreviewDialog())
            {
                // Mono leaves the controller of the last print or preview on the document.
                this.printDocument.PrintController = new StandardPrintController();
                dlg.Document = this.printDocument;
                dlg.ShowDialog();
            }
        }


        private void tiskToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            using (PrintDialog dlg = new PrintDialog())
            {
                // The controller is reset here too, so printing does not reuse the one left by a
                // preview.
                this.printDocument.PrintController = new StandardPrintController();
                dlg.Document = this.printDocument;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.printDocument.Print();
                }
            }
        }


        //METODY sloužící k exportu obrázku.
        private void doJPGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // FilterIndex is 1-based: 1 is the JPG filter and any other choice saves PNG, whatever
            // extension the user typed.
            string fileName = "";
            this.saveFileDialog.FileName = "screen";
            this.saveFileDialog.Filter = "JPG soubory (*.jpg)|*.jpg|PNG soubory (*.png)|*.png";

            if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                fileName = this.saveFileDialog.FileName;
                using (Bitmap bmp = new Bitmap(this.gmap.Width, this.gmap.Height))
                {
                    this.gmap.DrawToBitmap(bmp, this.gmap.ClientRectangle);
                    if (this.saveFileDialog.FilterIndex == 1) bmp.Save(fileName, ImageFormat.Jpeg); else bmp.Save(fileName, ImageFormat.Png);
                }

            }
        }


        /// <summary>
        /// Spusti animaci.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void spustitAnimaciToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The animation is built on first use or after reloadMap dropped it; otherwise a
            // paused or stopped one is resumed.
            if (this.animation == null) this.InitializeAnimation();
            // The car marker is added on start unless a ride that ended by itself left it there;
            // the stop handler removes it.
            if (!this.overlay.Markers.Contains(this.carMarker)) this.overlay.Markers.Add(this.carMarker);
            this.animation.Run();

            // Start is disabled while running, and pause and stop become available until
            // animation_EndDrive or the stop handler changes them.
            this.spustitAnimaciToolStripMenuItem.Enabled = false;
            this.zastavitToolStripMenuItem.Enabled = true;
            this.pozastavitAnimaciToolStripMenuItem.Enabled = true;
        }


        /// <summary>
        /// Inicializace animace.
        /// </summary>
        private void InitializeAnimation()
        {
            // The marker starts at the first point of the first drive, so a route must be loaded;
            // the animation menu is enabled only then.
            this.carMarker = new MyCustomMarker(this.driveLatLng[0][0], Resources.car_21x11_yellow);
            // The animation gets the same list instances the form holds, which is why reloadMap
            // drops it when it replaces those lists.
            this.animation = new Animation(this.driveList, this.drivePoints, this.driveLatLng, this.carMarker);
            this.animation.EndDrive += this.animation_EndDrive;
            this.animation.MoveMap += this.animation_MoveMap;
        }


        /// <summary>
        /// Obsluha udalosti pro posunuti polohy mapy.
        /// </summary>
        private void animation_MoveMap()
        {
            // Keeps the map centered on the car marker while the animation moves it.
            this.gmap.Position = this.carMarker.Position;
        }


        /// <summary>
        /// Pozastavi nebo obnovi animaci.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pozastavitAnimaciToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Tag holds the toggle state as a string, "0" for running and "1" for paused, set in
            // InitializeComponent and reset by animation_EndDrive; any other value does nothing.
            switch (this.pozastavitAnimaciToolStripMenuItem.Tag.ToString())
            {
                case "0":
                    this.pozastavitAnimaciToolStripMenuItem.Text = "Pokračovat";
                    this.pozastavitAnimaciToolStripMenuItem.Tag = "1";
                    this.animation.Pause();
                    break;
                case "1":
                    this.pozastavitAnimaciToolStripMenuItem.Text = "Pozastavit";
                    this.pozastavitAnimaciToolStripMenuItem.Tag = "0";
                    this.animation.Run();
                    break;
            }
        }

        /// <summary>
        /// Dava informace o mape do status baru.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gmap_MouseMove(object sender, MouseEventArgs e)
        {
            // Updates the status bar with the coordinates under the mouse on every move.
            this.poziceStatusBar.Text = this.convertGPS(this.gmap.FromLocalToLatLng(e.X, e.Y));
        }


        /// <summary>
        /// Konvertuje souradnice z form. dd na form. dms. Vraci znakovy retezec.
        /// </summary>
        /// <param name="pointLatLng">Zeměpisné souřadnice objektu.</param>
        /// <returns></returns>
        private string convertGPS(PointLatLng pointLatLng)
        {
            // The N and E suffixes are fixed and do not depend on the sign of the values.
            return "GPS souřadnice: " + this.getGPS(pointLatLng.Lat) + "N, " + this.getGPS(pointLatLng.Lng) + "E";
        }


        /// <summary>
        /// Prevede desetinny format do stupnovho, minutoveho a sekundoveho.
        /// </summary>
        /// <param name="value">Hodnota ve forátu dd.</param>
        /// <returns>Vraci souradnice ve forátu dms.</returns>
        private string getGPS(double value)
        {
            double tmp;
            // Each part is cut toward zero, so all three parts carry the sign of the input. For
            // example 49.75 gives 49 degrees, 0.75 * 60 = 45 minutes and 0 seconds, shown as
            // 49°45'0".
            int deg = (int)Math.Truncate(value);
            int mins = (int)Math.Truncate(tmp = (value - deg) * 60d);
            double sec = Math.Round((tmp - mins) * 60d, 3);

            return String.Format("{0}°{1}'{2}\"", deg, mins, sec);
        }


        //metody sloužící k animaci.
        private void zastavitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Ends the animation and removes its car marker, leaving the start item enabled so a
            // new run can begin.
            this.animation.End();
            this.overlay.Markers.Remove(this.carMarker);
            this.spustitAnimaciToolStripMenuItem.Enabled = true;
            this.pozastavitAnimaciToolStripMenuItem.Enabled = false;
            this.zastavitToolStripMenuItem.Enabled = false;
        }


        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            // Speed changes before the animation exists are not stored here; OnLoad and the
            // settings dialog set the box value instead.
            if (this.animation != null) this.animation.ChangeAnimationSpeed(this.numericUpDown.Value);
        }


        /// <summary>
        /// Otevre dialog pro nastaveni animace a vizualniho stylu mapy.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nastaveníToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog gets the current animation, which may be null; on OK an animation is
            // created if needed before the dialog applies its values.
            using (AnimationSettingDialog dialog = new AnimationSettingDialog(this.animation))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    if (this.animation == null) this.InitializeAnimation();
                    dialog.SetAnimation(this.animation);
                    // Setting Value raises ValueChanged, which forwards the new speed to the
                    // animation created just above.
                    this.numericUpDown.Value = dialog.Speed;
                    this.animation.ChangeColor(dialog.CarColor);
                }
            }
        }


        /// <summary>
        /// Zmeni vizualni styl mapy.
        /// </summary>
        private void changeRouteSetting()
        {
            // Applies the current route width and color to routes already drawn; reloadMap reads
            // the same settings for routes drawn later.
            foreach (GMapRoute item in this.overlay.Routes)
            {
                item.Stroke.Width = Settings.Default.RouteWidth;
                item.Stroke.Color = Settings.Default.RouteColor;
            }
            this.gmap.Invalidate();
        }


        /// <summary>
        /// Vymaže z mapy trasu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zrušitTrasuToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The stop runs through the menu item, so its handler runs only while that item is
            // enabled, which is while an animation has been started.
            this.zastavitToolStripMenuItem.PerformClick();
            this.gmap.Overlays.Remove(this.overlay);
            // Clearing driveList disables the animation menu through InitializeAnimationComponent;
            // the overlay keeps its routes and reloadMap adds it back on the next route.
            this.driveList = null;
            this.InitializeAnimationComponent();
        }


        /// <summary>
        /// Vyvolej dialog pro nastaveni navzhledu tras a animace.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nastaveníToolStripMenuItem4_Click(object sender, EventArgs e)
        {
            using (SettingDialog dialog = new SettingDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.changeRouteSetting();
                }
            }
        }


        /// <summary>
        /// Zavola dialog, ktery umozni zjistit pozici vozidla a zavola metody na ziskani pozice vozidla.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zjistitPolohuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (DetectPositionDialog dialog = new DetectPositionDialog(this.user))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The chosen vehicle id and tooltip flag stay in effect for later timer ticks
                    // until the dialog is accepted again.
                    this.CarIdToOnlinePosition = dialog.CarId;
                    this.actualPositionInfo = dialog.Info;
                    if (dialog.Period)
                    {
                        // The setting is in seconds and Interval is in milliseconds, so 30 gives
                        // 30000; a value below 1 makes the timer throw.
                        this.timer.Interval = Settings.Default.GpsKonektorPeriod * 1000;
                        this.timer.Enabled = true;
                        this.zastavitZjišťováníPolohyToolStripMenuItem.Visible = true;
                    }
                    else
                    {
                        // The background listen starts before the request is sent, so a fast reply
                        // is not missed. A listen still waiting for an earlier reply takes this one too.
                        if (!bw.IsBusy) bw.RunWorkerAsync();
                        this.udp.SendUdpRequest(this.CarIdToOnlinePosition);
                    }
                }
            }
        }


        /// <summary>
        /// Zavola dialog pro prihlaseni uzivatele.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void přihlásitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (View.LoginDialog dialog = new View.LoginDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // On cancel the current user stays; the menus are refreshed in either case.
                    this.user = new User(dialog.LoggedUser);
                }
            }
            this.InitializeVisibleComponent();
        }


        /// <summary>
        /// Metoda, ktera nastavi na zaklade hodnoty pro jmeno uzivatele na true, false komponentam ve forme.
        /// </summary>
        private void InitializeVisibleComponent()
        {
            // Every call hides the stop-polling item, and the branches below then set the login
            // items from the user.
            this.dejPoziciToolStripMenuItem.Enabled = false;
            this.odhlásitToolStripMenuItem.Visible = false;
            this.přihlásitToolStripMenuItem.Visible = true;
            this.zastavitZjišťováníPolohyToolStripMenuItem.Visible = false;

            // UserId -1 is treated as no user logged in, which disables the position menu.
            if (this.user.UserId == -1)
            {
                this.odhlásitToolStripMenuItem.Visible = false;
                this.dejPoziciToolStripMenuItem.Enabled = false;
                this.přihlásitToolStripMenuItem.Visible = true;
                this.loginLabel.Text = "Uživatel: Nepřihlášen";
            }
            else
            {
                this.odhlásitToolStripMenuItem.Visible = true;
                this.dejPoziciToolStripMenuItem.Enabled = true;
                this.přihlásitToolStripMenuItem.Visible = false;
                this.loginLabel.Text = "Uživatel: " + this.user.UserName;
            }
        }


        /// <summary>
        /// Obsluha udalosti pro odhlasen uzivatele.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void odhlásitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Logging out replaces the user with a default User before the menus are refreshed.
            this.user = new User();
            this.InitializeVisibleComponent();
        }


        /// <summary>
        /// Vyvolej dialog, ktery umozni nastavit port pro odesilani UDP protokolu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nastaveníToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            using (UdpSettingDialog dialog = new UdpSettingDialog())
            {
                dialog.ShowDialog();
            }
        }


        /// <summary>
        /// Udalost, ktera je zavolana pri timeru. Spusti metodu pro zjisteni pozice vozidla.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Same order as a single request: the listen starts first and is skipped while one is
            // still waiting, then a request goes out for the stored vehicle id.
            if (!bw.IsBusy) bw.RunWorkerAsync();
            this.udp.SendUdpRequest(this.CarIdToOnlinePosition);
        }


        /// <summary>
        /// Zastavi zjisteni polohy vozidla. Nalsedne zapne timer = false.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zastavitZjišťováníPolohyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the timer stops; a listen that is already waiting still draws its reply when it
            // arrives.
            this.timer.Enabled = false;
            this.zastavitZjišťováníPolohyToolStripMenuItem.Visible = false;
        }


        /// <summary>
        /// Spusti aplikaci Kniha jizd.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void otevřítKnihuJízdToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Looks the process up by name; when one is running its first instance is brought to
            // the front, otherwise the program is started from the working directory.
            Process[] appList = Process.GetProcessesByName("Knihajizd");
            if (appList.Length == 0)
            {
                Process app = new Process();
                app.StartInfo.UseShellExecute = false;
                app.StartInfo.FileName = "KnihaJizd.exe";
                app.StartInfo.CreateNoWindow = true;
                try
                {
                    app.Start();
                }
                catch (Exception)
                {
                    MyMessage.ShowError("Aplikace Kniha jízd nebyla nalezena. Musí se nacházet ve stejném adresáři, jako aplikace Mapy.");
                }
            }
            else
            {
                ProcessSet.GiveSpecifiedAppTheFocus(appList[0]);
            }
        }


        /// <summary>
        /// Spusti aplikaci GPS konektor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void otevřítGPSKonektorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike the logbook handler, an already running connector is not focused; the user
            // only gets a message.
            Process[] appList = Process.GetProcessesByName("GprsGps");
            if (appList.Length == 0)
            {
                Process app = new Process();
                app.StartInfo.UseShellExecute = false;
                app.StartInfo.FileName = "GprsGps.exe";
                app.StartInfo.CreateNoWindow = true;
                try
                {
                    app.Start();
                }
                catch (Exception)
                {
                    MyMessage.ShowError("Aplikace GPS konektor nebyla nalezena. Musí se nacházet ve stejném adresáři, jako aplikace Mapy.");
                }
            }
            else
            {
                MyMessage.ShowError("GPS konektor je již spuštěný.");
            }
        }




        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                // components owns the timer, so the timer is disposed here with the form.
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menus, map control, status bar, speed box and labels and wires their events.
        /// The zoom limits and wheel zoom mode set here are replaced later by InitializeMap,
        /// setPositionOnMap and reloadMap. The speed box allows 1–200 in steps of 10 and starts at
        /// 10, and the pause item starts disabled with Tag "0", which its toggle handler relies on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mapyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.přihlásitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.odhlásitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zrušitTrasuToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.nastaveníToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.konecToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dejPoziciToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zjistitPolohuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zastavitZjišťováníPolohyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nastaveníToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.animovatTrasuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spustitAnimaciToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pozastavitAnimaciToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zastavitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nastaveníToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.otevřítKnihuJízdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tiskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.vzhledStránkyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.náhledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tiskToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.doJPGToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gmap = new GMap.NET.WindowsForms.GMapControl();
            this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.poziceStatusBar = new System.Windows.Forms.ToolStripStatusLabel();
            this.numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.loginLabel = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.otevřítGPSKonektorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mapyToolStripMenuItem,
            this.dejPoziciToolStripMenuItem,
            this.animovatTrasuToolStripMenuItem,
            this.otevřítKnihuJízdToolStripMenuItem,
            this.otevřítGPSKonektorToolStripMenuItem,
            this.tiskToolStripMenuItem,
            this.exportToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(718, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // mapyToolStripMenuItem
            // 
            this.mapyToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.přihlásitToolStripMenuItem,
            this.odhlásitToolStripMenuItem,
            this.zrušitTrasuToolStripMenuItem1,
            this.nastaveníToolStripMenuItem4,
            this.toolStripMenuItem1,
            this.konecToolStripMenuItem});
            this.mapyToolStripMenuItem.Name = "mapyToolStripMenuItem";
            this.mapyToolStripMenuItem.Size = new System.Drawing.Size(49, 20);
            this.mapyToolStripMenuItem.Text = "Mapy";
            // 
            // přihlásitToolStripMenuItem
            // 
            this.přihlásitToolStripMenuItem.Name = "přihlásitToolStripMenuItem";
            this.přihlásitToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.přihlásitToolStripMenuItem.Text = "Přihlásit...";
            this.přihlásitToolStripMenuItem.Click += new System.EventHandler(this.přihlásitToolStripMenuItem_Click);
            // 
            // odhlásitToolStripMenuItem
            // 
            this.odhlásitToolStripMenuItem.Name = "odhlásitToolStripMenuItem";
            this.odhlásitToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.odhlásitToolStripMenuItem.Text = "Odhlásit...";
            this.odhlásitToolStripMenuItem.Click += new System.EventHandler(this.odhlásitToolStripMenuItem_Click);
            // 
            // zrušitTrasuToolStripMenuItem1
            // 
            this.zrušitTrasuToolStripMenuItem1.Name = "zrušitTrasuToolStripMenuItem1";
            this.zrušitTrasuToolStripMenuItem1.Size = new System.Drawing.Size(135, 22);
            this.zrušitTrasuToolStripMenuItem1.Text = "Zrušit trasu";
            this.zrušitTrasuToolStripMenuItem1.Click += new System.EventHandler(this.zrušitTrasuToolStripMenuItem1_Click);
            // 
            // nastaveníToolStripMenuItem4
            // 
            this.nastaveníToolStripMenuItem4.Name = "nastaveníToolStripMenuItem4";
            this.nastaveníToolStripMenuItem4.Size = new System.Drawing.Size(135, 22);
            this.nastaveníToolStripMenuItem4.Text = "Nastavení...";
            this.nastaveníToolStripMenuItem4.Click += new System.EventHandler(this.nastaveníToolStripMenuItem4_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(132, 6);
            // 
            // konecToolStripMenuItem
            // 
            this.konecToolStripMenuItem.Name = "konecToolStripMenuItem";
            this.konecToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.konecToolStripMenuItem.Text = "Konec";
            this.konecToolStripMenuItem.Click += new System.EventHandler(this.konecToolStripMenuItem_Click);
            // 
            // dejPoziciToolStripMenuItem
            // 
            this.dejPoziciToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zjistitPolohuToolStripMenuItem,
            this.zastavitZjišťováníPolohyToolStripMenuItem,
            this.nastaveníToolStripMenuItem3});
            this.dejPoziciToolStripMenuItem.Name = "dejPoziciToolStripMenuItem";
            this.dejPoziciToolStripMenuItem.Size = new System.Drawing.Size(96, 20);
            this.dejPoziciToolStripMenuItem.Text = "Poloha vozidla";
            // 
            // zjistitPolohuToolStripMenuItem
            // 
            this.zjistitPolohuToolStripMenuItem.Name = "zjistitPolohuToolStripMenuItem";
            this.zjistitPolohuToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.zjistitPolohuToolStripMenuItem.Text = "Zjistit polohu...";
            this.zjistitPolohuToolStripMenuItem.Click += new System.EventHandler(this.zjistitPolohuToolStripMenuItem_Click);
            // 
            // zastavitZjišťováníPolohyToolStripMenuItem
            // 
            this.zastavitZjišťováníPolohyToolStripMenuItem.Name = "zastavitZjišťováníPolohyToolStripMenuItem";
            this.zastavitZjišťováníPolohyToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.zastavitZjišťováníPolohyToolStripMenuItem.Text = "Zastavit zjišťování polohy";
            this.zastavitZjišťováníPolohyToolStripMenuItem.Click += new System.EventHandler(this.zastavitZjišťováníPolohyToolStripMenuItem_Click);
            // 
            // nastaveníToolStripMenuItem3
            // 
            this.nastaveníToolStripMenuItem3.Name = "nastaveníToolStripMenuItem3";
            this.nastaveníToolStripMenuItem3.Size = new System.Drawing.Size(208, 22);
            this.nastaveníToolStripMenuItem3.Text = "Nastavení...";
            this.nastaveníToolStripMenuItem3.Click += new System.EventHandler(this.nastaveníToolStripMenuItem3_Click);
            // 
            // animovatTrasuToolStripMenuItem
            // 
            this.animovatTrasuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.spustitAnimaciToolStripMenuItem,
            this.pozastavitAnimaciToolStripMenuItem,
            this.zastavitToolStripMenuItem,
            this.nastaveníToolStripMenuItem});
            this.animovatTrasuToolStripMenuItem.Name = "animovatTrasuToolStripMenuItem";
            this.animovatTrasuToolStripMenuItem.Size = new System.Drawing.Size(103, 20);
            this.animovatTrasuToolStripMenuItem.Text = "Offline animace";
            // 
            // spustitAnimaciToolStripMenuItem
            // 
            this.spustitAnimaciToolStripMenuItem.Name = "spustitAnimaciToolStripMenuItem";
            this.spustitAnimaciToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.spustitAnimaciToolStripMenuItem.Text = "Spustit";
            this.spustitAnimaciToolStripMenuItem.Click += new System.EventHandler(this.spustitAnimaciToolStripMenuItem_Click);
            // 
            // pozastavitAnimaciToolStripMenuItem
            // 
            this.pozastavitAnimaciToolStripMenuItem.Enabled = false;
            this.pozastavitAnimaciToolStripMenuItem.Name = "pozastavitAnimaciToolStripMenuItem";
            this.pozastavitAnimaciToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.pozastavitAnimaciToolStripMenuItem.Tag = "0";
            this.pozastavitAnimaciToolStripMenuItem.Text = "Pozastavit";
            this.pozastavitAnimaciToolStripMenuItem.Click += new System.EventHandler(this.pozastavitAnimaciToolStripMenuItem_Click);
            // 
            // zastavitToolStripMenuItem
            // 
            this.zastavitToolStripMenuItem.Enabled = false;
            this.zastavitToolStripMenuItem.Name = "zastavitToolStripMenuItem";
            this.zastavitToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.zastavitToolStripMenuItem.Text = "Zastavit";
            this.zastavitToolStripMenuItem.Click += new System.EventHandler(this.zastavitToolStripMenuItem_Click);
            // 
            // nastaveníToolStripMenuItem
            // 
            this.nastaveníToolStripMenuItem.Name = "nastaveníToolStripMenuItem";
            this.nastaveníToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.nastaveníToolStripMenuItem.Text = "Nastavení...";
            this.nastaveníToolStripMenuItem.Click += new System.EventHandler(this.nastaveníToolStripMenuItem_Click);
            // 
            // otevřítKnihuJízdToolStripMenuItem
            // 
            this.otevřítKnihuJízdToolStripMenuItem.Name = "otevřítKnihuJízdToolStripMenuItem";
            this.otevřítKnihuJízdToolStripMenuItem.Size = new System.Drawing.Size(110, 20);
            this.otevřítKnihuJízdToolStripMenuItem.Text = "Spustit Knihu jízd";
            this.otevřítKnihuJízdToolStripMenuItem.Click += new System.EventHandler(this.otevřítKnihuJízdToolStripMenuItem_Click);
            // 
            // tiskToolStripMenuItem
            // 
            this.tiskToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.vzhledStránkyToolStripMenuItem,
            this.náhledToolStripMenuItem,
            this.tiskToolStripMenuItem1});
            this.tiskToolStripMenuItem.Name = "tiskToolStripMenuItem";
            this.tiskToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.tiskToolStripMenuItem.Text = "Tisk";
            // 
            // vzhledStránkyToolStripMenuItem
            // 
            this.vzhledStránkyToolStripMenuItem.Name = "vzhledStránkyToolStripMenuItem";
            this.vzhledStránkyToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.vzhledStránkyToolStripMenuItem.Text = "Vzhled stránky...";
            this.vzhledStránkyToolStripMenuItem.Click += new System.EventHandler(this.vzhledStránkyToolStripMenuItem_Click);
            // 
            // náhledToolStripMenuItem
            // 
            this.náhledToolStripMenuItem.Name = "náhledToolStripMenuItem";
            this.náhledToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.náhledToolStripMenuItem.Text = "Náhled...";
            this.náhledToolStripMenuItem.Click += new System.EventHandler(this.náhledToolStripMenuItem_Click);
            // 
            // tiskToolStripMenuItem1
            // 
            this.tiskToolStripMenuItem1.Name = "tiskToolStripMenuItem1";
            this.tiskToolStripMenuItem1.Size = new System.Drawing.Size(159, 22);
            this.tiskToolStripMenuItem1.Text = "Tisk...";
            this.tiskToolStripMenuItem1.Click += new System.EventHandler(this.tiskToolStripMenuItem1_Click);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.doJPGToolStripMenuItem});
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.exportToolStripMenuItem.Text = "Export";
            // 
            // doJPGToolStripMenuItem
            // 
            this.doJPGToolStripMenuItem.Name = "doJPGToolStripMenuItem";
            this.doJPGToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.doJPGToolStripMenuItem.Text = "Jako obrázek...";
            this.doJPGToolStripMenuItem.Click += new System.EventHandler(this.doJPGToolStripMenuItem_Click);
            // 
            // gmap
            // 
            this.gmap.Bearing = 0F;
            this.gmap.CanDragMap = true;
            this.gmap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gmap.GrayScaleMode = false;
            this.gmap.LevelsKeepInMemmory = 5;
            this.gmap.Location = new System.Drawing.Point(0, 24);
            this.gmap.MarkersEnabled = true;
            this.gmap.MaxZoom = 18;
            this.gmap.MinZoom = 2;
            this.gmap.MouseWheelZoomType = GMap.NET.MouseWheelZoomType.MousePositionAndCenter;
            this.gmap.Name = "gmap";
            this.gmap.NegativeMode = false;
            this.gmap.PolygonsEnabled = true;
            this.gmap.RetryLoadTile = 0;
            this.gmap.RoutesEnabled = true;
            this.gmap.ShowTileGridLines = false;
            this.gmap.Size = new System.Drawing.Size(718, 442);
            this.gmap.TabIndex = 1;
            this.gmap.Zoom = 5D;
            this.gmap.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gmap_MouseMove);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.poziceStatusBar});
            this.statusStrip1.Location = new System.Drawing.Point(0, 444);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(718, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // poziceStatusBar
            // 
            this.poziceStatusBar.Name = "poziceStatusBar";
            this.poziceStatusBar.Size = new System.Drawing.Size(25, 17);
            this.poziceStatusBar.Text = "aaa";
            // 
            // numericUpDown
            // 
            this.numericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDown.Location = new System.Drawing.Point(655, 446);
            this.numericUpDown.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown.Name = "numericUpDown";
            this.numericUpDown.Size = new System.Drawing.Size(45, 20);
            this.numericUpDown.TabIndex = 3;
            this.numericUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDown.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(558, 448);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Rychlost animace";
            // 
            // loginLabel
            // 
            this.loginLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.loginLabel.AutoSize = true;
            this.loginLabel.BackColor = System.Drawing.Color.White;
            this.loginLabel.Location = new System.Drawing.Point(598, 6);
            this.loginLabel.Name = "loginLabel";
            this.loginLabel.Size = new System.Drawing.Size(108, 13);
            this.loginLabel.TabIndex = 5;
            this.loginLabel.Text = "Uživatel: Nepřihlášen";
            this.loginLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // otevřítGPSKonektorToolStripMenuItem
            // 
            this.otevřítGPSKonektorToolStripMenuItem.Name = "otevřítGPSKonektorToolStripMenuItem";
            this.otevřítGPSKonektorToolStripMenuItem.Size = new System.Drawing.Size(129, 20);
            this.otevřítGPSKonektorToolStripMenuItem.Text = "Spustit GPS konektor";
            this.otevřítGPSKonektorToolStripMenuItem.Click += new System.EventHandler(this.otevřítGPSKonektorToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(718, 466);
            this.Controls.Add(this.loginLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numericUpDown);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.gmap);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "Mapy";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
