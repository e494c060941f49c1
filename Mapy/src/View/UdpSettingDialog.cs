/*
 * Edits the link to the GPS connector: the Mapy port, the connector's IP address and port, and the
 * polling period in seconds. Values load from Settings.Default. On closing with OK, the IP text is
 * checked. If it is not valid, an error is shown and the close is cancelled so the user can
 * correct it. Otherwise all four values are saved. A new Mapy port takes effect only after
 * restart.
 */
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using KnihaJizd;
using Mapy.Properties;

namespace Mapy.View
{
    /// <summary>
    /// Nastavení spojení s GPS konektorem: adresa, porty a perioda zjišťování polohy. Po potvrzení se uloží.
    /// </summary>
    public class UdpSettingDialog : Form
    {
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private NumericUpDown mapyPortNumericUpDown;
        private TextBox gpsKonektorIPTextBox;
        private NumericUpDown gpsKonektorPortNumericUpDown;
        private NumericUpDown periodNumericUpDown;
        private Button okButton;
        private Button stornoButton;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public UdpSettingDialog()
        {
            this.InitializeComponent();
            // Ports must lie within 1 to 65535 and the period within 1 to 3600, the controls'
            // ranges.
            this.mapyPortNumericUpDown.Value = Settings.Default.MapyPort;
            this.gpsKonektorIPTextBox.Text = Settings.Default.GpsKonektorIP;
            this.gpsKonektorPortNumericUpDown.Value = Settings.Default.GpsKonektorPort;
            this.periodNumericUpDown.Value = Settings.Default.GpsKonektorPeriod;
        }

        /// <summary>
        /// Po potvrzení ověří adresu a uloží nastavení; neplatná adresa okno nezavře.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (this.DialogResult != DialogResult.OK) return;

            IPAddress ip;
            // Accepts any text IPAddress can parse, IPv4 or IPv6; the parsed value is only used
            // for this check.
            if (!IPAddress.TryParse(this.gpsKonektorIPTextBox.Text, out ip))
            {
                MyMessage.ShowError("Neplatná IP adresa.");
                // Cancelling the close keeps the dialog open with the user's entries intact.
                e.Cancel = true;
                return;
            }
            Settings.Default.MapyPort = (int)this.mapyPortNumericUpDown.Value;
            // The text is stored exactly as typed, not in the parsed form.
            Settings.Default.GpsKonektorIP = this.gpsKonektorIPTextBox.Text;
            Settings.Default.GpsKonektorPort = (int)this.gpsKonektorPortNumericUpDown.Value;
            Settings.Default.GpsKonektorPeriod = (int)this.periodNumericUpDown.Value;
            Settings.Default.Save();
        }

        private void InitializeComponent()
        {
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.mapyPortNumericUpDown = new NumericUpDown();
            this.gpsKonektorIPTextBox = new TextBox();
            this.gpsKonektorPortNumericUpDown = new NumericUpDown();
            this.periodNumericUpDown = new NumericUpDown();
            this.okButton = new Button();
            this.stornoButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.mapyPortNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gpsKonektorPortNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.periodNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 15);
            this.label2.Text = "Port Map:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 41);
            this.label3.Text = "IP adresa GPS konektoru:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(12, 67);
            this.label4.Text = "Port GPS konektoru:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(12, 93);
            this.label5.Text = "Perioda zjišťování polohy (s):";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(12, 119);
            this.label6.Text = "Změna portu Map se projeví po novém spuštění Map.";
            // 
            // mapyPortNumericUpDown
            // 
            this.mapyPortNumericUpDown.Location = new Point(190, 12);
            this.mapyPortNumericUpDown.Maximum = 65535;
            this.mapyPortNumericUpDown.Minimum = 1;
            this.mapyPortNumericUpDown.Name = "mapyPortNumericUpDown";
            this.mapyPortNumericUpDown.Size = new Size(70, 20);
            this.mapyPortNumericUpDown.TabIndex = 1;
            // 
            // gpsKonektorIPTextBox
            // 
            this.gpsKonektorIPTextBox.Location = new Point(190, 38);
            this.gpsKonektorIPTextBox.Name = "gpsKonektorIPTextBox";
            this.gpsKonektorIPTextBox.Size = new Size(110, 20);
            this.gpsKonektorIPTextBox.TabIndex = 2;
            // 
            // gpsKonektorPortNumericUpDown
            // 
            this.gpsKonektorPortNumericUpDown.Location = new Point(190, 64);
            this.gpsKonektorPortNumericUpDown.Maximum = 65535;
            this.gpsKonektorPortNumericUpDown.Minimum = 1;
            this.gpsKonektorPortNumericUpDown.Name = "gpsKonektorPortNumericUpDown";
            this.gpsKonektorPortNumericUpDown.Size = new Size(70, 20);
            this.gpsKonektorPortNumericUpDown.TabIndex = 3;
            // 
            // periodNumericUpDown
            // 
            this.periodNumericUpDown.Location = new Point(190, 90);
            this.periodNumericUpDown.Maximum = 3600;
            this.periodNumericUpDown.Minimum = 1;
            this.periodNumericUpDown.Name = "periodNumericUpDown";
            this.periodNumericUpDown.Size = new Size(70, 20);
            this.periodNumericUpDown.TabIndex = 4;
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(164, 146);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            // 
            // stornoButton
            // 
            this.stornoButton.DialogResult = DialogResult.Cancel;
            this.stornoButton.Location = new Point(245, 146);
            this.stornoButton.Name = "stornoButton";
            this.stornoButton.Size = new Size(75, 23);
            this.stornoButton.TabIndex = 6;
            this.stornoButton.Text = "Storno";
            // 
            // UdpSettingDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.stornoButton;
            this.ClientSize = new Size(332, 181);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.mapyPortNumericUpDown);
            this.Controls.Add(this.gpsKonektorIPTextBox);
            this.Controls.Add(this.gpsKonektorPortNumericUpDown);
            this.Controls.Add(this.periodNumericUpDown);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.stornoButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UdpSettingDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Nastavení GPS konektoru";
            ((System.ComponentModel.ISupportInitialize)(this.mapyPortNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gpsKonektorPortNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.periodNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
