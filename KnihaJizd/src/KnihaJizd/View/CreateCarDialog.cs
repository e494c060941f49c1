/*
 * Dialog for a car's name and the users linked to it, opened either for a newly found car id or to
 * edit an existing car. Users whose role is not 1 are loaded from the database into the check-box
 * combo, with their ids kept in users at the same indexes. When the dialog closes, the name and
 * the ids of the checked users are copied into CarName and Users for the caller.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using KnihaJizd.Controller;
using System.Data.SqlClient;
using KnihaJizd.Properties;
using PresentationControls;

namespace KnihaJizd.View {
    public partial class CreateCarDialog:Form {
        #region properties
        public int CarId { get; private set; }
        public string CarName { get; private set; }
        public List<int> Users { get; private set; }
        #endregion

        /// <summary>
        /// users[i] is the id of item i in userCheckBoxComboBox; fillUsers fills both together to
        /// keep them aligned.
        /// </summary>
        private List<int> users = new List<int>();

        public CreateCarDialog(int newCar) {
            InitializeComponent();
            fillUsers();
            infoLabel.Text = "Bylo nalezeno nové vozidlo.";
            idTextBox.Text = newCar.ToString();
            idTextBox.Enabled = false;
            Users = new List<int>();
            TopMost = true;
        }

        public CreateCarDialog(int carId, string carName) {
            InitializeComponent();
            fillUsers();
            CarId = carId;
            infoLabel.Text = "Úprava vozidla";
            idTextBox.Text = carId.ToString();
            idTextBox.Enabled = false;
            nazevTextBox.Text = carName;
            Users = new List<int>();
            // Must follow fillUsers, because checkUsers checks items by their index in users.
            checkUsers(carId);
        }

        private void checkUsers(int carId) {
            using(Queries t = new Queries()) {
                SqlDataReader reader = t.GetQueryReader("select user_car_user from user_car where user_car_car = " + carId);
                while(reader.Read()) {
                    for(int i = 0; i < users.Count; i++) {
                        if((int)reader[0] == users[i]) {
                            userCheckBoxComboBox.CheckBoxItems[i].Checked = true;
                        }
                    }
                }
                userCheckBoxComboBox.Text = "";
            }
        }

        private void fillUsers() {
            using(Queries t = new Queries()) {
                SqlDataReader reader = t.GetQueryReader("select user_id, user_login from [user] where user_role <> 1");
                while(reader.Read()) {
                    userCheckBoxComboBox.Items.Add(reader[1]);
                    users.Add((int) reader[0]);
                }
            } 
        }

        /// <summary>
        /// Runs for every close, whichever button was used, so CarName and Users are set on Cancel
        /// too.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e) {
            base.OnClosing(e);
            CarName = nazevTextBox.Text;
            int index = 0;
            foreach(CheckBoxComboBoxItem cb in userCheckBoxComboBox.CheckBoxItems) {
                if(cb.Checked) {
                    Users.Add(users[index]);
                }
                index++;
            }
        }
    }
}
