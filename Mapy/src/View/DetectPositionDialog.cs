/*
 * Lets the logged-in user pick one of their own vehicles by number for a position query. It also
 * asks whether to show vehicle details and whether to repeat the query periodically. After OK, the
 * caller reads the choice through CarId, Info and Period.
 */
using System.Drawing;
using System.Windows.Forms;
using KnihaJizd.Model;
using Mapy.Properties;

namespace Mapy.View
{
    /// <summary>
    /// Výběr vozidla uživatele, jehož polohu zjistit, jednou nebo opakovaně.
    /// </summary>
    public class DetectPositionDialog : Form
    {
        private Label label1;
        private ComboBox carComboBox;
        private CheckBox infoCheckBox;
        private CheckBox periodCheckBox;
        private Button okButton;
        private Button stornoButton;

        /// <summary>
        /// Evidenční číslo vybraného vozidla.
        /// </summary>
        public int CarId
        {
            // Items are the ints from User.GetUserCar, so the cast holds when a vehicle is
            // selected.
            get { return (int)this.carComboBox.SelectedItem; }
        }

        /// <summary>
        /// Pokud true, u vozidla se ukazuje rychlost, azimut, satelity a klíček.
        /// </summary>
        public bool Info
        {
            get { return this.infoCheckBox.Checked; }
        }

        /// <summary>
        /// Pokud true, poloha se zjišťuje opakovaně po GpsKonektorPeriod sekundách.
        /// </summary>
        public bool Period
        {
            get { return this.periodCheckBox.Checked; }
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="user">Přihlášený uživatel; nabízí se jeho vozidla.</param>
        public DetectPositionDialog(User user)
        {
            this.InitializeComponent();
            foreach (int car in User.GetUserCar(user))
            {
                this.carComboBox.Items.Add(car);
            }
            // The first vehicle is preselected, so a confirmed dialog has a selection.
            if (this.carComboBox.Items.Count > 0)
            {
                this.carComboBox.SelectedIndex = 0;
            }
            // With no vehicles OK is disabled, leaving only Storno.
            this.okButton.Enabled = this.carComboBox.Items.Count > 0;
            // The period is read once here from settings; with a stored value of 30 the text reads
            // "Zjišťovat polohu každých 30 s".
            this.periodCheckBox.Text = "Zjišťovat polohu každých " + Settings.Default.GpsKonektorPeriod + " s";
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.carComboBox = new ComboBox();
            this.infoCheckBox = new CheckBox();
            this.periodCheckBox = new CheckBox();
            this.okButton = new Button();
            this.stornoButton = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Vozidlo:";
            // 
            // carComboBox
            // 
            this.carComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.carComboBox.Location = new Point(80, 12);
            this.carComboBox.Name = "carComboBox";
            this.carComboBox.Size = new Size(164, 21);
            this.carComboBox.TabIndex = 0;
            // 
            // infoCheckBox
            // 
            this.infoCheckBox.AutoSize = true;
            this.infoCheckBox.Location = new Point(15, 44);
            this.infoCheckBox.Name = "infoCheckBox";
            this.infoCheckBox.TabIndex = 1;
            this.infoCheckBox.Text = "Zobrazit informace o vozidle";
            // 
            // periodCheckBox
            // 
            this.periodCheckBox.AutoSize = true;
            this.periodCheckBox.Location = new Point(15, 67);
            this.periodCheckBox.Name = "periodCheckBox";
            this.periodCheckBox.TabIndex = 2;
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(88, 98);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "Zjistit";
            // 
            // stornoButton
            // 
            this.stornoButton.DialogResult = DialogResult.Cancel;
            this.stornoButton.Location = new Point(169, 98);
            this.stornoButton.Name = "stornoButton";
            this.stornoButton.Size = new Size(75, 23);
            this.stornoButton.TabIndex = 4;
            this.stornoButton.Text = "Storno";
            // 
            // DetectPositionDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.stornoButton;
            this.ClientSize = new Size(260, 133);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.carComboBox);
            this.Controls.Add(this.infoCheckBox);
            this.Controls.Add(this.periodCheckBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.stornoButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DetectPositionDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Zjistit polohu vozidla";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
