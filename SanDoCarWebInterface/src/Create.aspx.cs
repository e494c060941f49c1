/*
 * Report setup page for a logged-in user. It lists the user's cars in a drop-down, reads either
 * one day or a date range, and has SqlData.RefreshDatabase load the matching drives into the
 * session before redirecting to Index.aspx. The cars come from the User that Login.aspx.cs stored
 * in the session. pomList keeps the car ids in drop-down order, so a selected index turns back
 * into an id.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SanDoCarWebInterface.Model;

namespace SanDoCarWebInterface
{
    public partial class Create : System.Web.UI.Page
    {
        /// <summary>
        /// Rebuilt on each request, since page fields do not survive between requests; entry i
        /// holds the id of drop-down item i.
        /// </summary>
        private List<int> pomList = new List<int>();
        private Dictionary<int, string> dictionary;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            User user;
            if (Session["user"] == null)
            {
                // Response.Redirect ends the request here, so the code below runs only for a
                // logged-in user.
                Response.Redirect("~/Login.aspx");
            }

            if (Session["user"] != null)//test přihlášení
            {
                user = (User)Session["user"];
                dictionary = user.Cars;
                fillCars(dictionary);
            }
        }

        private void fillCars(Dictionary<int, string> list)
        {//metoda na naplnění listu
            foreach (KeyValuePair<int, string> item in list)
            {
                // Items are added only on the first load because the drop-down keeps them across
                // postbacks in view state, while pomList is refilled each time in the same
                // dictionary order; an item reads as name (id).
                if (!IsPostBack) carDropDownList.Items.Add(string.Format("{0} ({1})", item.Value, item.Key));
                pomList.Add(item.Key);
            }
        }


        protected void sestavitButton_Click(object sender, EventArgs e)
        {
            DateTime? start, end;
            start = null;
            end = null;

            try
            {
                // The day option sets only start, the range option sets both ends, and with
                // neither checked both stay null so every drive of the car is loaded.
                if (dayRadioButton.Checked)
                {
                    start = DateTime.Parse(dayTextBox.Text);
                }

                if (fromRadioButton.Checked)
                {
                    start = DateTime.Parse(fromTextBox.Text);
                    end = DateTime.Parse(toTextBox.Text);
                }
            }
            catch (FormatException)
            {
                // DateTime.Parse follows the server culture; unreadable text stops here with a
                // hint about the expected format.
                checkLabel.Text = "Datum není zadáno ve tvaru d. m. rrrr!";
                return;
            }

            // SelectedIndex is negative when the list is empty because the user has no cars.
            if (carDropDownList.SelectedIndex < 0)
            {
                checkLabel.Text = "Nemáte přiřazeno žádné vozidlo!";
                return;
            }

            Controller.SqlData.RefreshDatabase(start, end, pomList[carDropDownList.SelectedIndex]);
            Response.Redirect("~/Index.aspx");
        }
    }
}
