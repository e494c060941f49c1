using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace PresentationControls
{
	#region class Popup
	/// <summary>
	/// Drop-down window that hosts the list container under the combo box. The container's Parent
	/// is this popup (its WndProc relies on that).
	/// </summary>
	[ToolboxItem(false)]
	public class Popup : ToolStripDropDown
	{
		private Control _Content = null;
		private ToolStripControlHost _Host = null;

		public Popup(Control content) : base()
		{
			_Content = content;
			AutoSize = false;
			Padding = Padding.Empty;
			Margin = Padding.Empty;
			DoubleBuffered = true;
			ResizeRedraw = true;
			_Host = new ToolStripControlHost(content);
			_Host.Padding = Padding.Empty;
			_Host.Margin = Padding.Empty;
			_Host.AutoSize = false;
			Items.Add(_Host);
			Size = content.Size;
		}

		/// <summary>
		/// Shows the popup under the control, as wide as it.
		/// </summary>
		public void Show(Control control)
		{
			Size = _Content.Size = _Host.Size = new Size(control.Width, _Content.Height);
			Show(control, new Point(0, control.Height));
		}

		/// <summary>
		/// The popup is not resized by the user, so no message is taken as resizing.
		/// </summary>
		public bool ProcessResizing(ref Message m)
		{
			return false;
		}
	}
	#endregion
}
