/*
 * Handles the site's own login form. When both fields are filled, it looks the user up through
 * SqlData.GetUser and stores the returned User in the session under "user", where Create.aspx,
 * Index.aspx and the master page read it, then moves on to Create.aspx. The label shows a red
 * message for unknown credentials and an orange one when a field is empty.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using SanDoCarWebInterface.Controller;
using SanDoCarWebInterface.Model;

namespace SanDoCarWebInterface
{
    public partial class Login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        
        protected void prihlasitButton_Click(object sender, EventArgs e)
        {
            if (passwordTextBox.Text.Count()>0 && loginTextBox.Text.Count()>0)
            {
                SqlData data = new SqlData();
                User user = data.GetUser(loginTextBox.Text, passwordTextBox.Text);
                if (user != null)
                {
                    Session["user"] = user;
                    Response.Redirect("~/Create.aspx");
                }
                else
                {
                    checkLabel.ForeColor = Color.Red;
                    checkLabel.Text = "Špatné uživatelské jméno nebo heslo!";
                }
            }
            else
            {
                checkLabel.ForeColor = Color.Orange;
                checkLabel.Text = "Nevyplnili jste uživatelské jméno nebo heslo!";
            }
        }
    }
}
