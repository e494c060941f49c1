/*
 * Edits the route line's width and colour. The constructor loads both from Settings.Default, and
 * the colour button both displays and picks the colour. When the dialog closes with OK, both
 * values are written back and saved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mapy.Properties;

namespace Mapy.View
{
    /// <summary>
    /// Nastavení vzhledu trasy: šířka a barva čáry. Po potvrzení se uloží.
    /// </summary>
    public class SettingDialog : Form
    {
        private Label label1;
        private Label label2;
        private NumericUpDown widthNumericUpDown;
        private Button colorButton;
        private Button okButton;
        private Button stornoButton;
        private ColorDialog colorDialog;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public SettingDialog()
        {
            this.InitializeComponent();
            // The stored width must lie within the control's range of 1 to 20.
            this.widthNumericUpDown.Value = Settings.Default.RouteWidth;
            this.colorButton.BackColor = Settings.Default.RouteColor;
        }

        /// <summary>
        /// Po potvrzení uloží šířku a barvu trasy.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Any other result, such as Storno or closing the window, keeps the old settings.
            if (this.DialogResult == DialogResult.OK)
            {
                // No decimal places are shown, so the cast keeps the whole value.
                Settings.Default.RouteWidth = (int)this.widthNumericUpDown.Value;
                Settings.Default.RouteColor = this.colorButton.BackColor;
                Settings.Default.Save();
            }
        }

        private void colorButton_Click(object sender, EventArgs e)
        {
            // Preloads the chooser with the current colour; cancelling keeps the button's colour,
            // which is the value saved on OK.
            this.colorDialog.Color = this.colorButton.BackColor;
            if (this.colorDialog.ShowDialog() == DialogResult.OK)
            {
                this.colorButton.BackColor = this.colorDialog.Color;
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.widthNumericUpDown = new NumericUpDown();
            this.colorButton = new Button();
            this.okButton = new Button();
            this.stornoButton = new Button();
            this.colorDialog = new ColorDialog();
            ((System.ComponentModel.ISupportInitialize)(this.widthNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 14);
            this.label1.Text = "Šířka trasy:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 43);
            this.label2.Text = "Barva trasy:";
            // 
            // widthNumericUpDown
            // 
            this.widthNumericUpDown.Location = new Point(100, 12);
            this.widthNumericUpDown.Maximum = 20;
            this.widthNumericUpDown.Minimum = 1;
            this.widthNumericUpDown.Name = "widthNumericUpDown";
            this.widthNumericUpDown.Size = new Size(60, 20);
            this.widthNumericUpDown.TabIndex = 0;
            // 
            // colorButton
            // 
            this.colorButton.Location = new Point(100, 38);
            this.colorButton.Name = "colorButton";
            this.colorButton.Size = new Size(60, 23);
            this.colorButton.TabIndex = 1;
            this.colorButton.Click += new EventHandler(this.colorButton_Click);
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(12, 74);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            // 
            // stornoButton
            // 
            this.stornoButton.DialogResult = DialogResult.Cancel;
            this.stornoButton.Location = new Point(100, 74);
            this.stornoButton.Name = "stornoButton";
            this.stornoButton.Size = new Size(75, 23);
            this.stornoButton.TabIndex = 3;
            this.stornoButton.Text = "Storno";
            // 
            // SettingDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.stornoButton;
            this.ClientSize = new Size(190, 109);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.widthNumericUpDown);
            this.Controls.Add(this.colorButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.stornoButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Nastavení trasy";
            ((System.ComponentModel.ISupportInitialize)(this.widthNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
