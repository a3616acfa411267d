/*
 * A list-only combo box whose Value sets and reads the selection by value member, such as a Code,
 * so callers never get null.
 */
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	public class InputComboBox : ComboBox
	{
		public InputComboBox()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		// 选中项的值,未选中为""
		public object Value
		{
			get { return this.SelectedValue == null ? "" : this.SelectedValue; }
			set { this.SelectedValue = value; }
		}
	}
}
