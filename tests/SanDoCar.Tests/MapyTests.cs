/*
 * Tests the Mapy map window. A static constructor seeds car 231, user mapy and two 10-minute trips
 * with five points each, and every test instance sets fixed ports and a blue route colour. WithMap
 * shows a MainForm, runs the test body on it, then closes its UDP listener and pipe server so the
 * next test can bind the same port and pipe name again. Routes are loaded by calling the pipe
 * handler directly, or through the real named pipe. Pump runs the message loop until a condition
 * holds. The GPS tests start GprsGps.exe with a positions file and check marker positions, pixel
 * colours and saved files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using Mapy;
using Mapy.Controller;
using Mapy.Model;
using Mapy.Properties;
using Xunit;

namespace SanDoCar.Tests
{
    /// <summary>
    /// Mapy: the main window with the GMap.NET stand-in, trips of car 231 from the database, the GPS konektor stand-in.
    /// </summary>
    [Collection("db")]
    public class MapyTests
    {
        // two trips of car 231, the second starting where the first ends
        private const string Trips = "231;2026-12-01T08:00:00|231;2026-12-01T10:00:00";

        static MapyTests()
        {
            KnihaJizdTests.Sql("insert into car (car_id, car_name) values (231, 'Mapy')");
            KnihaJizdTests.Sql("insert into [user] (user_id, user_login, user_password, user_email, user_role) values (231, 'mapy', '6e017b5464f820a6c1bb5e9f6d711a667a80d8ea', 'mapy@localhost', 2)");
            KnihaJizdTests.Sql("insert into user_car (user_car_user, user_car_car) values (231, 231)");
            // Trip 2312 starts in Blansko, where 2311 ends. The marker test relies on this.
            AddTrip(2311, new DateTime(2026, 12, 1, 8, 0, 0), 49.0, "Brno", "Blansko");
            AddTrip(2312, new DateTime(2026, 12, 1, 10, 0, 0), 49.1, "Blansko", "Boskovice");
        }

        /// <summary>
        /// xUnit creates a new instance for each test, so these settings are reset before every
        /// test. Tests set other settings such as DynamicSpeed themselves.
        /// </summary>
        public MapyTests()
        {
            Settings.Default.MapyPort = 15101;
            Settings.Default.GpsKonektorPort = 15100;
            Settings.Default.RouteColor = Color.Blue;
        }

        /// <summary>
        /// Inserts the trip by column position, then five points 2.5 minutes apart. Latitude rises
        /// by 0.025 per point, longitude is latitude − 33 plus the same step, and speed runs 20,
        /// 30, …, 60. For example, trip 2311 at 49.0 ends at 49.1 and 16.1, which is exactly where
        /// trip 2312 at 49.1 begins.
        /// </summary>
        private static void AddTrip(int id, DateTime start, double lat, string from, string to)
        {
            KnihaJizdTests.Sql("insert into drive values (@p0, 231, @p1, @p2, @p3, @p4, 5, '00:10:00', 30, 0)", id, start, start.AddMinutes(10), from, to);
            for (int i = 0; i < 5; i++)
                KnihaJizdTests.Sql("insert into drive_point values (@p0, @p1, 231, @p2, 0, @p3, @p4, @p5, 90, 7, 9, 0, 0, 12, 128, 0)",
                    id * 10 + i, id, start.AddMinutes(2.5 * i), lat + 0.025 * i, lat - 33 + 0.025 * i, 20 + 10 * i);
        }

        /// <summary>
        /// Processes window events in 20 ms steps until done is true or ms milliseconds have
        /// passed, then returns the final value. Pump(() =&gt; false, n) is therefore a plain n-ms
        /// wait that still handles events.
        /// </summary>
        private static bool Pump(Func<bool> done, int ms = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        /// <summary>Runs the shown main window; at the end its UDP port and pipe are given back, as closing the program would.</summary>
        private static void WithMap(Action<MainForm> act, Action<Form> handle = null)
        {
            Ui.Run(() =>
            {
                MainForm f = new MainForm();
                f.Show();
                // Mono posts every WindowsFormsSynchronizationContext call (BackgroundWorker's end) to the process's first UI thread
                typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, f);
                try { act(f); }
                finally
                {
                    // Closes the UDP listener, then waits up to 10 s for the pipe server to hold a
                    // server object and disposes it. Without this, the next test could not bind
                    // the same port and pipe name again.
                    Ui.Get<UdpClient>(Ui.Get<Udp>(f, "udp"), "listener").Close();
                    Pump(() => Ui.Get<object>(Ui.Get<PipeServer>(f, "pipeServer"), "server") != null);
                    Ui.Get<IDisposable>(Ui.Get<PipeServer>(f, "pipeServer"), "server").Dispose();
                    f.Dispose();
                }
            }, handle);
        }

        /// <summary>The route arrives as from Kniha jízd (the pipe itself is tried in PipeMessagesDrawTripsWithMarkers_ZrusitTrasuRemovesThem).</summary>
        private static GMapOverlay Load(MainForm f)
        {
            // Calls the private pipe handler with the two-trip message directly, so no pipe
            // connection is needed.
            typeof(MainForm).GetMethod("pipeServer_PipeMessage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { Trips });
            return Ui.Get<GMapOverlay>(f, "overlay");
        }

        /// <summary>
        /// Counts pixels whose colour is within a summed absolute RGB difference of 60 from c. For
        /// example, (230, 20, 10) against red is 25 + 20 + 10 = 55 and counts, while (200, 30, 30)
        /// gives 115 and does not.
        /// </summary>
        private static int Count(Bitmap b, Color c)
        {
            int n = 0;
            for (int x = 0; x < b.Width; x++)
                for (int y = 0; y < b.Height; y++)
                {
                    Color p = b.GetPixel(x, y);
                    if (Math.Abs(p.R - c.R) + Math.Abs(p.G - c.G) + Math.Abs(p.B - c.B) < 60) n++;
                }
            return n;
        }

        /// <summary>Logs user mapy in through Mapy's login dialog.</summary>
        private static void LogIn(Form d)
        {
            Ui.Get<TextBox>(d, "loginTextBox").Text = "mapy";
            Ui.Get<TextBox>(d, "passwordTextBox").Text = "heslo";
            Ui.Get<Button>(d, "prihlasitButton").PerformClick();
        }

        private static Process Konektor(string positions)
        {
            StringBuilder output = new StringBuilder();
            // Port 15100 matches the GpsKonektorPort set in the constructor. The loop waits up to
            // 10 s for the first output line.
            Process p = Servers.Start("GprsGps.exe", "--port 15100 --positions \"" + positions + "\"", output);
            for (int i = 0; i < 100 && output.ToString().Length == 0; i++) Thread.Sleep(100);
            return p;
        }

        [Fact]
        public void MapShowsCoordinatesUnderMouse_KonecCloses()
        {
            WithMap(f =>
            {
                Control map = Ui.Get<Control>(f, "gmap");
                // OnMouseMove is protected, so it is invoked by reflection with the pointer at the
                // control's centre. The status label must then show that spot in degrees, minutes
                // and seconds.
                map.GetType().GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(map, new object[] { new MouseEventArgs(MouseButtons.None, 0, map.Width / 2, map.Height / 2, 0) });
                Assert.Matches("^GPS souřadnice: 49°4[78]'[0-9.]+\"N, 15°3[4-7]'[0-9.]+\"E$", Ui.Get<ToolStripStatusLabel>(f, "poziceStatusBar").Text);
                Ui.Click(f, "konecToolStripMenuItem");
                // Konec hides the window; WithMap still disposes it afterwards.
                Assert.False(f.Visible);
            });
        }

        [Fact]
        public void LogInAndLogOut()
        {
            WithMap(f =>
            {
                // The LogIn callback fills the dialog this menu item opens, and enabling the
                // position item depends on being logged in.
                Ui.Click(f, "přihlásitToolStripMenuItem");
                Assert.Equal("Uživatel: mapy", Ui.Get<Label>(f, "loginLabel").Text);
                Assert.True(Ui.Get<ToolStripItem>(f, "dejPoziciToolStripMenuItem").Enabled);
                Ui.Click(f, "odhlásitToolStripMenuItem");
                Assert.Equal("Uživatel: Nepřihlášen", Ui.Get<Label>(f, "loginLabel").Text);
                Assert.False(Ui.Get<ToolStripItem>(f, "dejPoziciToolStripMenuItem").Enabled);
            }, LogIn);
        }

        [Fact]
        public void PipeMessagesDrawTripsWithMarkers_ZrusitTrasuRemovesThem()
        {
            WithMap(f =>
            {
                GMapOverlay overlay = Ui.Get<GMapOverlay>(f, "overlay");
                // as Kniha jízd sends its grid: the second message (one trip) replaces the first
                foreach (string message in new[] { "231;2026-12-01T10:00:00", Trips })
                {
                    // Each message is written on its own connection, which is then closed. The
                    // assert waits until the overlay holds as many routes as the message has
                    // trips.
                    using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", "Drive", PipeDirection.Out))
                    {
                        pipe.Connect(2000);
                        byte[] bytes = Encoding.UTF8.GetBytes(message);
                        pipe.Write(bytes, 0, bytes.Length);
                    }
                    Assert.True(Pump(() => overlay.Routes.Count == message.Split('|').Length));
                }
                // Marker 1 is the end of trip 2311 at its last point, 49.0 + 4 × 0.025 = 49.1 and
                // 16.1, the same spot where trip 2312 begins.
                Assert.Equal(new PointLatLng(49.1, 16.1), overlay.Markers[1].Position);
                // the second trip starts where the first ends, so it gets no green start marker
                Assert.Equal(new[] { "Start:Brno", "Cíl: Blansko", "Cíl: Boskovice" }, overlay.Markers.Select(m => m.ToolTipText));
                Assert.IsType<GMapMarkerGoogleGreen>(overlay.Markers[0]);
                // Zrušit trasu takes the whole overlay off the map control.
                Ui.Click(f, "zrušitTrasuToolStripMenuItem1");
                Assert.DoesNotContain(overlay, Ui.Get<GMapControl>(f, "gmap").Overlays);
            });
        }

        [Fact]
        public void AnimationRunsPausesContinuesStops_SettingsRecolourAndSpeed_NewRouteEndsIt()
        {
            // Black car colour and fixed speed first, so the later switch to red and to dynamic
            // speed shows up as a change.
            Settings.Default.DefaultCarColor = Color.Black;
            Settings.Default.DynamicSpeed = false;
            Settings.Default.AnimationAgain = true;
            WithMap(f =>
            {
                GMapOverlay overlay = Load(f);
                Ui.Click(f, "spustitAnimaciToolStripMenuItem");
                Ui.Get<NumericUpDown>(f, "numericUpDown").Value = 200;
                MyCustomMarker car = Ui.Get<MyCustomMarker>(f, "carMarker");
                // the tick interval of each point the car reaches (the points have speeds 20 to 60 km/h)
                System.Windows.Forms.Timer timer = Ui.Get<System.Windows.Forms.Timer>(Ui.Get<Animation>(f, "animation"), "timer");
                List<int> ticks = new List<int>();
                PointLatLng last = car.Position;
                Func<bool> threeTicks = () =>
                {
                    // A tick is counted only when the marker has moved, and records the timer
                    // interval at that moment.
                    if (!car.Position.Equals(last)) { last = car.Position; ticks.Add(timer.Interval); }
                    return ticks.Count == 3;
                };
                Assert.True(Pump(threeTicks));
                // Without dynamic speed, every point gets the same interval.
                Assert.Single(ticks.Distinct());
                Assert.StartsWith("Rychlost: ", car.ToolTipText);
                Ui.Click(f, "pozastavitAnimaciToolStripMenuItem");
                PointLatLng paused = car.Position;
                // The marker must not move during 1.5 s of pause. The second click on the same
                // item resumes the animation.
                Pump(() => false, 1500);
                Assert.Equal(paused, car.Position);
                Ui.Click(f, "pozastavitAnimaciToolStripMenuItem");
                Ui.Click(f, "nastaveníToolStripMenuItem");
                // The settings callback sets the car colour to red and turns dynamic speed on, so
                // the marker bitmap must come to hold more than 20 red pixels.
                Assert.True(Pump(() => Count(car.Bitmap, Color.Red) > 20));
                ticks.Clear();
                Assert.True(Pump(threeTicks));
                // With dynamic speed the interval follows each point's speed (20 to 60 km/h), so
                // the three recorded intervals are not all equal.
                Assert.True(ticks.Distinct().Count() > 1);
                // Stopping removes the car marker from the overlay.
                Ui.Click(f, "zastavitToolStripMenuItem");
                Assert.DoesNotContain(car, overlay.Markers);
                // a route arriving during the animation ends it
                Ui.Click(f, "spustitAnimaciToolStripMenuItem");
                Load(f);
                PointLatLng ended = car.Position;
                Pump(() => false, 1500);
                Assert.Equal(ended, car.Position);
                Assert.DoesNotContain(car, overlay.Markers);
            }, d =>
            {
                Ui.Get<Button>(d, "colorButton").BackColor = Color.Red;
                Ui.Get<CheckBox>(d, "dynamicSpeedCheckBox").Checked = true;
                Ui.Get<Button>(d, "okButton").PerformClick();
            });
        }

        [Fact]
        public void OneSecondDriveWithDynamicSpeedRunsToItsLastPoint()
        {
            // at speed 200 the base tick is 1 ms, and the interval of the fastest point comes out under 1 ms
            DateTime start = new DateTime(2026, 12, 2, 8, 0, 0);
            // The one-second trip 2313 has five points, all stamped at the start time. The last
            // point has speed 59 and the others 30.
            KnihaJizdTests.Sql("insert into drive values (2313, 231, @p0, @p1, 'Boskovice', 'Boskovice', 0.1, '00:00:01', 360, 0)", start, start.AddSeconds(1));
            for (int i = 0; i < 5; i++)
                KnihaJizdTests.Sql("insert into drive_point values (@p0, 2313, 231, @p1, 0, @p2, @p3, @p4, 90, 7, 9, 0, 0, 12, 128, 0)",
                    23130 + i, start, 49.2 + 0.01 * i, 16.2 + 0.01 * i, i == 4 ? 59 : 30);
            Settings.Default.DynamicSpeed = true;
            Settings.Default.AnimationAgain = false;
            Settings.Default.AnimationSpeed = 200;
            WithMap(f =>
            {
                typeof(MainForm).GetMethod("pipeServer_PipeMessage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { "231;2026-12-02T08:00:00" });
                Ui.Click(f, "spustitAnimaciToolStripMenuItem");
                // Waits for the start item to be enabled again, then expects the marker on the
                // fifth point, 49.2 + 0.04 and 16.2 + 0.04.
                Assert.True(Pump(() => Ui.Get<ToolStripItem>(f, "spustitAnimaciToolStripMenuItem").Enabled));
                Assert.Equal(new PointLatLng(49.2 + 0.01 * 4, 16.2 + 0.01 * 4), Ui.Get<MyCustomMarker>(f, "carMarker").Position);
            });
        }

        [Fact]
        public void RouteSettingsChangeWidthAndColourOfEveryTrip()
        {
            // Width 4 before the dialog sets 9, so the assert sees the dialog's value applied to
            // both loaded routes.
            Settings.Default.RouteWidth = 4;
            WithMap(f =>
            {
                GMapOverlay overlay = Load(f);
                Ui.Click(f, "nastaveníToolStripMenuItem4");
                Assert.Equal(2, overlay.Routes.Count);
                foreach (GMapRoute route in overlay.Routes)
                {
                    Assert.Equal(9f, route.Stroke.Width);
                    Assert.Equal(Color.Green.ToArgb(), route.Stroke.Color.ToArgb());
                }
            }, d =>
            {
                Ui.Get<NumericUpDown>(d, "widthNumericUpDown").Value = 9;
                Ui.Get<Button>(d, "colorButton").BackColor = Color.Green;
                Ui.Get<Button>(d, "okButton").PerformClick();
            });
        }

        [Fact]
        public void PositionOnceThenPeriodicFollowsTheKonektor_StopEnds()
        {
            // Positions file for the konektor. Rewriting it changes what later replies carry.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "231 49.5 16.5 54 135 7 9 1\n");
            // One-second period for the periodic position requests.
            Settings.Default.GpsKonektorPeriod = 1;
            Process konektor = null;
            int requests = 0;
            try
            {
                WithMap(f =>
                {
                    Func<MyCustomMarker> car = () => Ui.Get<MyCustomMarker>(f, "carMarker");
                    Ui.Click(f, "přihlásitToolStripMenuItem");
                    // no GPS konektor yet: the first request waits for a reply while a second one and the periods are sent
                    Ui.Click(f, "zjistitPolohuToolStripMenuItem");
                    Ui.Click(f, "zjistitPolohuToolStripMenuItem");
                    Ui.Click(f, "zjistitPolohuToolStripMenuItem");
                    // 2.5 s pass with no konektor running. The marker must still reach 49.5 once
                    // the konektor starts.
                    Pump(() => false, 2500);
                    konektor = Konektor(file);
                    Assert.True(Pump(() => car() != null && car().Position.Lat == 49.5));
                    // The tooltip shows the file line's speed 54, azimuth 135 and satellites 7/9,
                    // and its last field 1 appears as Zapnut.
                    Assert.Equal("Rychlost: 54 Km/h\nAzimut: 135°\nGPS satelity: 7/9\nKlíček: Zapnut", car().ToolTipText);
                    // The map centres on the car's position.
                    Assert.Equal(car().Position, Ui.Get<GMapControl>(f, "gmap").Position);
                    // Each rewrite must reach the marker through the periodic requests alone, with
                    // no further clicks.
                    foreach (double lat in new[] { 49.6, 49.7 })
                    {
                        File.WriteAllText(file, "231 " + lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + " 16.5 0 200 7 9 0\n");
                        Assert.True(Pump(() => car().Position.Lat == lat));
                    }
                    Ui.Click(f, "zastavitZjišťováníPolohyToolStripMenuItem");
                    // Waits for the BackgroundWorker to finish. The 49.8 written afterwards must
                    // not reach the marker within 2.5 s.
                    Pump(() => !Ui.Get<BackgroundWorker>(f, "bw").IsBusy);
                    File.WriteAllText(file, "231 49.8 16.5 0 200 7 9 0\n");
                    Pump(() => false, 2500);
                    Assert.Equal(49.7, car().Position.Lat);
                }, d =>
                {
                    // The login dialog gets LogIn. Each of the three position dialogs turns info
                    // on, and only the third, counted by requests, turns on periodic requests.
                    if (d is Mapy.View.LoginDialog) { LogIn(d); return; }
                    Ui.Get<CheckBox>(d, "infoCheckBox").Checked = true;
                    Ui.Get<CheckBox>(d, "periodCheckBox").Checked = ++requests == 3;
                    Ui.Get<Button>(d, "okButton").PerformClick();
                });
            }
            finally
            {
                if (konektor != null) Servers.Stop(konektor);
                File.Delete(file);
            }
            // The early requests made without a konektor must not show any message.
            Assert.Empty(Ui.Messages);
        }

        [Fact]
        public void UdpRefusesAShortReplyAndACarTheKonektorDoesNotKnow_AsksForCar300()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "231 49.5 16.5 54 135 7 9 1\n300 49.3 16.3 0 200 7 9 0\n");
            Process konektor = Konektor(file);
            try
            {
                Ui.Run(() =>
                {
                    Udp udp = new Udp();
                    try
                    {
                        // A 10-byte datagram sent to Mapy's own port is received first and
                        // refused, giving the byte-count message.
                        using (UdpClient other = new UdpClient())
                            other.Send(new byte[10], 10, "127.0.0.1", Settings.Default.MapyPort);
                        udp.ReceivePosition();
                        // Car 99 is not in the file, so DrivePoint stays null and the invalid-data
                        // message follows.
                        udp.SendUdpRequest(99);
                        udp.ReceivePosition();
                        Assert.Null(udp.DrivePoint);
                        // a number above 255 is asked for whole
                        udp.SendUdpRequest(300);
                        udp.ReceivePosition();
                        // Car 300's latitude from the second line of the file.
                        Assert.Equal(49.3, udp.DrivePoint.LT);
                    }
                    finally { Ui.Get<UdpClient>(udp, "listener").Close(); }
                });
            }
            finally
            {
                Servers.Stop(konektor);
                File.Delete(file);
            }
            // Exactly two messages, in this order: the short datagram, then the request for car
            // 99.
            Assert.Equal(new[] { "UDP server vrátil jiný počet bajtů než 63.", "GPS konektor vrátil neplatná data.\nNejspíše není připojen na GPS jednotku." }, Ui.Messages);
        }

        [Fact]
        public void PrintedPageCarriesTheMap()
        {
            WithMap(f =>
            {
                Load(f);
                // Draws the print handler onto a 1200×900 bitmap and counts blue pixels, blue
                // being the RouteColor set in the constructor.
                using (Bitmap page = new Bitmap(1200, 900))
                using (Graphics g = Graphics.FromImage(page))
                {
                    PrintDocument document = Ui.Get<PrintDocument>(f, "printDocument");
                    Rectangle bounds = new Rectangle(0, 0, page.Width, page.Height);
                    typeof(MainForm).GetMethod("printDocument_PrintPage", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(f, new object[] { document, new PrintPageEventArgs(g, bounds, bounds, document.DefaultPageSettings) });
                    Assert.True(Count(page, Color.Blue) > 100);
                }
            });
        }

        [Fact]
        public void ExportWritesJpgAndPng()
        {
            // Unique temp names, so no leftover file can satisfy the checks.
            string jpg = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg"), png = Path.ChangeExtension(jpg, "png");
            // the type the user picks in the dialog (its window is reused by Mono, so one export per run)
            foreach (int type in new[] { 1, 2 })
                WithMap(f =>
                {
                    Load(f);
                    Ui.Get<SaveFileDialog>(f, "saveFileDialog").FilterIndex = type;
                    Ui.Click(f, "doJPGToolStripMenuItem");
                }, d => Ui.ChooseFile(d, type == 1 ? jpg : png));
            // Checks the file signatures: FF D8 starts a JPEG and 89 'PNG' starts a PNG. The PNG
            // must also contain the blue routes.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(jpg).Take(2));
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
            using (Bitmap picture = new Bitmap(png)) Assert.True(Count(picture, Color.Blue) > 100);
            File.Delete(jpg);
            File.Delete(png);
        }

        [Fact]
        public void SpustitGpsKonektorStartsItFromMapysFolder()
        {
            Environment.CurrentDirectory = Servers.Dir;
            // Ids of the processes running before the click, so the search below finds only new
            // ones.
            int[] before = Process.GetProcesses().Select(p => p.Id).ToArray();
            WithMap(f => Ui.Click(f, "otevřítGPSKonektorToolStripMenuItem"));
            Process konektor = null;
            // the started process runs GprsGps.exe once mono has been exec'd
            for (int i = 0; i < 50 && konektor == null; i++, Thread.Sleep(100))
                konektor = Process.GetProcesses().FirstOrDefault(p => !before.Contains(p.Id) && File.Exists("/proc/" + p.Id + "/cmdline")
                    && File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains("GprsGps.exe"));
            Assert.NotNull(konektor);
            Servers.Stop(konektor);
        }
    }
}
