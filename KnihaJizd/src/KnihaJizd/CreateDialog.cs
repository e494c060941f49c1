/*
 * A dialog that lets the user pick one of the cars assigned to them and a period, then loads the
 * matching rows of drive_view. The constructor fills the combo box and the parallel cars list in
 * the same order. OnFormClosing keeps an OK from closing the dialog without a car selected. The
 * caller then calls GetDrives, which also stores the chosen car in the static Car_id for later
 * use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using KnihaJizd.Controller;
using KnihaJizd.Model;

namespace KnihaJizd
{
    /// <summary>
    /// Volba vozidla a obdobi pro prehled jizd: vsechny jizdy, jeden den, nebo od - do.
    /// </summary>
    public class CreateDialog : Form
    {
        /// <summary>
        /// Vozidlo posledniho sestaveneho prehledu (nadpis PDF exportu)
        /// </summary>
        public static int Car_id { get; private set; }

        private Label label1;
        private ComboBox carComboBox;
        private RadioButton allRadioButton;
        private RadioButton dayRadioButton;
        private RadioButton fromRadioButton;
        private DateTimePicker dayDateTimePicker;
        private DateTimePicker fromDateTimePicker;
        private DateTimePicker toDateTimePicker;
        private Label label2;
        private Button sestavitButton;
        private Button stornoButton;
        /// <summary>
        /// Holds the car_id of each combo item at the same index.
        /// </summary>
        private List<int> cars = new List<int>();

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.carComboBox = new ComboBox();
            this.allRadioButton = new RadioButton();
            this.dayRadioButton = new RadioButton();
            this.fromRadioButton = new RadioButton();
            this.dayDateTimePicker = new DateTimePicker();
            this.fromDateTimePicker = new DateTimePicker();
            this.toDateTimePicker = new DateTimePicker();
            this.label2 = new Label();
            this.sestavitButton = new Button();
            this.stornoButton = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Vozidlo:";
            // 
            // carComboBox
            // 
            this.carComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.carComboBox.Location = new Point(80, 12);
            this.carComboBox.Name = "carComboBox";
            this.carComboBox.Size = new Size(200, 21);
            this.carComboBox.TabIndex = 0;
            // 
            // allRadioButton
            // 
            this.allRadioButton.AutoSize = true;
            this.allRadioButton.Checked = true;
            this.allRadioButton.Location = new Point(12, 45);
            this.allRadioButton.Name = "allRadioButton";
            this.allRadioButton.TabIndex = 1;
            this.allRadioButton.Text = "Všechny jízdy";
            // 
            // dayRadioButton
            // 
            this.dayRadioButton.AutoSize = true;
            this.dayRadioButton.Location = new Point(12, 72);
            this.dayRadioButton.Name = "dayRadioButton";
            this.dayRadioButton.TabIndex = 2;
            this.dayRadioButton.Text = "Den:";
            // 
            // dayDateTimePicker
            // 
            this.dayDateTimePicker.Format = DateTimePickerFormat.Short;
            this.dayDateTimePicker.Location = new Point(80, 70);
            this.dayDateTimePicker.Name = "dayDateTimePicker";
            this.dayDateTimePicker.Size = new Size(95, 20);
            this.dayDateTimePicker.TabIndex = 3;
            // 
            // fromRadioButton
            // 
            this.fromRadioButton.AutoSize = true;
            this.fromRadioButton.Location = new Point(12, 99);
            this.fromRadioButton.Name = "fromRadioButton";
            this.fromRadioButton.TabIndex = 4;
            this.fromRadioButton.Text = "Od:";
            // 
            // fromDateTimePicker
            // 
            this.fromDateTimePicker.Format = DateTimePickerFormat.Short;
            this.fromDateTimePicker.Location = new Point(80, 97);
            this.fromDateTimePicker.Name = "fromDateTimePicker";
            this.fromDateTimePicker.Size = new Size(95, 20);
            this.fromDateTimePicker.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(180, 100);
            this.label2.Name = "label2";
            this.label2.Text = "do:";
            // 
            // toDateTimePicker
            // 
            this.toDateTimePicker.Format = DateTimePickerFormat.Short;
            this.toDateTimePicker.Location = new Point(205, 97);
            this.toDateTimePicker.Name = "toDateTimePicker";
            this.toDateTimePicker.Size = new Size(95, 20);
            this.toDateTimePicker.TabIndex = 6;
            // 
            // sestavitButton
            // 
            this.sestavitButton.DialogResult = DialogResult.OK;
            this.sestavitButton.Location = new Point(12, 135);
            this.sestavitButton.Name = "sestavitButton";
            this.sestavitButton.Size = new Size(75, 23);
            this.sestavitButton.TabIndex = 7;
            this.sestavitButton.Text = "Sestavit";
            this.sestavitButton.UseVisualStyleBackColor = true;
            // 
            // stornoButton
            // 
            this.stornoButton.DialogResult = DialogResult.Cancel;
            this.stornoButton.Location = new Point(225, 135);
            this.stornoButton.Name = "stornoButton";
            this.stornoButton.Size = new Size(75, 23);
            this.stornoButton.TabIndex = 8;
            this.stornoButton.Text = "Storno";
            this.stornoButton.UseVisualStyleBackColor = true;
            // 
            // CreateDialog
            // 
            this.AcceptButton = this.sestavitButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.stornoButton;
            this.ClientSize = new Size(312, 170);
            this.Controls.Add(this.stornoButton);
            this.Controls.Add(this.sestavitButton);
            this.Controls.Add(this.toDateTimePicker);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.fromDateTimePicker);
            this.Controls.Add(this.fromRadioButton);
            this.Controls.Add(this.dayDateTimePicker);
            this.Controls.Add(this.dayRadioButton);
            this.Controls.Add(this.allRadioButton);
            this.Controls.Add(this.carComboBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Sestavit přehled jízd";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Konstruktor - nabidne vozidla dostupna uzivateli
        /// </summary>
        /// <param name="user">Prihlaseny uzivatel</param>
        public CreateDialog(User user)
        {
            InitializeComponent();
            List<int> userCars = User.GetUserCar(user);
            using (Queries q = new Queries())
            {
                SqlDataReader reader = q.GetQueryReader("select car_id, car_name from car order by car_id");
                while (reader.Read())
                {
                    // Cars not assigned to the user are skipped. The cast needs car_id to be an
                    // int column.
                    if (!userCars.Contains((int)reader[0])) continue;
                    // The item text is "name (id)", e.g. "Dodavka (3)".
                    carComboBox.Items.Add(string.Format("{0} ({1})", reader[1], reader[0]));
                    cars.Add((int)reader[0]);
                }
            }
            // With no car for the user, nothing is selected, and confirming the dialog is blocked
            // in OnFormClosing.
            if (cars.Count > 0) carComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Pri potvrzeni bez vybraneho vozidla okno nezavre
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (DialogResult == DialogResult.OK && carComboBox.SelectedIndex < 0)
            {
                MyMessage.ShowWarning("Vyberte vozidlo.");
                // Cancelling the close keeps the dialog open after OK.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Metoda vrati jizdy vybraneho vozidla za zvolene obdobi (radky drive_view)
        /// </summary>
        public DataTable GetDrives()
        {
            // This needs a selected item: an index of -1 would make the list access throw.
            Car_id = cars[carComboBox.SelectedIndex];
            string sql = "select * from drive_view where drive_car = @carId";
            DateTime? from = null, to = null;
            if (dayRadioButton.Checked)
            {
                // A single day covers the half-open range from midnight to the next midnight, e.g.
                // 5.3. 00:00 ≤ start < 6.3. 00:00.
                from = dayDateTimePicker.Value.Date;
                to = from.Value.AddDays(1);
                sql += " and Začátek >= @dateFrom and Začátek < @dateTo";
            }
            else if (fromRadioButton.Checked)
            {
                from = fromDateTimePicker.Value.Date;
                // The day after the to-date makes that day inclusive. From 1.3. to 31.3., a drive
                // must start at or after 1.3. 00:00 and end before 1.4. 00:00. A to-date earlier
                // than the from-date gives no rows.
                to = toDateTimePicker.Value.Date.AddDays(1);
                sql += " and Začátek >= @dateFrom and Konec < @dateTo";
            }

            DataTable table = new DataTable();
            using (Queries q = new Queries())
            {
                SqlCommand command = new SqlCommand(sql + " order by Začátek", DBConnection.Instance.GetConnection());
                command.Parameters.AddWithValue("@carId", Car_id);
                // The all-drives mode adds no date parameters, matching its SQL without date
                // conditions.
                if (from != null)
                {
                    command.Parameters.AddWithValue("@dateFrom", from.Value);
                    command.Parameters.AddWithValue("@dateTo", to.Value);
                }
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    table.Load(reader);
                }
            }
            return table;
        }
    }
}
