namespace SanDoCarWebInterface
{
    public partial class Login
    {
        protected global::System.Web.UI.WebControls.TextBox loginTextBox;
        protected global::System.Web.UI.WebControls.TextBox passwordTextBox;
        protected global::System.Web.UI.WebControls.Label checkLabel;
    }
}
