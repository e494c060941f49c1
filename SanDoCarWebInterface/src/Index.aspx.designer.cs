namespace SanDoCarWebInterface
{
    public partial class _Default
    {
        protected global::System.Web.UI.WebControls.Label headingLabel;
        protected global::System.Web.UI.WebControls.GridView dataGridView;
    }
}
