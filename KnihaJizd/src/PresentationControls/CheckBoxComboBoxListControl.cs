/*
 * Fills the drop-down part of a CheckBoxComboBox with one top-docked check-box item for each entry
 * of the owning combo box, and resynchronises its own item list with the owner's Items whenever
 * its visibility changes. Existing wrappers are reused when they refer to the same entry object,
 * stale ones are disposed, and new ones receive the owner's check-box properties. Window messages
 * go first to the Popup two levels up, so that it can handle resizing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
namespace PresentationControls
{
	#region class CheckBoxComboBoxListControl
	[ToolboxItem(false)]
	public class CheckBoxComboBoxListControl : ScrollableControl
	{
		private CheckBoxComboBox _CheckBoxComboBox = null;
		private CheckBoxComboBoxItemList _Items = null;

		public CheckBoxComboBoxListControl(CheckBoxComboBox owner) : base()
		{
			DoubleBuffered = true;

			_CheckBoxComboBox = owner;
			_Items = new CheckBoxComboBoxItemList();
			this.BackColor = SystemColors.Window;
			this.AutoScroll = true;
			this.ResizeRedraw = true;
			this.MinimumSize = new Size(1, 1);
			this.MaximumSize = new Size(500, 500);
		}

		public CheckBoxComboBoxItemList Items
		{
			get
			{
				return _Items;
			}
		}
		protected override void WndProc(ref Message m)
		{
			// Parent.Parent must be a Popup; when the Popup handles the message as resizing, this
			// control does not process it.
			if ((Parent.Parent as PresentationControls.Popup).ProcessResizing(ref m))
				return;
			base.WndProc(ref m);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			SynchroniseControlsWithComboBoxItems();
			base.OnVisibleChanged(e);
		}

		public void SynchroniseControlsWithComboBoxItems()
		{
			this.SuspendLayout();
			// When the owner sets this flag, the owner's CSV text is inserted as entry 0 and
			// selected; clearing the flag makes this happen once.
			if (_CheckBoxComboBox._MustAddHiddenItem)
			{
				_CheckBoxComboBox.Items.Insert(0,_CheckBoxComboBox.GetCSVText(false));
				_CheckBoxComboBox.SelectedIndex = 0;
				_CheckBoxComboBox._MustAddHiddenItem = false;
			}
			this.Controls.Clear();
			// The loop runs backwards so that removing stale wrappers does not shift the indices
			// still to be visited.
			for (int i = _Items.Count - 1; i >= 0; i--)
			{
				CheckBoxComboBoxItem item = _Items[i];
				if (!_CheckBoxComboBox.Items.Contains(item.ComboBoxItem))
				{
					_Items.Remove(item);
					item.Dispose();
				}
			}
			// In this mode entry 0 is the hidden text item, so its wrapper is reused by position,
			// and the search for the other entries skips index 0.
			bool isDDLWithNullDataSource = _CheckBoxComboBox.DropDownStyle == ComboBoxStyle.DropDownList && _CheckBoxComboBox.DataSource == null && this.DesignMode == false ;
			CheckBoxComboBoxItemList toAdd = new CheckBoxComboBoxItemList();
			for (int i = 0; i <= _CheckBoxComboBox.Items.Count - 1; i++)
			{
				Object o = _CheckBoxComboBox.Items[i];
				CheckBoxComboBoxItem item = null;
				if (i == 0 && isDDLWithNullDataSource == true && _Items.Count > 0)
					item = _Items[0];
				else
				{
					int startIndex = isDDLWithNullDataSource ? 1 : 0;
					for (int j = startIndex; j <= _Items.Count - 1; j++)
					{
						if (_Items[j].ComboBoxItem == o)
						{
							item = _Items[j];
							break;
						}
					}
				}
				if (item == null)
				{
					item = new CheckBoxComboBoxItem(_CheckBoxComboBox, o);
					item.ApplyProperties(_CheckBoxComboBox.CheckBoxProperties);
				}
				toAdd.Add(item);
				item.Dock = DockStyle.Top;
			}
			_Items.Clear();
			_Items.AddRange(toAdd);
			if (toAdd.Count > 0)
			{
				// The list is reversed because top-docked controls stack from the end of the
				// collection, which places combo entry 0 at the top.
				toAdd.Reverse();
				this.Controls.AddRange(toAdd.ToArray());
			}
			if (_CheckBoxComboBox.DropDownStyle == ComboBoxStyle.DropDownList && _CheckBoxComboBox.DataSource == null && this.DesignMode == false)
				_CheckBoxComboBox.CheckBoxItems[0].Visible = false;
			this.ResumeLayout();
		}

	}
	#endregion
}
