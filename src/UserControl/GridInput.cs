/*
 * Two-column condition grid: a field picked from the given table, then a typed value.
 */
using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	public class GridInput : DataGridView
	{
		public GridInput(DataTable fields)
		{
			DataGridViewComboBoxColumn field = new DataGridViewComboBoxColumn();
			field.HeaderText = "字段";
			field.DataSource = fields;
			field.DisplayMember = "Name";
			// The cell stores the field's Name rather than its Code; CreateGridQueryCondition maps
			// the Name back to the Code.
			field.ValueMember = "Name";
			this.Columns.Add(field);
			this.Columns.Add("Value", "值");
			this.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
		}

		public void GridResume()
		{
			this.Rows.Clear();
		}
	}
}
