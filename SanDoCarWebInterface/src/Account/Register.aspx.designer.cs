namespace SanDoCarWebInterface.Account
{
    public partial class Register
    {
        protected global::System.Web.UI.WebControls.CreateUserWizard RegisterUser;
    }
}
