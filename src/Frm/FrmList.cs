/*
 * Base window for list screens, with a toolbar, a title strip holding a one-line grid of the
 * current conditions, and a result grid that fills the rest. On load, the result grid's headers
 * are laid out from Styles/<InputControlsStylesCode>.xml beside the program. QueryOperation later
 * sends copies of QueryCondition's tables to the shared WebService and shows the returned table or
 * the server's message. F1 opens Help/<form Name>.htm.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 列表窗体基类:工具栏、标题栏(查询条件)和查询结果表格
	/// </summary>
	public class FrmList : Form
	{
		protected ToolBar toolBarBase = new ToolBar();
		protected ImageList imageListBase = new ImageList();
		protected Panel TitleBar = new Panel();
		protected C1FlexGrid BrowseRowQueryCondition = new C1FlexGrid();
		protected GridQuery gridQuery1 = new GridQuery();

		public string InputControlsStylesCode { get; set; }
		public string QueryReturnTableName { get; set; }
		public string ServerQueryOperationObjectCode { get; set; }
		public DataSet QueryCondition { get; set; }
		public bool ShowFormQuery { get; set; }

		public FrmList()
		{
			this.toolBarBase.ImageList = this.imageListBase;
			// This name lets CommonProcess.BrowseRowData find the grid when it is given the table
			// name QueryCondition.
			this.BrowseRowQueryCondition.Name = "BrowseRowQueryCondition";
			this.BrowseRowQueryCondition.Dock = DockStyle.Fill;
			this.TitleBar.Controls.Add(this.BrowseRowQueryCondition);
			this.TitleBar.Dock = DockStyle.Top;
			this.TitleBar.Height = 40;
			this.gridQuery1.Dock = DockStyle.Fill;
			// Docking is laid out from the last control in the collection to the first. So the
			// toolbar takes the top edge, the title bar sits under it, and the result grid fills
			// what remains.
			this.Controls.AddRange(new Control[] { this.gridQuery1, this.TitleBar, this.toolBarBase });
			// Lets OnKeyDown see F1 even while a child control has focus.
			this.KeyPreview = true;
		}

		// 显示前按样式布置查询表格
		protected override void OnLoad(EventArgs e)
		{
			DataSet styles = new DataSet();
			// The styles file must hold StylesData and StylesDataColmns tables, and
			// InputControlsStylesCode must be set before the form loads.
			styles.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Styles/" + this.InputControlsStylesCode + ".xml"));
			this.gridQuery1.StylesData = styles.Tables["StylesData"];
			this.gridQuery1.StylesDataColmns = styles.Tables["StylesDataColmns"];
			this.gridQuery1.StylesInitialize();
			base.OnLoad(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if( e.KeyCode == Keys.F1 )
				Help.ShowHelp(this, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help/" + this.Name + ".htm"));
			base.OnKeyDown(e);
		}

		// 按查询条件向服务器查询,结果显示在查询表格中
		protected void QueryOperation()
		{
			DataSet source = new AccessDataSet().CreatInDataSet(this.ServerQueryOperationObjectCode);
			// QueryCondition must be set first. Each table is copied because a DataTable can
			// belong to only one DataSet, and adding the original to a second one throws.
			foreach( DataTable table in this.QueryCondition.Tables )
				source.Tables.Add(table.Copy());
			DataSet returnSet = new DataSet();
			// On success, the result is looked up by QueryReturnTableName. On failure, returnSet
			// carries an Exception table, and the Message of its first row is shown.
			if( StaticVariable.sZENLEREXWebService.Execute(source, ref returnSet) )
				this.gridQuery1.ShowData(returnSet.Tables[this.QueryReturnTableName]);
			else
				MessageWindow.Show(returnSet.Tables["Exception"].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
