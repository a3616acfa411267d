/*
 * Shows a standard message box and returns the user's DialogResult unchanged.
 */
using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
	public class MessageWindow
	{
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(text, caption, buttons, icon);
		}
	}
}
