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
            InitializeVisibleComponent();
        }

        /// <summary>
        /// Po zobrazeni okna overi pripojeni k databazi
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (!DBConnection.Test(Settings.Default.ConString))
                MyMessage.ShowError("Nepodařilo se připojit k databázi.\nZkontrolujte, že běží SQL Server.");
        }

        private void InitializeComponent()
        {
            this.menuStrip = new MenuStrip();
            this.knihaMenu = new ToolStripMenuItem("Kniha jízd");
            this.prihlasitMenuItem = new ToolStripMenuItem("Přihlásit...", null, prihlasitMenuItem_Click);
            this.odhlasitMenuItem = new ToolStripMenuItem("Odhlásit", null, odhlasitMenuItem_Click);
            this.zmenitHesloMenuItem = new ToolStripMenuItem("Změnit heslo...", null, zmenitHesloMenuItem_Click);
            this.konecMenuItem = new ToolStripMenuItem("Konec", null, (s, e) => Close());
            this.jizdyMenu = new ToolStripMenuItem("Jízdy");
            this.sestavitMenuItem = new ToolStripMenuItem("Sestavit přehled...", null, sestavitMenuItem_Click);
            this.importMenuItem = new ToolStripMenuItem("Importovat jízdy...", null, importMenuItem_Click);
            this.mapaMenuItem = new ToolStripMenuItem("Zobrazit na mapě", null, mapaMenuItem_Click);
            this.exportMenu = new ToolStripMenuItem("Export");
            this.textMenuItem = new ToolStripMenuItem("Do CSV/TXT...", null, (s, e) => Export.ExportToText(dataGridView));
            this.pdfMenuItem = new ToolStripMenuItem("Do PDF...", null, (s, e) => Export.ExportToPDF(dataGridView));
            this.vozidlaMenu = new ToolStripMenuItem("Vozidla");
            this.upravitVozidloMenuItem = new ToolStripMenuItem("Upravit vozidlo");
            this.databazeMenu = new ToolStripMenuItem("Databáze");
            this.zalohovatMenuItem = new ToolStripMenuItem("Zálohovat databázi...", null, zalohovatMenuItem_Click);
            this.obnovitMenuItem = new ToolStripMenuItem("Obnovit databázi...", null, obnovitMenuItem_Click);
            this.dataGridView = new DataGridView();
            this.statusStrip = new StatusStrip();
            this.userStatusLabel = new ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.knihaMenu.DropDownItems.AddRange(new ToolStripItem[] { this.prihlasitMenuItem, this.odhlasitMenuItem, this.zmenitHesloMenuItem, new ToolStripSeparator(), this.konecMenuItem });
            this.jizdyMenu.DropDownItems.AddRange(new ToolStripItem[] { this.sestavitMenuItem, this.importMenuItem, this.mapaMenuItem });
            this.exportMenu.DropDownItems.AddRange(new ToolStripItem[] { this.textMenuItem, this.pdfMenuItem });
            this.vozidlaMenu.DropDownItems.Add(this.upravitVozidloMenuItem);
            this.upravitVozidloMenuItem.DropDownItems.Add(new ToolStripMenuItem("(žádné)"));
            this.upravitVozidloMenuItem.DropDownOpening += upravitVozidloMenuItem_DropDownOpening;
            this.databazeMenu.DropDownItems.AddRange(new ToolStripItem[] { this.zalohovatMenuItem, this.obnovitMenuItem });
            this.menuStrip.Items.AddRange(new ToolStripItem[] { this.knihaMenu, this.jizdyMenu, this.exportMenu, this.vozidlaMenu, this.databazeMenu });
            this.menuStrip.Name = "menuStrip";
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
            bool logged = user.UserId != -1;
            prihlasitMenuItem.Visible = !logged;
            odhlasitMenuItem.Visible = logged;
            zmenitHesloMenuItem.Enabled = logged;
            jizdyMenu.Enabled = logged;
            exportMenu.Enabled = logged;
            vozidlaMenu.Enabled = logged && user.UserRole == "admin";
            databazeMenu.Enabled = logged && user.UserRole == "admin";
            userStatusLabel.Text = logged ? "Uživatel: " + user.UserName : "Uživatel: Nepřihlášen";
            if (!logged) dataGridView.DataSource = null;
        }

        private void prihlasitMenuItem_Click(object sender, EventArgs e)
        {
            using (LoginDialog dialog = new LoginDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    user = new User(dialog.LoggedUser);
            }
            InitializeVisibleComponent();
        }

        private void odhlasitMenuItem_Click(object sender, EventArgs e)
        {
            user = new User();
            InitializeVisibleComponent();
        }

        private void zmenitHesloMenuItem_Click(object sender, EventArgs e)
        {
            using (ChangePasswordDialog dialog = new ChangePasswordDialog(user))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    MyMessage.ShowInfo("Heslo bylo změněno.");
            }
        }

        private void sestavitMenuItem_Click(object sender, EventArgs e)
        {
            using (CreateDialog dialog = new CreateDialog(user))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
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
            if (dataGridView.RowCount < 1)
            {
                MyMessage.ShowError("Nebyly nalezeny žádné jízdy pro zobrazení.");
                return;
            }
            StringBuilder message = new StringBuilder();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (message.Length > 0) message.Append('|');
                message.Append(row.Cells[dataGridView.Columns.Count - 1].Value).Append(';').Append(((DateTime)row.Cells[0].Value).ToString("s"));
            }
            try
            {
                using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", "Drive", PipeDirection.Out))
                {
                    pipe.Connect(2000);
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
        /// Nabidne vozidla uzivatele k uprave
        /// </summary>
        private void upravitVozidloMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            upravitVozidloMenuItem.DropDownItems.Clear();
            try
            {
                using (Queries q = new Queries())
                {
                    SqlDataReader reader = q.GetQueryReader("select car_id, car_name from car order by car_id");
                    while (reader.Read())
                    {
                        int carId = (int)reader[0];
                        string carName = reader[1].ToString();
                        upravitVozidloMenuItem.DropDownItems.Add(string.Format("{0} ({1})", carName, carId), null, (s, a) => editCar(carId, carName));
                    }
                }
            }
            catch (SqlException ex)
            {
                MyMessage.ShowError("Nelze se připojit k databázi.\n" + ex.Message);
            }
        }

        private void editCar(int carId, string carName)
        {
            using (CreateCarDialog dialog = new CreateCarDialog(carId, carName))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    CarManagement.UpdateCar(carId, dialog.CarName, dialog.Users);
            }
        }

        private void zalohovatMenuItem_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.FileName = Settings.Default.DBName + ".bak";
                dialog.Filter = "Zálohy databáze (*.bak)|*.bak";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    new BackupDatabase().Backup(dialog.FileName);
            }
        }

        private void obnovitMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Zálohy databáze (*.bak)|*.bak";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    new BackupDatabase().Restore(dialog.FileName);
            }
        }
    }
}
