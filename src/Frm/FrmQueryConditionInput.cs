/*
 * Base dialog that builds one label and one input per row of the InputControls table in
 * Styles/<InputControlsStylesCode>.xml, stacked down the form: a TextBox, a GridInput or an
 * InputComboBox. Confirmed values go into a static table shared by every instance, keyed by style
 * code plus control name, and are restored the next time a dialog with that style loads.
 * CreateGridQueryCondition must run before CreateQueryConditionString, which reads the grid table
 * it builds. Results are left in QueryCondition (Name/Value rows) and TitleCondition
 * (Name/Caption/Value rows).
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 查询条件录入窗体基类:按样式生成录入控件,生成查询条件
	/// </summary>
	public class FrmQueryConditionInput : Form
	{
		// 各录入控件最后确认的值
		private static Hashtable lastInputs = new Hashtable();
		/// <summary>
		/// OnLoad places both buttons under the last input row; this class attaches no Click
		/// handler to either.
		/// </summary>
		protected Button OkButton = new Button();
		protected Button DefaultButton = new Button();
		/// <summary>
		/// One row per input control, set in OnLoad, so SetInputs and CreateQueryConditionString
		/// need the form loaded first.
		/// </summary>
		private DataTable inputControls;
		/// <summary>
		/// Built by CreateGridQueryCondition with Name holding the field Code, Caption holding the
		/// field Name, and Value; CreateQueryConditionString clones and reads it.
		/// </summary>
		private DataTable gridCondition;
		/// <summary>
		/// Stays false while OnLoad builds and fills the inputs, so selection changes made during
		/// loading and restoring don't raise InputComboBoxSelectedIndexChanged.
		/// </summary>
		private bool inputReady;

		public string InputControlsStylesCode { get; set; }
		/// <summary>
		/// Name of the GridInput that CreateGridQueryCondition reads; it must match an
		/// InputControls row of type GridInput.
		/// </summary>
		public string QcInputGridName { get; set; }
		public bool StateExplain { get; set; }
		public DataSet QueryCondition { get; set; }
		public DataSet TitleCondition { get; set; }
		public event EventHandler InputComboBoxSelectedIndexChanged;

		public FrmQueryConditionInput()
		{
			this.Text = "查询条件";
			this.OkButton.Text = "确定";
			this.DefaultButton.Text = "默认";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Controls.AddRange(new Control[] { this.OkButton, this.DefaultButton });
		}

		// 显示前按样式生成标题和录入控件,并恢复上次确认的值
		protected override void OnLoad(EventArgs e)
		{
			DataSet styles = new DataSet();
			styles.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Styles/" + this.InputControlsStylesCode + ".xml"));
			this.inputControls = styles.Tables["InputControls"];
			// y is the top of the next row and advances by the input's actual height plus 8. For
			// example, a GridInput placed at 12 pushes the next row to 12 + 90 + 8 = 110.
			int y = 12;
			foreach( DataRow style in this.inputControls.Rows )
			{
				string name = style["Name"].ToString();
				Label caption = new Label();
				caption.Text = style["Caption"] + (style["Required"].ToString() == "1" ? "*" : "");
				caption.SetBounds(12, y + 3, 80, 20);
				// Any type other than GridInput or InputComboBox gets a TextBox. A grid's field
				// list and a combo box's items come from the styles table named after the control.
				Control input = new TextBox();
				if( style["Type"].ToString() == "GridInput" )
					input = new GridInput(styles.Tables[name]);
				if( style["Type"].ToString() == "InputComboBox" )
				{
					InputComboBox box = new InputComboBox();
					box.DisplayMember = "Name";
					box.ValueMember = "Code";
					box.DataSource = styles.Tables[name];
					box.SelectedIndexChanged += new EventHandler(this.InputComboBox_SelectedIndexChanged);
					input = box;
				}
				input.Name = name;
				// Inputs start at x 95 and stretch to 12 pixels short of the right edge. A
				// GridInput gets 90 pixels of height; the others ask for 20, and use input.Height
				// afterwards because the control may size itself to its font.
				input.SetBounds(95, y, this.ClientSize.Width - 107, input is GridInput ? 90 : 20);
				this.Controls.AddRange(new Control[] { caption, input });
				y += input.Height + 8;
			}
			this.DefaultButton.Location = new Point(this.ClientSize.Width - 170, y);
			this.OkButton.Location = new Point(this.ClientSize.Width - 87, y);
			if( this.StateExplain )
				this.Controls.Add(new Label { Text = "带*的条件必须录入", Dock = DockStyle.Bottom });
			// The client height leaves room for the buttons: y plus 32, or y plus 55 with the
			// explanation label. For example, y 110 gives 142 or 165.
			this.ClientSize = new Size(this.ClientSize.Width, y + (this.StateExplain ? 55 : 32));
			// Restoring runs before inputReady is set, so restored selections raise no event.
			this.SetInputs(true);
			this.inputReady = true;
			base.OnLoad(e);
		}

		private void InputComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if( this.inputReady && this.InputComboBoxSelectedIndexChanged != null )
				this.InputComboBoxSelectedIndexChanged(sender, e);
		}

		// 录入控件取上次确认的值(last),没有则取默认值
		private void SetInputs(bool last)
		{
			foreach( DataRow style in this.inputControls.Rows )
			{
				Control input = this.FindControl(style["Name"].ToString());
				// Because the key includes the style code, dialogs with different style files keep
				// separate values. When nothing is stored, or last is false, DefaultValue is used
				// as text.
				object value = last ? lastInputs[this.InputControlsStylesCode + input.Name] : null;
				if( value == null )
					value = style["DefaultValue"].ToString();
				if( input is InputComboBox )
					((InputComboBox)input).Value = value;
				else if( value is DataTable )
				{
					foreach( DataRow row in ((DataTable)value).Rows )
						((GridInput)input).Rows.Add(new object[] { row["Caption"], row["Value"] });
				}
				else
					input.Text = value.ToString();
			}
		}

		public Control FindControl(string name)
		{
			return CommonFunction.FindControl(this, name);
		}

		public void InputControlResume()
		{
			// Passing false makes SetInputs use DefaultValue instead of the remembered values;
			// grid rows are not cleared here.
			this.SetInputs(false);
		}

		// 检查并生成表格中的查询条件:有值而未选字段的行不允许
		public bool CreateGridQueryCondition()
		{
			// Rebuilt on every call, so repeated OK clicks don't add rows twice.
			this.gridCondition = new DataTable("QueryCondition");
			this.gridCondition.Columns.Add("Name");
			this.gridCondition.Columns.Add("Caption");
			this.gridCondition.Columns.Add("Value");
			GridInput grid = (GridInput)this.FindControl(this.QcInputGridName);
			// Commits the cell being edited, so its value is read below.
			grid.EndEdit();
			// The field column's DataSource is the styles table of fields. Its Name is what the
			// grid stores, and its Code becomes the condition name. For example, a row with 部门编码
			// and 01 yields DeptCode, 部门编码, 01.
			DataTable fields = (DataTable)((DataGridViewComboBoxColumn)grid.Columns[0]).DataSource;
			foreach( DataGridViewRow row in grid.Rows )
			{
				string caption = Convert.ToString(row.Cells[0].Value), value = Convert.ToString(row.Cells[1].Value);
				// A value with no field stops the check and reports a 1-based row number. A field
				// with no value is kept with an empty Value, and the new-row line passes with both
				// cells empty.
				if( caption == "" && value != "" )
				{
					MessageWindow.Show("第" + (row.Index + 1) + "行条件未选择字段!", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
				foreach( DataRow field in fields.Rows )
				{
					if( field["Name"].ToString() == caption )
						this.gridCondition.Rows.Add(new object[] { field["Code"], caption, value });
				}
			}
			return true;
		}

		// 生成查询条件和标题条件,并记下确认的录入值
		public bool CreateQueryConditionString()
		{
			// gridCondition must already be built; Clone copies its three columns but none of its
			// rows.
			DataSet query = new DataSet(), title = new DataSet();
			DataTable queryTable = query.Tables.Add("QueryCondition");
			queryTable.Columns.Add("Name");
			queryTable.Columns.Add("Value");
			DataTable titleTable = this.gridCondition.Clone();
			title.Tables.Add(titleTable);
			Hashtable inputs = new Hashtable();
			foreach( DataRow style in this.inputControls.Rows )
			{
				Control input = this.FindControl(style["Name"].ToString());
				// A combo box gives its selected value, or "" when nothing is selected; other
				// inputs give their Text.
				object value = input is InputComboBox ? ((InputComboBox)input).Value : input.Text;
				// A GridInput contributes every gridCondition row instead of its own text and is
				// never checked as required. Its remembered value is the gridCondition table
				// itself.
				if( input is GridInput )
				{
					value = this.gridCondition;
					foreach( DataRow row in this.gridCondition.Rows )
					{
						queryTable.Rows.Add(new object[] { row["Name"], row["Value"] });
						titleTable.ImportRow(row);
					}
				}
				else if( value.ToString().Trim() == "" && style["Required"].ToString() == "1" )
				{
					MessageWindow.Show(style["Caption"] + "不能为空!", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// Returning here replaces nothing, so QueryCondition, TitleCondition and the
					// remembered values keep their earlier contents.
					input.Focus();
					return false;
				}
				else
				{
					// The query row gets the value, such as a combo box's code. The title row gets
					// the shown text, such as its display name, under the style caption.
					queryTable.Rows.Add(new object[] { input.Name, value });
					titleTable.Rows.Add(new object[] { input.Name, style["Caption"], input.Text });
				}
				inputs[this.InputControlsStylesCode + input.Name] = value;
			}
			// Values reach the shared table only after every input has passed, so a refused
			// confirm leaves the last confirmed ones in place.
			foreach( DictionaryEntry input in inputs )
				lastInputs[input.Key] = input.Value;
			this.QueryCondition = query;
			this.TitleCondition = title;
			return true;
		}
	}
}
