/*
 * Dialog for offline animation options. The constructor fills the controls from a running
 * Animation, or from Settings.Default when there is none. SetAnimation pushes marker mode, dynamic
 * speed, repeat and map following into an Animation. Speed and colour are not applied there; they
 * are exposed through Speed and CarColor. Confirming with OK saves every option except map
 * following as defaults for later animations.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GMap.NET.WindowsForms;
using Mapy.Controller;
using Mapy.Properties;

namespace Mapy.View
{
    /// <summary>
    /// Nastavení offline animace: rychlost, barva vozidla, bublina, dynamická rychlost, opakování a posun mapy.
    /// </summary>
    public class AnimationSettingDialog : Form
    {
        /// <summary>
        /// Index order must match the combo items added in InitializeComponent (Vždy, Při najetí
        /// myší, Nikdy), because a mode and its combo index are converted through this array in
        /// both directions.
        /// </summary>
        private static readonly MarkerTooltipMode[] modes = { MarkerTooltipMode.Always, MarkerTooltipMode.OnMouseOver, MarkerTooltipMode.Never };

        private Label label1;
        private Label label2;
        private Label label3;
        private NumericUpDown speedNumericUpDown;
        private Button colorButton;
        private ComboBox markerModeComboBox;
        private CheckBox dynamicSpeedCheckBox;
        private CheckBox againCheckBox;
        private CheckBox moveMapCheckBox;
        private Button okButton;
        private Button stornoButton;
        private ColorDialog colorDialog;

        /// <summary>
        /// Rychlost animace.
        /// </summary>
        public decimal Speed
        {
            // Whole number from 1 to 200, the range set on the control.
            get { return this.speedNumericUpDown.Value; }
        }

        /// <summary>
        /// Barva vozidla.
        /// </summary>
        public Color CarColor
        {
            get { return this.colorButton.BackColor; }
        }

        /// <summary>
        /// Konstruktor. Hodnoty bere z běžící animace, a není-li, z nastavení.
        /// </summary>
        /// <param name="animation">Animace, může být null.</param>
        public AnimationSettingDialog(Animation animation)
        {
            this.InitializeComponent();

            if (animation == null)
            {
                // The stored values must fit the control's range of 1 to 200, and the marker mode
                // must be one of the three in modes.
                this.speedNumericUpDown.Value = Settings.Default.AnimationSpeed;
                this.colorButton.BackColor = Settings.Default.DefaultCarColor;
                this.markerModeComboBox.SelectedIndex = Array.IndexOf(modes, Settings.Default.MarkerMode);
                this.dynamicSpeedCheckBox.Checked = Settings.Default.DynamicSpeed;
                this.againCheckBox.Checked = Settings.Default.AnimationAgain;
            }
            else
            {
                this.speedNumericUpDown.Value = (decimal)animation.AnimationSpeed;
                this.colorButton.BackColor = animation.Color;
                this.markerModeComboBox.SelectedIndex = Array.IndexOf(modes, animation.MarkerMode);
                this.dynamicSpeedCheckBox.Checked = animation.DynamicSpeed;
                this.againCheckBox.Checked = animation.AnimationAgain;
                // Only set from a running animation. With no animation the box stays unchecked,
                // and this option is never saved to settings.
                this.moveMapCheckBox.Checked = animation.MoveMapProp;
            }
        }

        /// <summary>
        /// Nastaví animaci režim bubliny, dynamickou rychlost, opakování a posun mapy za vozidlem.
        /// </summary>
        /// <param name="animation">Animace.</param>
        public void SetAnimation(Animation animation)
        {
            // Only these four options are applied here; speed and colour stay in this dialog's
            // properties.
            animation.ChangeMarkerMode(modes[this.markerModeComboBox.SelectedIndex]);
            animation.DynamicSpeed = this.dynamicSpeedCheckBox.Checked;
            animation.AnimationAgain = this.againCheckBox.Checked;
            animation.ChangeMoveSetting(this.moveMapCheckBox.Checked);
        }

        /// <summary>
        /// Po potvrzení uloží hodnoty jako výchozí pro další animace.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // DialogResult comes from the clicked button, so Storno or closing the window leaves
            // the saved defaults unchanged.
            if (this.DialogResult == DialogResult.OK)
            {
                // Truncating to int loses nothing, because the control shows no decimal places.
                Settings.Default.AnimationSpeed = (int)this.Speed;
                Settings.Default.DefaultCarColor = this.CarColor;
                Settings.Default.MarkerMode = modes[this.markerModeComboBox.SelectedIndex];
                Settings.Default.DynamicSpeed = this.dynamicSpeedCheckBox.Checked;
                Settings.Default.AnimationAgain = this.againCheckBox.Checked;
                Settings.Default.Save();
            }
        }

        private void colorButton_Click(object sender, EventArgs e)
        {
            // The chooser opens with the current colour. The button's BackColor is the only place
            // the chosen colour is kept, so cancelling the chooser keeps the previous choice.
            this.colorDialog.Color = this.colorButton.BackColor;
            if (this.colorDialog.ShowDialog() == DialogResult.OK)
            {
                this.colorButton.BackColor = this.colorDialog.Color;
            }
        }

        /// <summary>
        /// Builds the layout. Speed steps by 10 within 1 to 200, and the mode combo is a fixed
        /// drop-down list. OK and Storno carry the DialogResult that closes the modal dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.speedNumericUpDown = new NumericUpDown();
            this.colorButton = new Button();
            this.markerModeComboBox = new ComboBox();
            this.dynamicSpeedCheckBox = new CheckBox();
            this.againCheckBox = new CheckBox();
            this.moveMapCheckBox = new CheckBox();
            this.okButton = new Button();
            this.stornoButton = new Button();
            this.colorDialog = new ColorDialog();
            ((System.ComponentModel.ISupportInitialize)(this.speedNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 14);
            this.label1.Text = "Rychlost animace:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 43);
            this.label2.Text = "Barva vozidla:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 72);
            this.label3.Text = "Informace o vozidle:";
            // 
            // speedNumericUpDown
            // 
            this.speedNumericUpDown.Increment = 10;
            this.speedNumericUpDown.Location = new Point(140, 12);
            this.speedNumericUpDown.Maximum = 200;
            this.speedNumericUpDown.Minimum = 1;
            this.speedNumericUpDown.Name = "speedNumericUpDown";
            this.speedNumericUpDown.Size = new Size(60, 20);
            this.speedNumericUpDown.TabIndex = 0;
            // 
            // colorButton
            // 
            this.colorButton.Location = new Point(140, 38);
            this.colorButton.Name = "colorButton";
            this.colorButton.Size = new Size(60, 23);
            this.colorButton.TabIndex = 1;
            this.colorButton.Click += new EventHandler(this.colorButton_Click);
            // 
            // markerModeComboBox
            // 
            this.markerModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.markerModeComboBox.Items.AddRange(new object[] { "Vždy", "Při najetí myší", "Nikdy" });
            this.markerModeComboBox.Location = new Point(140, 69);
            this.markerModeComboBox.Name = "markerModeComboBox";
            this.markerModeComboBox.Size = new Size(120, 21);
            this.markerModeComboBox.TabIndex = 2;
            // 
            // dynamicSpeedCheckBox
            // 
            this.dynamicSpeedCheckBox.AutoSize = true;
            this.dynamicSpeedCheckBox.Location = new Point(15, 100);
            this.dynamicSpeedCheckBox.Name = "dynamicSpeedCheckBox";
            this.dynamicSpeedCheckBox.TabIndex = 3;
            this.dynamicSpeedCheckBox.Text = "Měnit rychlost podle rychlosti vozidla";
            // 
            // againCheckBox
            // 
            this.againCheckBox.AutoSize = true;
            this.againCheckBox.Location = new Point(15, 123);
            this.againCheckBox.Name = "againCheckBox";
            this.againCheckBox.TabIndex = 4;
            this.againCheckBox.Text = "Opakovat animaci";
            // 
            // moveMapCheckBox
            // 
            this.moveMapCheckBox.AutoSize = true;
            this.moveMapCheckBox.Location = new Point(15, 146);
            this.moveMapCheckBox.Name = "moveMapCheckBox";
            this.moveMapCheckBox.TabIndex = 5;
            this.moveMapCheckBox.Text = "Posouvat mapu za vozidlem";
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(104, 178);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            // 
            // stornoButton
            // 
            this.stornoButton.DialogResult = DialogResult.Cancel;
            this.stornoButton.Location = new Point(185, 178);
            this.stornoButton.Name = "stornoButton";
            this.stornoButton.Size = new Size(75, 23);
            this.stornoButton.TabIndex = 7;
            this.stornoButton.Text = "Storno";
            // 
            // AnimationSettingDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.stornoButton;
            this.ClientSize = new Size(272, 213);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.speedNumericUpDown);
            this.Controls.Add(this.colorButton);
            this.Controls.Add(this.markerModeComboBox);
            this.Controls.Add(this.dynamicSpeedCheckBox);
            this.Controls.Add(this.againCheckBox);
            this.Controls.Add(this.moveMapCheckBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.stornoButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnimationSettingDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Nastavení animace";
            ((System.ComponentModel.ISupportInitialize)(this.speedNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
