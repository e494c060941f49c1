/*
 * Holds the logged-in user kept in the session. Id, login name and role are set once through the
 * constructor's private setters. Cars stays publicly settable because SqlData.GetUser creates the
 * user with null cars and assigns the car id-to-name map after a second query.
 */
using System.Collections.Generic;

namespace SanDoCarWebInterface.Model
{
    public class User
    {
        private int userId;
        public int UserId
        {
            get { return userId; }
            private set { userId = value; }
        }

        private string userRole;
        public string UserRole
        {
            get { return userRole; }
            private set { userRole = value; }
        }

        private string userName;
        public string UserName
        {
            get { return userName; }
            private set { userName = value; }
        }

        private Dictionary<int, string> cars;
        public Dictionary<int, string> Cars
        {
            get { return cars; }
            set { cars = value; }
        }
        
        public User(int userId, string userName, string userRole, Dictionary<int, string> cars)
        {
            this.Cars = cars;
            this.UserId = userId;
            this.UserName = userName;
            this.UserRole = userRole;
        }
    }
}
