using System.Collections.Generic;
namespace PresentationControls
{
	#region class CheckBoxComboBoxItemList
	/// <summary>
	/// The check box wrappers of one CheckBoxComboBox, in the order of its Items.
	/// </summary>
	public class CheckBoxComboBoxItemList : List<CheckBoxComboBoxItem>
	{
	}
	#endregion
}
