using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
namespace PresentationControls
{
	#region class CheckBoxComboBox
	/// <summary>
	/// Combo box whose drop-down is a list of check boxes, one per item of Items. The text shows
	/// the checked items separated by commas.
	/// </summary>
	public class CheckBoxComboBox : ComboBox
	{
		private CheckBoxComboBoxListControlContainer _Container = null;
		private CheckBoxComboBoxListControl _CheckBoxComboBoxListControl = null;
		private Popup _Popup = null;
		private CheckBoxProperties _CheckBoxProperties = new CheckBoxProperties();
		private string _DisplayMemberSingleItem = null;
		private bool _Synchronising = false;

		/// <summary>
		/// A DropDownList shows only its items, so the CSV text is kept as a hidden item 0; the list
		/// control inserts it once at the first synchronisation.
		/// </summary>
		internal bool _MustAddHiddenItem = false;

		public CheckBoxComboBox() : base()
		{
			_Container = new CheckBoxComboBoxListControlContainer();
			_CheckBoxComboBoxListControl = new CheckBoxComboBoxListControl(this);
			_CheckBoxComboBoxListControl.Dock = DockStyle.Fill;
			_Container.Controls.Add(_CheckBoxComboBoxListControl);
			_Container.Height = 120;
			_Popup = new Popup(_Container);
			// The popup replaces the combo box's own list.
			DropDownHeight = 1;
		}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CheckBoxProperties CheckBoxProperties
		{
			get { return _CheckBoxProperties; }
			set
			{
				_CheckBoxProperties = value;
				foreach (CheckBoxComboBoxItem item in _CheckBoxComboBoxListControl.Items)
					item.ApplyProperties(value);
			}
		}

		/// <summary>
		/// Property of the items shown beside the check boxes; empty means the item's text.
		/// </summary>
		public string DisplayMemberSingleItem
		{
			get { return _DisplayMemberSingleItem; }
			set { _DisplayMemberSingleItem = value; }
		}

		/// <summary>
		/// The check boxes, in the order of Items. They are synchronised with Items on each access,
		/// so they can be ticked before the drop-down was ever opened.
		/// </summary>
		[Browsable(false)]
		public CheckBoxComboBoxItemList CheckBoxItems
		{
			get
			{
				// The synchronisation itself reads this property.
				if (!_Synchronising)
				{
					_Synchronising = true;
					try
					{
						_CheckBoxComboBoxListControl.SynchroniseControlsWithComboBoxItems();
					}
					finally
					{
						_Synchronising = false;
					}
				}
				return _CheckBoxComboBoxListControl.Items;
			}
		}

		/// <summary>
		/// Texts of the checked items separated by ", ". skipFirstItem leaves out item 0 (the hidden
		/// item of a DropDownList).
		/// </summary>
		public string GetCSVText(bool skipFirstItem)
		{
			StringBuilder sb = new StringBuilder();
			CheckBoxComboBoxItemList items = _CheckBoxComboBoxListControl.Items;
			for (int i = skipFirstItem ? 1 : 0; i < items.Count; i++)
			{
				if (!items[i].Checked)
					continue;
				if (sb.Length > 0)
					sb.Append(", ");
				sb.Append(items[i].Text);
			}
			return sb.ToString();
		}

		internal string GetItemTextSingle(object item)
		{
			if (String.IsNullOrEmpty(_DisplayMemberSingleItem))
				return GetItemText(item);
			return Convert.ToString(FilterItemOnProperty(item, _DisplayMemberSingleItem));
		}

		internal void OnItemCheckedChanged(CheckBoxComboBoxItem item)
		{
			bool hiddenItem = DropDownStyle == ComboBoxStyle.DropDownList && DataSource == null && !_MustAddHiddenItem && Items.Count > 0;
			string text = GetCSVText(hiddenItem);
			if (hiddenItem)
			{
				// The wrapper of the hidden item follows it, or the next synchronisation drops it.
				Items[0] = text;
				_CheckBoxComboBoxListControl.Items[0].ComboBoxItem = text;
				SelectedIndex = 0;
			}
			else
				Text = text;
		}

		protected override void OnDropDownStyleChanged(EventArgs e)
		{
			base.OnDropDownStyleChanged(e);
			_MustAddHiddenItem = DropDownStyle == ComboBoxStyle.DropDownList && DataSource == null;
		}

		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			// The combo box's own list closes and the popup with the check boxes opens instead.
			BeginInvoke(new MethodInvoker(delegate
			{
				DroppedDown = false;
				_Popup.Show(this);
			}));
		}

		protected override void Dispose(bool disposing)
		{
			// The container is destroyed while the popup is still its parent; its WndProc needs it.
			if (disposing)
			{
				_Container.Dispose();
				_Popup.Dispose();
			}
			base.Dispose(disposing);
		}
	}
	#endregion
}
