namespace SanDoCarWebInterface
{
    public partial class SiteMaster
    {
        protected global::System.Web.UI.WebControls.Label loginLabel;
        protected global::System.Web.UI.WebControls.LinkButton loginLink;
    }
}
