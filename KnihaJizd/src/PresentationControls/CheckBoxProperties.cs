using System.ComponentModel;
using System.Drawing;
namespace PresentationControls
{
	#region class CheckBoxProperties
	/// <summary>
	/// Look of the check boxes in the drop-down; CheckBoxComboBoxItem.ApplyProperties copies it
	/// onto each of them.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CheckBoxProperties
	{
		private Color _ForeColor = SystemColors.ControlText;

		public Color ForeColor
		{
			get { return _ForeColor; }
			set { _ForeColor = value; }
		}
	}
	#endregion
}
