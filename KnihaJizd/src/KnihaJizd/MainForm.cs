/*
 * Shows a car's trips in a read-only grid and sends each menu action to a dialog or helper class.
 * The user field holds who is logged in, and InitializeVisibleComponent must run after every
 * change to it so the menus follow login state and role. CreateDialog.GetDrives fills the grid.
 * The export and map actions read the grid back, with the map action taking the last column as the
 * car and column 0 as the trip start. The car submenu is rebuilt from the database through Queries
 * each time it opens.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO.Pipes;
using System.Text;
using System.Windows.Forms;
using KnihaJizd.Controller;
using KnihaJizd.Model;
using KnihaJizd.Properties;
using KnihaJizd.View;

namespace KnihaJizd
{
    /// <summary>
    /// Hlavni okno Knihy jizd: prehled jizd vozidla v mrizce a menu se vsemi cinnostmi.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Starts as new User(), the same value logout assigns, so the window opens in the
        /// logged-out state.
        /// </summary>
        private User user = new User();
        private MenuStrip menuStrip;
        private ToolStripMenuItem knihaMenu;
        private ToolStripMenuItem prihlasitMenuItem;
        private ToolStripMenuItem odhlasitMenuItem;
        private ToolStripMenuItem zmenitHesloMenuItem;
        private ToolStripMenuItem konecMenuItem;
        private ToolStripMenuItem jizdyMenu;
        private ToolStripMenuItem sestavitMenuItem;
        private ToolStripMenuItem importMenuItem;
        private ToolStripMenuItem mapaMenuItem;
        private ToolStripMenuItem exportMenu;
        private ToolStripMenuItem textMenuItem;
        private ToolStripMenuItem pdfMenuItem;
        private ToolStripMenuItem vozidlaMenu;
        private ToolStripMenuItem upravitVozidloMenuItem;
        private ToolStripMenuItem databazeMenu;
        private ToolStripMenuItem zalohovatMenuItem;
        private ToolStripMenuItem obnovitMenuItem;
        private DataGridView dataGridView;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel userStatusLabel;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it sets properties on the menu items and
            // the grid created there.
            InitializeVisibleComponent();
        }

        /// <summary>
        /// Po zobrazeni okna overi pripojeni k databazi
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Only warns; the menus stay as the login state set them, and later database actions
            // report their own errors.
            if (!DBConnection.Test(Settings.Default.ConString))
                MyMessage.ShowError("Nepodařilo se připojit k databázi.\nZkontrolujte, že běží SQL Server.");
        }

        /// <summary>
        /// The car submenu gets a placeholder item here so it has a drop-down at all. That lets
        /// DropDownOpening fire, and its handler replaces the placeholder with real items.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip = new MenuStrip();
            this.knihaMenu = new ToolStripMenuItem();
            this.prihlasitMenuItem = new ToolStripMenuItem();
            this.odhlasitMenuItem = new ToolStripMenuItem();
            this.zmenitHesloMenuItem = new ToolStripMenuItem();
            this.konecMenuItem = new ToolStripMenuItem();
            this.jizdyMenu = new ToolStripMenuItem();
            this.sestavitMenuItem = new ToolStripMenuItem();
            this.importMenuItem = new ToolStripMenuItem();
            this.mapaMenuItem = new ToolStripMenuItem();
            this.exportMenu = new ToolStripMenuItem();
            this.textMenuItem = new ToolStripMenuItem();
            this.pdfMenuItem = new ToolStripMenuItem();
            this.vozidlaMenu = new ToolStripMenuItem();
            this.upravitVozidloMenuItem = new ToolStripMenuItem();
            this.databazeMenu = new ToolStripMenuItem();
            this.zalohovatMenuItem = new ToolStripMenuItem();
            this.obnovitMenuItem = new ToolStripMenuItem();
            this.dataGridView = new DataGridView();
            this.statusStrip = new StatusStrip();
            this.userStatusLabel = new ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new ToolStripItem[] {
            this.knihaMenu,
            this.jizdyMenu,
            this.exportMenu,
            this.vozidlaMenu,
            this.databazeMenu});
            this.menuStrip.Name = "menuStrip";
            // 
            // knihaMenu
            // 
            this.knihaMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.prihlasitMenuItem,
            this.odhlasitMenuItem,
            this.zmenitHesloMenuItem,
            new ToolStripSeparator(),
            this.konecMenuItem});
            this.knihaMenu.Text = "Kniha jízd";
            // 
            // prihlasitMenuItem
            // 
            this.prihlasitMenuItem.Text = "Přihlásit...";
            this.prihlasitMenuItem.Click += new System.EventHandler(this.prihlasitMenuItem_Click);
            // 
            // odhlasitMenuItem
            // 
            this.odhlasitMenuItem.Text = "Odhlásit";
            this.odhlasitMenuItem.Click += new System.EventHandler(this.odhlasitMenuItem_Click);
            // 
            // zmenitHesloMenuItem
            // 
            this.zmenitHesloMenuItem.Text = "Změnit heslo...";
            this.zmenitHesloMenuItem.Click += new System.EventHandler(this.zmenitHesloMenuItem_Click);
            // 
            // konecMenuItem
            // 
            this.konecMenuItem.Text = "Konec";
            this.konecMenuItem.Click += new System.EventHandler(this.konecMenuItem_Click);
            // 
            // jizdyMenu
            // 
            this.jizdyMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.sestavitMenuItem,
            this.importMenuItem,
            this.mapaMenuItem});
            this.jizdyMenu.Text = "Jízdy";
            // 
            // sestavitMenuItem
            // 
            this.sestavitMenuItem.Text = "Sestavit přehled...";
            this.sestavitMenuItem.Click += new System.EventHandler(this.sestavitMenuItem_Click);
            // 
            // importMenuItem
            // 
            this.importMenuItem.Text = "Importovat jízdy...";
            this.importMenuItem.Click += new System.EventHandler(this.importMenuItem_Click);
            // 
            // mapaMenuItem
            // 
            this.mapaMenuItem.Text = "Zobrazit na mapě";
            this.mapaMenuItem.Click += new System.EventHandler(this.mapaMenuItem_Click);
            // 
            // exportMenu
            // 
            this.exportMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.textMenuItem,
            this.pdfMenuItem});
            this.exportMenu.Text = "Export";
            // 
            // textMenuItem
            // 
            this.textMenuItem.Text = "Do CSV/TXT...";
            this.textMenuItem.Click += new System.EventHandler(this.textMenuItem_Click);
            // 
            // pdfMenuItem
            // 
            this.pdfMenuItem.Text = "Do PDF...";
            this.pdfMenuItem.Click += new System.EventHandler(this.pdfMenuItem_Click);
            // 
            // vozidlaMenu
            // 
            this.vozidlaMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.upravitVozidloMenuItem});
            this.vozidlaMenu.Text = "Vozidla";
            // 
            // upravitVozidloMenuItem
            // 
            this.upravitVozidloMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            new ToolStripMenuItem("(žádné)")});
            this.upravitVozidloMenuItem.Text = "Upravit vozidlo";
            this.upravitVozidloMenuItem.DropDownOpening += new System.EventHandler(this.upravitVozidloMenuItem_DropDownOpening);
            // 
            // databazeMenu
            // 
            this.databazeMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.zalohovatMenuItem,
            this.obnovitMenuItem});
            this.databazeMenu.Text = "Databáze";
            // 
            // zalohovatMenuItem
            // 
            this.zalohovatMenuItem.Text = "Zálohovat databázi...";
            this.zalohovatMenuItem.Click += new System.EventHandler(this.zalohovatMenuItem_Click);
            // 
            // obnovitMenuItem
            // 
            this.obnovitMenuItem.Text = "Obnovit databázi...";
            this.obnovitMenuItem.Click += new System.EventHandler(this.obnovitMenuItem_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridView.Dock = DockStyle.Fill;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.Add(this.userStatusLabel);
            this.statusStrip.Name = "statusStrip";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(900, 500);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Kniha jízd";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Povoli polozky menu podle prihlaseneho uzivatele (UserId -1 = neprihlasen)
        /// </summary>
        private void InitializeVisibleComponent()
        {
            // UserId -1 marks "not logged in"; every other setting below derives from this flag
            // and the role.
            bool logged = user.UserId != -1;
            prihlasitMenuItem.Visible = !logged;
            odhlasitMenuItem.Visible = logged;
            zmenitHesloMenuItem.Enabled = logged;
            jizdyMenu.Enabled = logged;
            exportMenu.Enabled = logged;
            // The vehicle and database menus need the role string to equal "admin" exactly; the
            // comparison is case-sensitive.
            vozidlaMenu.Enabled = logged && user.UserRole == "admin";
            databazeMenu.Enabled = logged && user.UserRole == "admin";
            userStatusLabel.Text = logged ? "Uživatel: " + user.UserName : "Uživatel: Nepřihlášen";
            // Clearing the grid on logout leaves RowCount at zero, so export and map refuse to run
            // on the previous user's trips.
            if (!logged) dataGridView.DataSource = null;
        }

        /// <summary>
        /// Zavola dialog pro prihlaseni uzivatele.
        /// </summary>
        private void prihlasitMenuItem_Click(object sender, EventArgs e)
        {
            using (LoginDialog dialog = new LoginDialog())
            {
                // On cancel the current user is kept. The refresh below runs either way.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    user = new User(dialog.LoggedUser);
            }
            InitializeVisibleComponent();
        }

        /// <summary>
        /// Odhlasi uzivatele.
        /// </summary>
        private void odhlasitMenuItem_Click(object sender, EventArgs e)
        {
            user = new User();
            InitializeVisibleComponent();
        }

        /// <summary>
        /// Zavre okno a tim ukonci aplikaci.
        /// </summary>
        private void konecMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Zavola dialog pro zmenu hesla prihlaseneho uzivatele.
        /// </summary>
        private void zmenitHesloMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog receives the current user, so it always changes the password of whoever
            // is logged in.
            using (ChangePasswordDialog dialog = new ChangePasswordDialog(user))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    MyMessage.ShowInfo("Heslo bylo změněno.");
            }
        }

        /// <summary>
        /// Zavola dialog pro sestaveni prehledu jizd a zobrazi jizdy v mrizce.
        /// </summary>
        private void sestavitMenuItem_Click(object sender, EventArgs e)
        {
            using (CreateDialog dialog = new CreateDialog(user))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // If GetDrives throws SqlException, the assignment is skipped and the grid
                        // keeps its previous rows.
                        dataGridView.DataSource = dialog.GetDrives();
                        dataGridView.AutoResizeColumns();
                    }
                    catch (SqlException ex)
                    {
                        MyMessage.ShowError("Nelze se připojit k databázi.\n" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Zavola dialog pro import jizd.
        /// </summary>
        private void importMenuItem_Click(object sender, EventArgs e)
        {
            using (ImportDialog dialog = new ImportDialog())
                dialog.ShowDialog(this);
        }

        /// <summary>
        /// Posle jizdy z mrizky aplikaci Mapy rourou "Drive": za kazdou jizdu "vozidlo;zacatek", oddelene '|'
        /// </summary>
        private void mapaMenuItem_Click(object sender, EventArgs e)
        {
            // Both AllowUserToAddRows is false and the grid is read-only, so every counted row is
            // a real trip.
            if (dataGridView.RowCount < 1)
            {
                MyMessage.ShowError("Nebyly nalezeny žádné jízdy pro zobrazení.");
                return;
            }
            StringBuilder message = new StringBuilder();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                // A separator goes before every item except the first, so two trips give
                // "5;yyyy-MM-ddTHH:mm:ss|7;yyyy-MM-ddTHH:mm:ss".
                if (message.Length > 0) message.Append('|');
                // Format "s" is the sortable, culture-independent pattern, so the receiver can
                // parse it whatever the locale. Column 0 must hold a DateTime, because the cast
                // runs outside the try.
                message.Append(row.Cells[dataGridView.Columns.Count - 1].Value).Append(';').Append(((DateTime)row.Cells[0].Value).ToString("s"));
            }
            try
            {
                // "." is the local machine; the pipe is write-only toward a server named "Drive".
                using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", "Drive", PipeDirection.Out))
                {
                    // Waits up to 2000 ms. A timeout throws and, like any other pipe error, is
                    // reported as Maps not running.
                    pipe.Connect(2000);
                    // The bytes carry no length prefix; disposing the pipe ends the stream, which
                    // marks the end of the message for the reader.
                    byte[] bytes = Encoding.UTF8.GetBytes(message.ToString());
                    pipe.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception)
            {
                MyMessage.ShowError("Aplikace Mapy není spuštěna.");
            }
        }

        /// <summary>
        /// Exportuje jizdy z mrizky do CSV/TXT souboru.
        /// </summary>
        private void textMenuItem_Click(object sender, EventArgs e)
        {
            // Export checks for an empty grid and reports its own errors, so no checks are needed
            // here.
            Export.ExportToText(dataGridView);
        }

        /// <summary>
        /// Exportuje jizdy z mrizky do PDF souboru.
        /// </summary>
        private void pdfMenuItem_Click(object sender, EventArgs e)
        {
            Export.ExportToPDF(dataGridView);
        }

        /// <summary>
        /// Nabidne vozidla uzivatele k uprave
        /// </summary>
        private void upravitVozidloMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Rebuilt on every opening, so cars added or renamed since the last opening appear.
            // Clear also drops the placeholder.
            upravitVozidloMenuItem.DropDownItems.Clear();
            try
            {
                // Queries closes the shared connection on dispose only if it opened it itself.
                using (Queries q = new Queries())
                {
                    SqlDataReader reader = q.GetQueryReader("select car_id, car_name from car order by car_id");
                    while (reader.Read())
                    {
                        // The cast requires car_id to come back as a SQL int; any other type
                        // throws InvalidCastException, which the SqlException handler does not
                        // catch.
                        int carId = (int)reader[0];
                        string carName = reader[1].ToString();
                        ToolStripItem vozidloMenuItem = upravitVozidloMenuItem.DropDownItems.Add(string.Format("{0} ({1})", carName, carId));
                        // The id and name travel in Tag, so the click handler needs no further
                        // query.
                        vozidloMenuItem.Tag = Tuple.Create(carId, carName);
                        vozidloMenuItem.Click += new System.EventHandler(this.vozidloMenuItem_Click);
                    }
                }
            }
            catch (SqlException ex)
            {
                MyMessage.ShowError("Nelze se připojit k databázi.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Zavola dialog pro upravu vozidla, jehoz id a nazev nese polozka menu v Tag.
        /// </summary>
        private void vozidloMenuItem_Click(object sender, EventArgs e)
        {
            // sender is the clicked car item, and its Tag is the tuple set when the submenu was
            // built.
            Tuple<int, string> car = (Tuple<int, string>)((ToolStripItem)sender).Tag;
            using (CreateCarDialog dialog = new CreateCarDialog(car.Item1, car.Item2))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    CarManagement.UpdateCar(car.Item1, dialog.CarName, dialog.Users);
            }
        }

        /// <summary>
        /// Zavola dialog pro ulozeni zalohy databaze a databazi zalohuje.
        /// </summary>
        private void zalohovatMenuItem_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // The suggested file name is built from the DBName setting, so it matches the
                // configured database.
                dialog.FileName = Settings.Default.DBName + ".bak";
                dialog.Filter = "Zálohy databáze (*.bak)|*.bak";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    new BackupDatabase().Backup(dialog.FileName);
            }
        }

        /// <summary>
        /// Zavola dialog pro vyber zalohy a obnovi z ni databazi.
        /// </summary>
        private void obnovitMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Zálohy databáze (*.bak)|*.bak";
                // Restore runs only after a file is chosen; cancelling the dialog leaves the
                // database untouched.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    new BackupDatabase().Restore(dialog.FileName);
            }
        }
    }
}
