/*
 * Dialog that lets a user replace their password. It has three masked boxes, one for the old
 * password and two for the new one, plus change and cancel buttons. The change button is enabled
 * only while the last box edited or left holds at least five characters. When the form closes with
 * OK, OnFormClosing checks that the two new entries match and differ from the old one.
 * updatePassword then compares a hash of the old entry with the stored value and writes the new
 * hash. A failed check cancels the close and shows the reason in errorLabel.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using KnihaJizd.Model;
using KnihaJizd.Controller;
using SanDoCarWebInterface.Controller;
using System.Data.SqlClient;

namespace KnihaJizd.View
{
    public class ChangePasswordDialog : Form
    {
        private Label label1;
        private Label label2;
        private Label label3;
        private Button stornoButton;
        private Button zmenitButton;
        private TextBox oldTextBox;
        private TextBox newTextBox;
        private TextBox new2TextBox;
        private Label errorLabel;
        private User editedUser;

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
            this.label2 = new Label();
            this.label3 = new Label();
            this.stornoButton = new Button();
            this.zmenitButton = new Button();
            this.oldTextBox = new TextBox();
            this.newTextBox = new TextBox();
            this.new2TextBox = new TextBox();
            this.errorLabel = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(79, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Původní heslo:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new Size(64, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Nové heslo:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 67);
            this.label3.Name = "label3";
            this.label3.Size = new Size(96, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Nové heslo znovu:";
            // 
            // stornoButton
            // 
            this.stornoButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.stornoButton.DialogResult = DialogResult.Cancel;
            this.stornoButton.Location = new Point(139, 116);
            this.stornoButton.Name = "stornoButton";
            this.stornoButton.Size = new Size(75, 23);
            this.stornoButton.TabIndex = 9;
            this.stornoButton.Text = "Storno";
            this.stornoButton.UseVisualStyleBackColor = true;
            // 
            // zmenitButton
            // 
            this.zmenitButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.zmenitButton.DialogResult = DialogResult.OK;
            this.zmenitButton.Location = new Point(12, 116);
            this.zmenitButton.Name = "zmenitButton";
            this.zmenitButton.Size = new Size(75, 23);
            this.zmenitButton.TabIndex = 8;
            this.zmenitButton.Text = "Změnit";
            this.zmenitButton.UseVisualStyleBackColor = true;
            // 
            // oldTextBox
            // 
            this.oldTextBox.Location = new Point(114, 12);
            this.oldTextBox.Name = "oldTextBox";
            this.oldTextBox.PasswordChar = '*';
            this.oldTextBox.Size = new Size(100, 20);
            this.oldTextBox.TabIndex = 10;
            // 
            // newTextBox
            // 
            this.newTextBox.Location = new Point(114, 38);
            this.newTextBox.Name = "newTextBox";
            this.newTextBox.PasswordChar = '*';
            this.newTextBox.Size = new Size(100, 20);
            this.newTextBox.TabIndex = 11;
            this.newTextBox.TextChanged += new EventHandler(this.newTextBox_TextChanged);
            this.newTextBox.Leave += new EventHandler(this.newTextBox_Leave);
            // 
            // new2TextBox
            // 
            this.new2TextBox.Location = new Point(114, 64);
            this.new2TextBox.Name = "new2TextBox";
            this.new2TextBox.PasswordChar = '*';
            this.new2TextBox.Size = new Size(100, 20);
            this.new2TextBox.TabIndex = 12;
            this.new2TextBox.TextChanged += new EventHandler(this.newTextBox_TextChanged);
            this.new2TextBox.Leave += new EventHandler(this.newTextBox_Leave);
            // 
            // errorLabel
            // 
            this.errorLabel.AutoSize = true;
            this.errorLabel.Location = new Point(13, 93);
            this.errorLabel.Name = "errorLabel";
            this.errorLabel.Size = new Size(35, 13);
            this.errorLabel.TabIndex = 13;
            this.errorLabel.Text = "label4";
            // 
            // ChangePasswordDialog
            // 
            this.AcceptButton = this.zmenitButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.stornoButton;
            this.ClientSize = new Size(227, 149);
            this.Controls.Add(this.errorLabel);
            this.Controls.Add(this.new2TextBox);
            this.Controls.Add(this.newTextBox);
            this.Controls.Add(this.oldTextBox);
            this.Controls.Add(this.stornoButton);
            this.Controls.Add(this.zmenitButton);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePasswordDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Změna hesla";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="user">Parametry uzivatele</param>
        public ChangePasswordDialog(User user)
        {
            InitializeComponent();
            editedUser = user;
            errorLabel.ForeColor = Color.Red;
            errorLabel.Visible = false;
            // Starts disabled, so the dialog cannot return OK until a new-password box holds at
            // least five characters.
            this.zmenitButton.Enabled = false;
        }
        /// <summary>
        /// Metoda pro uzavreni formulare
        /// </summary>
        /// <param name="e">parametry uzavirajiciho formulare</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // Only the OK result is validated; any other result closes the dialog without checks.
            if (DialogResult == DialogResult.OK)
            {
                if (newTextBox.Text != new2TextBox.Text)
                {
                    errorLabel.Text = "Hesla se neshodují";
                    errorLabel.Visible = true;
                    // Cancelling the close keeps the dialog open so the user can correct the
                    // entry, and focus returns to the first new-password box.
                    e.Cancel = true;
                    this.ActiveControl = this.newTextBox;
                }
                else if (oldTextBox.Text == newTextBox.Text)
                {
                    errorLabel.Text = "Nové heslo se shoduje s původním";
                    errorLabel.Visible = true;
                    e.Cancel = true;
                    this.ActiveControl = this.newTextBox;
                }
                else
                {
                    // updatePassword sets errorLabel's text itself, so here only its visibility is
                    // switched on.
                    if (!updatePassword())
                    {
                        e.Cancel = true;
                        errorLabel.Visible = true;
                        this.ActiveControl = this.oldTextBox;
                    }
                    else
                    {
                        // Runs only after the update succeeded, and passes the user's email and
                        // the new password text to Mail.SendMail.
                        KnihaJizd.Controller.Mail.SendMail(editedUser.UserEmail, "", newTextBox.Text, false);
                    }

                }
               
            }
        }

        /// <summary>
        /// Metoda aktualizuje heslo uzivatele
        /// </summary>
        private bool updatePassword()
        {
            string pass = "";
            // The old entry is hashed over UTF-8 and compared as a string with the stored
            // user_password value. It matches only if the stored value has exactly the same form.
            string oldPass = Sha1.CalculateSHA1(oldTextBox.Text, System.Text.Encoding.UTF8);
            bool ret = false;
            
            using(KnihaJizd.Controller.Queries q = new KnihaJizd.Controller.Queries())
            {
                try
                {
                    pass = q.GetQueryScalar("select user_password from [user] where user_id = " + editedUser.UserId).ToString();
                }
                catch (Exception e)
                {
                    errorLabel.Text = "Chyba při připojení k databázi";
                    MyMessage.ShowError("Chyba při připojení k databázi.\n" + e.Message);
                    ret = true;
                }
                
                // The new hash is written only when the hashes match. Otherwise ret stays false
                // and the wrong-password message is set for the caller to show.
                if (oldPass == pass)
                {
                    try
                    {
                        q.UpdateDeleteQuery("update [user] set user_password = '" + Sha1.CalculateSHA1(newTextBox.Text, System.Text.Encoding.UTF8) + "' where user_id = " + editedUser.UserId);
                        ret = true;
                    }
                    catch (SqlException e)
                    {
                        errorLabel.Text = "Chyba při připojení k databázi";
                        MyMessage.ShowError("Chyba při připojení k databázi.\n" + e.Message);
                        ret = false;
                    }
                }
                else
                {
                    errorLabel.Text = "Špatně zadané původní heslo";
                    ret = false;
                }
            }
            return ret;
        }

        private void newTextBox_Leave(object sender, EventArgs e)
        {
            // Example: leaving a box that holds "abcd" (4 characters) disables the button and
            // shows the length message, while "abcde" (5) hides the message and enables the
            // button. Only the box being left is checked.
            if (((TextBox)sender).Text.Length < 5)
            {
                errorLabel.Text = "Heslo musí mít alespoň 5 znaků";
                errorLabel.Visible = true;
                zmenitButton.Enabled = false;
            }
            else
            {
                errorLabel.Visible = false;
                zmenitButton.Enabled = true;
            }
        }

        private void newTextBox_TextChanged(object sender, EventArgs e)
        {
            // Uses the same five-character limit as the Leave handler, but leaves the error label
            // unchanged.
            if (((TextBox)sender).Text.Length >= 5) zmenitButton.Enabled = true;
            else zmenitButton.Enabled = false;
        }
    }
}
