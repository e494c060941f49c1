/*
 * Bordered user control that sits directly inside a Popup, limited to between 1 and 500 pixels
 * each way, which lets that Popup handle resizing messages first.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
namespace PresentationControls
{
	#region class CheckBoxComboBoxListControlContainer
	[ToolboxItem(false)]
	public class CheckBoxComboBoxListControlContainer : UserControl
	{
		public CheckBoxComboBoxListControlContainer() : base()
		{
			this.BackColor = SystemColors.Window;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.ResizeRedraw = true;
			this.MinimumSize = new Size(1, 1);
			this.MaximumSize = new Size(500, 500);
		}

		protected override void WndProc(ref Message m)
		{
			// Parent must be a Popup; a message the Popup consumes as resizing is not passed on.
			if ((Parent as PresentationControls.Popup).ProcessResizing(ref m))
				return;
			base.WndProc(ref m);
		}
	}
	#endregion
}
