/*
 * A fixed-size modal login form built in code: the Přihlásit button is the AcceptButton and
 * carries DialogResult.OK, so pressing it or Enter starts closing, and OnFormClosing then looks
 * the user up by login and SHA1 password hash. A failed lookup cancels the close, so the dialog
 * only ends with OK once LoggedUser has been loaded; Storno or Escape closes with Cancel and
 * leaves LoggedUser unset.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using KnihaJizd.Model;
using KnihaJizd.Controller;
using SanDoCarWebInterface.Controller;

namespace KnihaJizd.View
{
    /// <summary>
    /// Prihlaseni uzivatele (Kniha jizd i Mapy). Heslo se porovnava jako SHA1, stejne jako na webu.
    /// </summary>
    public class LoginDialog : Form
    {
        private Label label1;
        private Label label2;
        private TextBox loginTextBox;
        private TextBox passwordTextBox;
        private Button prihlasitButton;
        private Button stornoButton;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Prihlaseny uzivatel, po uspesnem prihlaseni
        /// </summary>
        public User LoggedUser { get; private set; }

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
            this.loginTextBox = new TextBox();
            this.passwordTextBox = new TextBox();
            this.prihlasitButton = new Button();
            this.stornoButton = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Uživatel:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Text = "Heslo:";
            // 
            // loginTextBox
            // 
            this.loginTextBox.Location = new Point(80, 12);
            this.loginTextBox.Name = "loginTextBox";
            this.loginTextBox.Size = new Size(134, 20);
            this.loginTextBox.TabIndex = 0;
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new Point(80, 38);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new Size(134, 20);
            this.passwordTextBox.TabIndex = 1;
            // 
            // prihlasitButton
            // 
            this.prihlasitButton.DialogResult = DialogResult.OK;
            this.prihlasitButton.Location = new Point(12, 70);
            this.prihlasitButton.Name = "prihlasitButton";
            this.prihlasitButton.Size = new Size(75, 23);
            this.prihlasitButton.TabIndex = 2;
            this.prihlasitButton.Text = "Přihlásit";
            this.prihlasitButton.UseVisualStyleBackColor = true;
            // 
            // stornoButton
            // 
            this.stornoButton.DialogResult = DialogResult.Cancel;
            this.stornoButton.Location = new Point(139, 70);
            this.stornoButton.Name = "stornoButton";
            this.stornoButton.Size = new Size(75, 23);
            this.stornoButton.TabIndex = 3;
            this.stornoButton.Text = "Storno";
            this.stornoButton.UseVisualStyleBackColor = true;
            // 
            // LoginDialog
            // 
            this.AcceptButton = this.prihlasitButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.stornoButton;
            this.ClientSize = new Size(227, 105);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.loginTextBox);
            this.Controls.Add(this.stornoButton);
            this.Controls.Add(this.prihlasitButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Přihlášení";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public LoginDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Pri potvrzeni overi jmeno a heslo; spatne zadane okno nezavre
        /// </summary>
        /// <param name="e">parametry uzavirajiciho formulare</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // Only an OK close is checked; any other result closes without a database query.
            if (DialogResult == DialogResult.OK)
            {
                int userId = findUser();
                if (userId == -1)
                {
                    // Cancelling keeps the form open and puts focus on the password box for
                    // another attempt.
                    e.Cancel = true;
                    this.ActiveControl = this.passwordTextBox;
                }
                else
                {
                    LoggedUser = User.GetUser(userId);
                }
            }
        }

        /// <summary>
        /// Metoda vrati ID uzivatele se zadanym jmenem a heslem, jinak -1
        /// </summary>
        private int findUser()
        {
            try
            {
                using (Queries q = new Queries())
                {
                    // The query is parameterised and must match login and hash in the same row;
                    // ExecuteScalar returns null when no row matches.
                    SqlCommand command = new SqlCommand("select user_id from [user] where user_login = @login and user_password = @password", DBConnection.Instance.GetConnection());
                    command.Parameters.AddWithValue("@login", loginTextBox.Text);
                    // The password column is compared against the SHA1 of the UTF-8 text, never
                    // against the plain text.
                    command.Parameters.AddWithValue("@password", Sha1.CalculateSHA1(passwordTextBox.Text, System.Text.Encoding.UTF8));
                    object id = command.ExecuteScalar();
                    if (id != null)
                        return (int)id;
                    MyMessage.ShowError("Špatné uživatelské jméno nebo heslo.");
                }
            }
            catch (Exception e)
            {
                MyMessage.ShowError("Chyba při připojení k databázi.\n" + e.Message);
            }
            // Both a wrong login and a database error show their own message before returning the
            // -1 that makes OnFormClosing cancel.
            return -1;
        }
    }
}
