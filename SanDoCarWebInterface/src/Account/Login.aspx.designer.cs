namespace SanDoCarWebInterface.Account
{
    public partial class Login
    {
        protected global::System.Web.UI.WebControls.HyperLink RegisterHyperLink;
    }
}
