using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace PresentationControls
{
	#region class CheckBoxComboBoxItem
	/// <summary>
	/// The check box shown in the drop-down for one item of the combo box.
	/// </summary>
	[ToolboxItem(false)]
	public class CheckBoxComboBoxItem : CheckBox
	{
		private CheckBoxComboBox _CheckBoxComboBox = null;
		private object _ComboBoxItem = null;

		public CheckBoxComboBoxItem(CheckBoxComboBox owner, object item) : base()
		{
			DoubleBuffered = true;
			_CheckBoxComboBox = owner;
			_ComboBoxItem = item;
			Text = owner.GetItemTextSingle(item);
		}

		/// <summary>
		/// The item of the combo box's Items that this check box stands for. The combo box sets it
		/// when it replaces the hidden item 0 of a DropDownList.
		/// </summary>
		public object ComboBoxItem
		{
			get { return _ComboBoxItem; }
			internal set { _ComboBoxItem = value; }
		}

		public void ApplyProperties(CheckBoxProperties properties)
		{
			ForeColor = properties.ForeColor;
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);
			_CheckBoxComboBox.OnItemCheckedChanged(this);
		}
	}
	#endregion
}
