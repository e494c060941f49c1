namespace SanDoCarWebInterface
{
    public partial class Create
    {
        protected global::System.Web.UI.WebControls.DropDownList carDropDownList;
        protected global::System.Web.UI.WebControls.RadioButton dayRadioButton;
        protected global::System.Web.UI.WebControls.TextBox dayTextBox;
        protected global::System.Web.UI.WebControls.RadioButton fromRadioButton;
        protected global::System.Web.UI.WebControls.TextBox fromTextBox;
        protected global::System.Web.UI.WebControls.TextBox toTextBox;
        protected global::System.Web.UI.WebControls.Label checkLabel;
    }
}
