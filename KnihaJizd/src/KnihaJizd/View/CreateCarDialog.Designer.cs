namespace KnihaJizd.View {
    partial class CreateCarDialog {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            PresentationControls.CheckBoxProperties checkBoxProperties1 = new PresentationControls.CheckBoxProperties();
            this.pridatButton = new System.Windows.Forms.Button();
            this.stornoButton = new System.Windows.Forms.Button();
            this.infoLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.idTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.nazevTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.userCheckBoxComboBox = new PresentationControls.CheckBoxComboBox();
            this.SuspendLayout();
            // 
            // pridatButton
            // 
            this.pridatButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pridatButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pridatButton.Location = new System.Drawing.Point(12, 106);
            this.pridatButton.Name = "pridatButton";
            this.pridatButton.Size = new System.Drawing.Size(75, 23);
            this.pridatButton.TabIndex = 0;
            this.pridatButton.Text = "Přidat";
            this.pridatButton.UseVisualStyleBackColor = true;
            // 
            // stornoButton
            // 
            this.stornoButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.stornoButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.stornoButton.Location = new System.Drawing.Point(111, 106);
            this.stornoButton.Name = "stornoButton";
            this.stornoButton.Size = new System.Drawing.Size(75, 23);
            this.stornoButton.TabIndex = 1;
            this.stornoButton.Text = "Storno";
            this.stornoButton.UseVisualStyleBackColor = true;
            // 
            // infoLabel
            // 
            this.infoLabel.AutoSize = true;
            this.infoLabel.Location = new System.Drawing.Point(13, 13);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(50, 13);
            this.infoLabel.TabIndex = 2;
            this.infoLabel.Text = "infoLabel";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(22, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Id: ";
            // 
            // idTextBox
            // 
            this.idTextBox.Location = new System.Drawing.Point(41, 37);
            this.idTextBox.Name = "idTextBox";
            this.idTextBox.Size = new System.Drawing.Size(28, 20);
            this.idTextBox.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(75, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Název:";
            // 
            // nazevTextBox
            // 
            this.nazevTextBox.Location = new System.Drawing.Point(122, 38);
            this.nazevTextBox.Name = "nazevTextBox";
            this.nazevTextBox.Size = new System.Drawing.Size(64, 20);
            this.nazevTextBox.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Uživatel:";
            // 
            // userCheckBoxComboBox
            // 
            this.userCheckBoxComboBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            checkBoxProperties1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.userCheckBoxComboBox.CheckBoxProperties = checkBoxProperties1;
            this.userCheckBoxComboBox.DisplayMemberSingleItem = "";
            this.userCheckBoxComboBox.FormattingEnabled = true;
            this.userCheckBoxComboBox.Location = new System.Drawing.Point(65, 70);
            this.userCheckBoxComboBox.Name = "userCheckBoxComboBox";
            this.userCheckBoxComboBox.Size = new System.Drawing.Size(121, 21);
            this.userCheckBoxComboBox.TabIndex = 12;
            // 
            // CreateCarDialog
            // 
            this.AcceptButton = this.pridatButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.stornoButton;
            this.ClientSize = new System.Drawing.Size(202, 141);
            this.Controls.Add(this.userCheckBoxComboBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.nazevTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.idTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.stornoButton);
            this.Controls.Add(this.pridatButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateCarDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Přidat nové vozidlo";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button pridatButton;
        private System.Windows.Forms.Button stornoButton;
        private System.Windows.Forms.Label infoLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox idTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox nazevTextBox;
        private System.Windows.Forms.Label label3;
        private PresentationControls.CheckBoxComboBox userCheckBoxComboBox;
    }
}
