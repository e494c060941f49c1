/*
 * Tests the Kniha jízd main window against the shared database. A static constructor seeds car 901
 * with two trips three days apart. Most tests open MainForm through Admin, which logs in by
 * reflection, then click menu items and fill the dialogs that appear in a callback. The tests
 * cover startup without a server, login, trip lists for three periods, CSV and PDF export, a
 * password change with mail, backup and restore, sending trips to the Mapy pipe and a car update
 * that fails midway. Sql is the database helper the other test classes call too.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using KnihaJizd;
using KnihaJizd.Controller;
using KnihaJizd.Model;
using KnihaJizd.Properties;
using Xunit;

namespace SanDoCar.Tests
{
    [Collection("db")]
    public class KnihaJizdTests
    {
        /// <summary>
        /// Base day for the seeded trips. The trip-list periods are chosen relative to it.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 3, 2);

        /// <summary>
        /// Runs before the first use of this class. Because Sql is a static member here, a call to
        /// Sql from any other class also runs this first, so car 901 and trips 9001 and 9002 exist
        /// before any seeding elsewhere.
        /// </summary>
        static KnihaJizdTests()
        {
            Sql("insert into car (car_id, car_name) values (@p0, @p1)", 901, "Škoda Octavia");
            AddTrip(9001, Day.AddHours(8), 12.5);
            AddTrip(9002, Day.AddDays(3).AddHours(9), 30);
        }

        public static object Sql(string sql, params object[] values)
        {
            using (SqlConnection c = new SqlConnection(Settings.Default.ConString))
            {
                c.Open();
                SqlCommand command = new SqlCommand(sql, c);
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Inserts a 30-minute trip of car 901 with an average speed of km × 2 (km per half hour).
        /// For 12.5 km that gives 25, the value the CSV test expects.
        /// </summary>
        private static void AddTrip(int id, DateTime start, double km)
        {
            Sql("insert into drive (drive_id, drive_car, drive_start, drive_end, drive_location_start, drive_location_end, drive_km, drive_time, drive_avg_speed, drive_empty_start) values (@p0, 901, @p1, @p2, 'Pardubice', 'Hradec Králové', @p3, '00:30:00', @p4, 1)",
                id, start, start.AddMinutes(30), km, km * 2);
        }

        /// <summary>The main window with the admin logged in, the way the login menu leaves it.</summary>
        internal static MainForm Admin(int userId = 1)
        {
            MainForm form = new MainForm();
            form.Show();
            // Sets the private user field and calls InitializeVisibleComponent by reflection,
            // reaching the logged-in state without the login dialog. If either member is renamed,
            // GetField or GetMethod returns null and this line throws.
            typeof(MainForm).GetField("user", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(form, User.GetUser(userId));
            typeof(MainForm).GetMethod("InitializeVisibleComponent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, null);
            return form;
        }

        /// <summary>Builds the trip list through the menu and CreateDialog; choose fills the dialog.</summary>
        private static int Rows(Action<Form> choose)
        {
            // Stays -1 if the grid was never read.
            int rows = -1;
            Ui.Run(() =>
            {
                using (MainForm form = Admin())
                {
                    Ui.Click(form, "sestavitMenuItem");
                    rows = Ui.Get<DataGridView>(form, "dataGridView").RowCount;
                }
            }, choose);
            return rows;
        }

        private static Action<Form> Period(string radio, DateTime from, DateTime to)
        {
            return d =>
            {
                ComboBox cars = Ui.Get<ComboBox>(d, "carComboBox");
                // Picks the car by its display text "name (id)". If it is missing, FindIndex gives
                // -1, which leaves the combo with no selection.
                cars.SelectedIndex = cars.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Škoda Octavia (901)");
                Ui.Get<RadioButton>(d, radio).Checked = true;
                // The day mode has its own picker; the other modes use the from picker, and the to
                // picker is set for every mode.
                Ui.Get<DateTimePicker>(d, radio == "dayRadioButton" ? "dayDateTimePicker" : "fromDateTimePicker").Value = from;
                Ui.Get<DateTimePicker>(d, "toDateTimePicker").Value = to;
                Ui.Get<Button>(d, "sestavitButton").PerformClick();
            };
        }

        [Fact]
        public void StartsToMainWindowAndTellsWhenNoServer()
        {
            string title = null, conString = Settings.Default.ConString;
            // Points at port 1 on loopback with a 2-second connect timeout, so Main's connection
            // attempt fails quickly. The finally block puts the real string back so later tests
            // reach the database.
            Settings.Default["ConString"] = "Data Source=127.0.0.1,1;Initial Catalog=SanDoCar;User ID=sa;Password=x;Connect Timeout=2";
            try
            {
                Ui.Run(() =>
                {
                    // the main window is closed on the tick after it has told its message (its message box is then gone)
                    bool told = false;
                    System.Windows.Forms.Timer close = new System.Windows.Forms.Timer { Interval = 100 };
                    // told is set on one tick and acted on the next, so the windows close at least
                    // one interval (100 ms) after the first message appears.
                    close.Tick += (s, e) =>
                    {
                        if (told) foreach (MainForm f in Application.OpenForms.OfType<MainForm>().ToList()) { title = f.Text; f.Close(); }
                        told = Ui.Messages.Count > 0;
                    };
                    close.Start();
                    // Main is non-public, so it is invoked by reflection. Invoke blocks until Main
                    // returns, and only then is the timer disposed.
                    typeof(MainForm).Assembly.GetType("KnihaJizd.Program").GetMethod("Main", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
                    close.Dispose();
                });
            }
            finally { Settings.Default["ConString"] = conString; }
            Assert.Equal("Kniha jízd", title);
            Assert.Equal(new[] { "Nepodařilo se připojit k databázi.\nZkontrolujte, že běží SQL Server." }, Ui.Messages);
        }

        [Fact]
        public void LogsInAdminAndRefusesWrongPassword()
        {
            string status = null;
            bool refusedStaysOpen = false;
            Ui.Run(() =>
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    Ui.Click(form, "prihlasitMenuItem");
                    status = Ui.Get<ToolStripStatusLabel>(form, "userStatusLabel").Text;
                }
            }, d =>
            {
                Ui.Get<TextBox>(d, "loginTextBox").Text = "admin";
                Ui.Get<TextBox>(d, "passwordTextBox").Text = "spatne";
                Ui.Get<Button>(d, "prihlasitButton").PerformClick();
                // Read straight after the wrong password: the dialog must still be shown for the
                // second try.
                refusedStaysOpen = d.Visible;
                Ui.Get<TextBox>(d, "passwordTextBox").Text = "admin";
                Ui.Get<Button>(d, "prihlasitButton").PerformClick();
            });
            Assert.True(refusedStaysOpen);
            Assert.Equal(new[] { "Špatné uživatelské jméno nebo heslo." }, Ui.Messages);
            Assert.Equal("Uživatel: admin", status);
        }
    
        [Fact]
        public void BuildsTripListForAllOneDayAndRange()
        {
            // Trips fall on Day and Day + 3, so "all" gives 2, the single day gives 1 and the
            // range Day to Day + 3 gives both.
            Assert.Equal(2, Rows(Period("allRadioButton", Day, Day)));
            Assert.Equal(1, Rows(Period("dayRadioButton", Day, Day)));
            Assert.Equal(2, Rows(Period("fromRadioButton", Day, Day.AddDays(3))));
        }
    
        /// <summary>Lists car 901's trips, then runs an export menu item and saves to file through the save dialog.</summary>
        private static void Export(string handler, string file, bool empty = false)
        {
            Ui.Run(() =>
            {
                using (MainForm form = Admin())
                {
                    if (!empty) Ui.Click(form, "sestavitMenuItem");
                    Ui.Click(form, handler);
                }
            }, d =>
            {
                // One callback serves both dialogs. A CreateDialog gets the all-trips period, and
                // any other form is treated as the save-file dialog. With empty set, no list is
                // built before the export item is clicked.
                if (d is CreateDialog) Period("allRadioButton", Day, Day)(d); else Ui.ChooseFile(d, file);
            });
        }

        [Fact]
        public void ExportsTripListToCsv()
        {
            string file = Path.Combine(Path.GetTempPath(), "kniha-export.csv");
            File.Delete(file);
            Export("textMenuItem", file);
            string[] lines = File.ReadAllLines(file);
            // The header line plus the two seeded trips.
            Assert.Equal(3, lines.Length);
            Assert.Equal("Začátek;Konec;Odkud;Kam;Vzdálenost (km);Doba jízdy;Průměrná rychlost (km/h)", lines[0]);
            // The numbers are formatted with the current culture, so the decimal separator
            // matches. 25.0 is the average speed, 12.5 × 2.
            Assert.EndsWith(string.Format("Hradec Králové;{0:0.00};00:30:00;{1:0.00}", 12.5, 25.0), lines[1]);

            // No trip list is built this time, so only the no-trips message is expected.
            Export("textMenuItem", file, empty: true);
            Assert.Equal(new[] { "Nebyly nalezeny žádné jízdy pro export." }, Ui.Messages);
        }

        [Fact]
        public void ExportsTripListToPdf()
        {
            string file = Path.Combine(Path.GetTempPath(), "kniha-export.pdf");
            File.Delete(file);
            Export("pdfMenuItem", file);
            // Extracts the PDF's text with pdftotext writing to stdout ("-"), read as UTF-8 so the
            // Czech characters compare correctly.
            Process p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.Contains("Výpis jízd pro vozidlo č. 901", text);
            Assert.Contains("Hradec Králové", text);
            Assert.Contains(string.Format("{0:0.00}", 12.5), text);
        }
    
        [Fact]
        public void ChangesPasswordAndMailsTheNewOne()
        {
            // The password is stored with the same SHA-1 helper the application's hashes are
            // checked against, so "heslo1" is accepted as the old password.
            Sql("insert into [user] (user_id, user_login, user_password, user_email, user_role) values (950, 'jana', @p0, 'jana@localhost', 2)", Sha1("heslo1"));
            StringBuilder mail = new StringBuilder();
            // Starts aiosmtpd on the configured SMTP port. -u keeps its output unbuffered so each
            // printed line reaches the handler at once, and the 1.5 s sleep gives it time to bind.
            Process smtp = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:" + Settings.Default.SmtpPort) { UseShellExecute = false, RedirectStandardOutput = true });
            // Output lines arrive on another thread, so appends take a lock.
            smtp.OutputDataReceived += (o, e) => { lock (mail) mail.AppendLine(e.Data); };
            smtp.BeginOutputReadLine();
            Thread.Sleep(1500);
            string[] errors = new string[2];
            try
            {
                Ui.Run(() => { using (MainForm form = Admin(950)) Ui.Click(form, "zmenitHesloMenuItem"); }, d =>
                {
                    Action<string, string, string> change = (old, new1, new2) =>
                    {
                        Ui.Get<TextBox>(d, "oldTextBox").Text = old;
                        Ui.Get<TextBox>(d, "newTextBox").Text = new1;
                        Ui.Get<TextBox>(d, "new2TextBox").Text = new2;
                        Ui.Get<Button>(d, "zmenitButton").PerformClick();
                    };
                    // Three attempts in one dialog: mismatched new passwords, a wrong old
                    // password, then a valid change. The error label is read after each of the
                    // first two.
                    change("heslo1", "noveheslo", "jineheslo");
                    errors[0] = Ui.Get<Label>(d, "errorLabel").Text;
                    change("spatne", "noveheslo", "noveheslo");
                    errors[1] = Ui.Get<Label>(d, "errorLabel").Text;
                    change("heslo1", "noveheslo", "noveheslo");
                });
                // Waits up to 5 s for aiosmtpd's end-of-message marker before the server is
                // stopped.
                for (int i = 0; i < 50 && !mail.ToString().Contains("END MESSAGE"); i++) Thread.Sleep(100);
            }
            finally { Servers.Stop(smtp); }
            Assert.Equal(new[] { "Hesla se neshodují", "Špatně zadané původní heslo" }, errors);
            Assert.Equal(Sha1("noveheslo"), Sql("select user_password from [user] where user_id = 950"));
            Assert.Contains("jana@localhost", mail.ToString());
            // The body starts after the first blank line of the printed message and runs up to the
            // first line of dashes. Its line breaks are removed before base64 decoding.
            string raw = mail.ToString(), body = raw.Substring(raw.IndexOf("\n\n") + 2);
            body = Encoding.UTF8.GetString(Convert.FromBase64String(body.Substring(0, body.IndexOf("-----")).Replace("\n", "")));
            Assert.Contains("Heslo: noveheslo", body);
        }

        private static string Sha1(string text)
        {
            // Uses the web interface's SHA-1 helper so the stored values match the ones the
            // application writes.
            return SanDoCarWebInterface.Controller.Sha1.CalculateSHA1(text, Encoding.UTF8);
        }

        [Fact]
        public void BacksUpAndRestoresDatabase()
        {
            string file = Path.Combine(Path.GetTempPath(), "sandocar-test.bak");
            File.Delete(file);
            // One second earlier, so a backup stamped within the same second still counts as
            // later.
            DateTime before = DateTime.Now.AddSeconds(-1);
            Ui.Run(() => { using (MainForm form = Admin()) Ui.Click(form, "zalohovatMenuItem"); }, d => Ui.ChooseFile(d, file));
            Assert.Equal(new[] { "Databáze je zazálohována." }, Ui.Messages);
            Assert.True(Settings.Default.LastBackup >= before);

            // Renamed after the backup; the restore must bring back the backed-up name.
            Sql("update car set car_name = 'Změněno' where car_id = 901");
            Ui.Run(() => { using (MainForm form = Admin()) Ui.Click(form, "obnovitMenuItem"); }, d => Ui.ChooseFile(d, file));
            Assert.Equal(new[] { "Databáze byla obnovena." }, Ui.Messages);
            Assert.Equal("Škoda Octavia", Sql("select car_name from car where car_id = 901"));
        }
    
        [Fact]
        public void SendsListedTripsToMapsPipeAndTellsWhenMapyIsNotRunning()
        {
            string received = null;
            object used = null;
            // Listens on the "Drive" pipe so the map menu item has a receiver. The handler keeps
            // the message and the server object current at that moment.
            Mapy.Controller.PipeServer maps = new Mapy.Controller.PipeServer();
            maps.PipeMessage += m => { received = m; used = Ui.Get<object>(maps, "server"); };
            maps.Listen("Drive");
            Action send = () => Ui.Run(() =>
            {
                using (MainForm form = Admin())
                {
                    Ui.Click(form, "sestavitMenuItem");
                    Ui.Click(form, "mapaMenuItem");
                }
            }, Period("allRadioButton", Day, Day));
            send();
            // the map's next pipe is closed, as when Mapy ends
            for (int i = 0; i < 50 && (received == null || Ui.Get<object>(maps, "server") == used); i++) Thread.Sleep(100);
            // Disposing the server that replaced the used one leaves nothing listening, so the
            // second send must report Mapy as not running.
            Ui.Get<IDisposable>(maps, "server").Dispose();
            // Each listed trip is sent as car id;start time in ISO form, and trips are joined with
            // |.
            Assert.Equal("901;2026-03-02T08:00:00|901;2026-03-05T09:00:00", received);

            send();
            Assert.Equal(new[] { "Aplikace Mapy není spuštěna." }, Ui.Messages);
        }
    
        [Fact]
        public void CarUpdateFailingPartWayLeavesTheCarAsItWas()
        {
            // Links user 1 to car 901 so the update has an existing link to delete.
            Sql("insert into user_car (user_car_user, user_car_car) values (1, 901)");
            // the second link of the same user breaks the key after the rename and the delete ran
            Ui.Run(() => CarManagement.UpdateCar(901, "Přejmenováno", new System.Collections.Generic.List<int> { 1, 1 }));
            // One error message, the old name and the single original link together show that none
            // of the update's steps stayed in effect.
            Assert.Single(Ui.Messages);
            Assert.Equal("Škoda Octavia", Sql("select car_name from car where car_id = 901"));
            Assert.Equal(1, Convert.ToInt32(Sql("select count(*) from user_car where user_car_car = 901")));
        }
    }
}
