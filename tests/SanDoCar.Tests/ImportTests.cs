/*
 * Tests the trip import and car editing against the shared database. The import test seeds a known
 * car and a user, points the import folder at Data/Import and starts the geocoding executable. It
 * then runs the import dialog: one form callback ticks both logs and presses import, and the
 * new-car dialog that follows gets a name and a user. The edit test renames a car and swaps its
 * users through the main window's car menu. Both tests read the results back with Sql.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using KnihaJizd;
using KnihaJizd.Controller;
using KnihaJizd.Properties;
using KnihaJizd.View;
using PresentationControls;
using Xunit;
using static SanDoCar.Tests.KnihaJizdTests;

namespace SanDoCar.Tests
{
    /// <summary>Kniha jízd: import of tracker logs (Data/Import) and editing a car.</summary>
    [Collection("db")]
    public class ImportTests
    {
        /// <summary>
        /// Adds a plain user with role 2 and a fixed password value. Ids must be unique across all
        /// tests, because every class in the "db" collection writes to the same database and xUnit
        /// runs them one after another.
        /// </summary>
        private static void AddUser(int id, string login)
        {
            Sql("insert into [user] (user_id, user_login, user_password, user_email, user_role) values (@p0, @p1, 'x', null, 2)", id, login);
        }

        /// <summary>
        /// Item list of the user checkbox combo. It is used to tick a user in the new-car dialog
        /// and to read which users the edit dialog starts with.
        /// </summary>
        private static CheckBoxComboBoxItemList Users(Form dialog)
        {
            return Ui.Get<CheckBoxComboBox>(dialog, "userCheckBoxComboBox").CheckBoxItems;
        }

        [Fact]
        public void ImportsLogsOfKnownAndNewCar()
        {
            // Car 101 already exists, so its log's trip attaches to it. The other log's car, 202,
            // is unknown and brings up the new-car dialog handled below.
            Sql("insert into car (car_id, car_name) values (101, @p0)", "Octavia");
            AddUser(5101, "import.jana");
            Settings.Default.ImportPath = Path.Combine(Servers.Dir, "Data", "Import");
            Process geocoding = Servers.Start("Geocoding.exe", "", null);
            try
            {
                // Polls the reverse geocoder up to 50 times, 200 ms apart (about 10 s), until it
                // gives a non-empty answer, so the import does not start before the process
                // answers. If it never answers, the loop just ends and the location asserts fail
                // instead.
                for (int i = 0; i < 50 && GoogleReverseGeocoding.getReverse("49.2", "16.6") == ""; i++)
                    Thread.Sleep(200);
                Ui.Run(() =>
                {
                    // a Czech user: coordinates reach the geocoding with a decimal comma
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
                    using (ImportDialog dialog = new ImportDialog())
                        dialog.ShowDialog();
                }, f =>
                {
                    // Two forms reach this callback: the ImportDialog first, then the new-car
                    // dialog opened by the import.
                    if (f is ImportDialog)
                    {
                        CheckedListBox files = Ui.Get<CheckedListBox>(f, "checkedListBox");
                        // Both log files must be listed in this order. Every item is ticked so the
                        // import reads both.
                        Assert.Equal(new[] { "2026-04-06.log", "2026-04-07.log" }, files.Items.Cast<string>());
                        for (int i = 0; i < files.Items.Count; i++) files.SetItemChecked(i, true);
                        // the import opens the new-car dialog, so it runs after this handler
                        f.BeginInvoke(new Action(Ui.Get<Button>(f, "importButton").PerformClick));
                    }
                    else
                    {
                        // The proposed id must be the one from the log. The name and user set here
                        // are exactly what the asserts on car 202 and user_car check afterwards.
                        Assert.Equal("202", Ui.Get<TextBox>(f, "idTextBox").Text);
                        Ui.Get<TextBox>(f, "nazevTextBox").Text = "Fabia";
                        Users(f).First(u => u.Text == "import.jana").Checked = true;
                        Ui.Get<Button>(f, "pridatButton").PerformClick();
                    }
                });
            }
            finally
            {
                Servers.Stop(geocoding);
            }

            // A single success message means no error was reported while geocoding or saving.
            Assert.Equal(new[] { "Jízdy byly importovány." }, Ui.Messages);
            Assert.Equal("Fabia", Sql("select car_name from car where car_id = 202"));
            Assert.Equal(5101, Sql("select user_car_user from user_car where user_car_car = 202"));
            // car 101: one trip Brno - Olomouc; the 4 m trip and the trip without a position are left out
            Assert.Equal(1, Convert.ToInt32(Sql("select count(*) from drive where drive_car = 101")));
            Assert.Equal(1, Convert.ToInt32(Sql("select count(*) from drive where drive_car = 202")));
            Assert.Equal("Brno, Česká republika", Sql("select drive_location_start from drive where drive_car = 101"));
            Assert.Equal("Olomouc, Česká republika", Sql("select drive_location_end from drive where drive_car = 101"));
            Assert.Equal("Ostrava, Česká republika", Sql("select drive_location_start from drive where drive_car = 202"));
            Assert.Equal("Zlín, Česká republika", Sql("select drive_location_end from drive where drive_car = 202"));
            // The distance is only checked against a range, not an exact value.
            Assert.InRange(Convert.ToDouble(Sql("select drive_km from drive where drive_car = 202")), 60, 120);
            Assert.Equal("01:30:00", Sql("select drive_time from drive where drive_car = 202"));
            // All four points of each kept trip are stored in drive_point.
            Assert.Equal(4, Convert.ToInt32(Sql("select count(*) from drive_point inner join drive on drive_point_drive = drive_id where drive_car = 101")));
            Assert.Equal(4, Convert.ToInt32(Sql("select count(*) from drive_point inner join drive on drive_point_drive = drive_id where drive_car = 202")));
        }

        [Fact]
        public void EditsCarNameAndUsers()
        {
            // Car 5301 starts linked only to edit.ivan. The edit swaps him for the two other users
            // and renames the car.
            Sql("insert into car (car_id, car_name) values (5301, 'Felicia')");
            AddUser(5302, "edit.petr");
            AddUser(5303, "edit.eva");
            AddUser(5304, "edit.ivan");
            Sql("insert into user_car (user_car_user, user_car_car) values (5304, 5301)");

            List<string> ticked = null;
            Ui.Run(() =>
            {
                using (MainForm form = Admin())
                {
                    ToolStripMenuItem cars = Ui.Get<ToolStripMenuItem>(form, "upravitVozidloMenuItem");
                    cars.ShowDropDown();
                    cars.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Felicia (5301)").PerformClick();
                }
            }, f =>
            {
                // Read before anything changes, so the assert can check that the dialog preloads
                // the car's current links.
                ticked = Users(f).Where(u => u.Checked).Select(u => u.Text).ToList();
                // Every item is set explicitly, so edit.ivan is unticked as well as the two others
                // being ticked.
                foreach (CheckBoxComboBoxItem u in Users(f)) u.Checked = u.Text == "edit.petr" || u.Text == "edit.eva";
                Ui.Get<TextBox>(f, "nazevTextBox").Text = "Felicia Combi";
                Ui.Get<Button>(f, "pridatButton").PerformClick();
            });
            Assert.Equal(new[] { "Vozidlo bylo upraveno" }, Ui.Messages);
            Assert.Equal(new[] { "edit.ivan" }, ticked);
            Assert.Equal("Felicia Combi", Sql("select car_name from car where car_id = 5301"));
            // Two links in total, both matching 5302 and 5303, means the old link was removed
            // rather than kept alongside the new ones.
            Assert.Equal(2, Convert.ToInt32(Sql("select count(*) from user_car where user_car_car = 5301")));
            Assert.Equal(2, Convert.ToInt32(Sql("select count(*) from user_car where user_car_car = 5301 and user_car_user in (5302, 5303)")));
        }
    }
}
