/*
 * Sets the master page's login link and name label on each page load. A request with logout=1
 * first clears the session user and makes the link point to the login page. Only then is the
 * session checked, so a logged-in user gets a logout link carrying logout=1 and their name in the
 * label.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SanDoCarWebInterface.Model;

namespace SanDoCarWebInterface
{
    public partial class SiteMaster : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Request.QueryString["logout"] == "1")
            {
                this.Session["user"] = null;
                loginLink.Text = "[Přihlásit]";
                loginLink.PostBackUrl = "~/Login.aspx";
                loginLabel.Visible = false;
            }
            if (this.Session["user"] != null)
            {
                loginLink.Text = "[Odhlásit]";
                loginLink.PostBackUrl = "~/Login.aspx?logout=1";
                loginLabel.Visible = true;
                User user = (User)this.Session["user"];
                loginLabel.Text = user.UserName + " ";
            }
        }
    }
}
