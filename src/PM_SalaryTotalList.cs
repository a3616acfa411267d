/*
 * A maximized list form that runs the salary-total query through its base list form and shows the
 * rows in gridQuery1. Toolbar clicks are routed by each button's Tag string. Query opens
 * PM_SalaryTotalQc to collect conditions, while Refresh reruns with the stored QueryCondition.
 * Before every query, ChangeGridTitle asks the web service for the chosen report scheme. It copies
 * the scheme's header row count and height into the grid's style data and relabels the TotalKey1
 * columns with sTotalKey1Name. Column adjust hides columns that have no value in any data row.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;

using C1.Win.C1FlexGrid;

namespace ZENLEREX.Client.PM
{
	/// <summary>
	/// 分配表清单
	/// </summary>
	public class PM_SalaryTotalList : ZENLEREX.Win.Frm.FrmList
	{
		// 列表页面工具栏按钮
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton RefreshButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton QueryButton;
		private System.Windows.Forms.ToolBarButton ColsAdjustButton;

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Label for the first total key, read from the dialog's title condition; empty until a
		/// dialog returns conditions, and left unchanged by Refresh, so Refresh reuses the last
		/// dialog's label.
		/// </summary>
		private string sTotalKey1Name="";

		/// <summary>
		/// 构造函数
		/// </summary>
		public PM_SalaryTotalList()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源
		/// </summary>
		/// <param name="disposing">如果应释放托管资源,为true;否则为false</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		///初始化设计器，不要在这里编码
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PM_SalaryTotalList));
			this.RefreshButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.QueryButton = new System.Windows.Forms.ToolBarButton();
			this.ColsAdjustButton = new System.Windows.Forms.ToolBarButton();
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridQuery1
			// 
			this.gridQuery1.Name = "gridQuery1";
			this.gridQuery1.Rows.Count = 2;
			this.gridQuery1.Rows.DefaultSize = 18;
			this.gridQuery1.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.None;
			// 
			// toolBarBase
			// 
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.QueryButton,
																						   this.RefreshButton,
																						   this.ColsAdjustButton,
																						   this.toolBarButton4,
																						   this.SysHelpButton,
																						   this.ExitButton});
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(1152, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.BaseSettoolBar_ButtonClick);
			// 
			// imageListBase
			// 
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			// 
			// TitleBar
			// 
			this.TitleBar.Name = "TitleBar";
			// 
			// RefreshButton
			// 
			this.RefreshButton.ImageIndex = 8;
			this.RefreshButton.Tag = "RefreshButton";
			this.RefreshButton.Text = "刷新";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 9;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 10;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// QueryButton
			// 
			this.QueryButton.ImageIndex = 11;
			this.QueryButton.Tag = "QueryButton";
			this.QueryButton.Text = "查询";
			this.QueryButton.ToolTipText = "录入查询条件";
			// 
			// ColsAdjustButton
			// 
			this.ColsAdjustButton.ImageIndex = 12;
			this.ColsAdjustButton.Tag = "ColsAdjustButton";
			this.ColsAdjustButton.Text = "列调";
			// 
			// PM_SalaryTotalList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(592, 323);
			this.InputControlsStylesCode = "PM_SalaryTotalList";
			this.Name = "PM_SalaryTotalList";
			this.QueryReturnTableName = "ReturnTable";
			this.ServerQueryOperationObjectCode = "PM_SalaryTotalList_Query";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.PM_SalaryTotalList_Load);
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
			this.ResumeLayout(false);

		}

		// 执行查询操作
		private void QueryButtonOperation( bool bShowDialog )
		{	
			#region 执行表格栏查询（显示录入框录入查询条件）
			// True comes from the Query button and a normal Load; false comes from Refresh and the
			// ShowFormQuery load path, which reuse this.QueryCondition without asking.
			if( bShowDialog )
			{
				// 查询条件录入表格
				PM_SalaryTotalQc gridQC = new PM_SalaryTotalQc();
				gridQC.ShowDialog();

				// A null condition from the dialog skips the query and leaves the previous
				// condition, title and grid contents as they were.
				if( gridQC.QueryCondition != null )
				{ 
					this.QueryCondition = gridQC.QueryCondition;

					// 查询条件格式化显示在标题栏上
					CommonProcess cp = new CommonProcess();
					cp.BrowseRowData( this.TitleBar, "QueryCondition", gridQC.TitleCondition );
					// Must be read before ChangeGridTitle below, which builds the TotalKey1 header
					// texts from it.
					this.sTotalKey1Name= ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(gridQC.TitleCondition.Tables["QueryCondition"],"TotalKey1");		
					// A form shown with ShowDialog is not disposed by closing, so it is disposed
					// here on both paths.
					gridQC.Dispose();
				}
				else
				{
					gridQC.Dispose();
					return;
				}
			}
			#endregion

			// On the refresh path no condition may have been entered yet; then nothing is queried.
			if( this.QueryCondition != null )
			{
				//根据查询条件显示纵表
				this.ChangeGridTitle();

				// The header layout is changed first so the query results are drawn with the
				// scheme's fixed rows and labels.
				base.QueryOperation();
			}
		}

		
		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The separator button has no Tag, so clicks on it end here.
			if( e.Button.Tag == null )
				return;

			switch( e.Button.Tag.ToString() )
			{
					#region 查询
				case "QueryButton":
					QueryButtonOperation( true );
					break; 
					#endregion

					#region 刷新
				case "RefreshButton":
					QueryButtonOperation( false );
					break; 
					#endregion 

					#region 列调
				case "ColsAdjustButton":
					ColsAdjustOperation();
					break; 
					#endregion 

					#region 帮助
				case "SysHelpButton":
					this.OnKeyDown(new KeyEventArgs(Keys.F1));
					break; 
					#endregion 

					#region 退出
				case "ExitButton":
					this.Close();
					break; 
					#endregion 
			}		
		}

		private void ColsAdjustOperation()
		{
			bool isNullCol;
			// FixRows is the header row count that ChangeGridTitle writes into the style data;
			// rows from this index onward hold data.
			int FixRows = Int32.Parse(gridQuery1.StylesData.Rows[0]["FixRows"].ToString());
			// Only header rows means there is no data to judge columns by.
			if(gridQuery1.Rows.Count==FixRows) return;

			// Repainting is suspended while columns are hidden and resized, then restored below.
			gridQuery1.Redraw = false;

			// 调整列操作
			for( int iCol = 0; iCol < this.gridQuery1.Cols.Count; iCol++ )
			{
				isNullCol = true;
				// Example: FixRows 2 and Rows.Count 5 check rows 2 to 4, and the column is hidden
				// only if all three cells are null; columns are only hidden here, never shown
				// again.
				for( int iRow = FixRows/*行标题行数*/; iRow < this.gridQuery1.Rows.Count; iRow++ )
				{
					
					if( gridQuery1[iRow,iCol] != null )
					{
						isNullCol = false;
						break;
					}
				}

				if( isNullCol )
					gridQuery1.Cols[iCol].Visible = false;
				
				gridQuery1.AutoSizeCols();
			}

			gridQuery1.Redraw = true;
			MessageWindow.Show("调整完毕!",StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void PM_SalaryTotalList_Load(object sender, System.EventArgs e)
		{
			// With ShowFormQuery set, the form queries straight away with its existing condition
			// and no dialog.
			if(this.ShowFormQuery)
			{
				this.QueryButtonOperation(false);
				return;
			}
			// 查询操作
			this.QueryButtonOperation( true );
		}
		/// <summary>
		/// 根据选择的方案改变纵表
		/// </summary>
		private void ChangeGridTitle()
		{
			//根据方案查询出横向表头行数;
			DataSet source = new AccessDataSet().CreatInDataSet("PM_ReportScheme_QueryOne" );
			
			// The service takes conditions as Name/Value rows in a table named QueryCondition;
			// here one row carries the selected ReportSchemeCode.
			DataTable tableCondition = new DataTable("QueryCondition" );

			tableCondition.Columns.Add("Name"	);
			tableCondition.Columns.Add("Value" );

			DataRow rowCondition = tableCondition.NewRow();

			rowCondition[0] = "ReportSchemeCode";
			rowCondition[1] = GetQueryConditionValue.GetValue(this.QueryCondition.Tables["QueryCondition"],"ReportSchemeCode");
		
			tableCondition.Rows.Add(rowCondition );
			source.Tables.Add( tableCondition );

			DataSet returnSet = new DataSet();
			// On failure the returned set carries an Exception table whose first message is shown
			// below.
			if(StaticVariable.sZENLEREXWebService.Execute(source, ref returnSet ))
			{
				DataTable dataTable=returnSet.Tables["BillMainDataTable"];

				// When no scheme row comes back, the grid keeps its current header settings.
				if( dataTable.Rows.Count  !=  0 )
				{
					// Both values arrive as text and are parsed; non-numeric text throws here.
					int iFixRows = Int32.Parse(dataTable.Rows[0]["FixRows"].ToString().Trim());
					int iFixRowHeight= Int32.Parse(dataTable.Rows[0]["FixRowHeight"].ToString().Trim());

					this.gridQuery1.StylesData.Rows[0]["FixRows"] = iFixRows;
					this.gridQuery1.StylesData.Rows[0]["FixRowHeight"] = iFixRowHeight;

					// All three header levels get the same text, e.g. a label of 部门 gives 部门编码 for
					// the code column and 部门名称 for the name column.
					for(int i=0;i<this.gridQuery1.StylesDataColmns.Rows.Count;i++)
					{
						if(this.gridQuery1.StylesDataColmns.Rows[i]["ColumnID"].ToString().Trim()=="TotalKey1Code")
						{
							this.gridQuery1.StylesDataColmns.Rows[i]["HeaderText1"]=this.sTotalKey1Name+"编码";
							this.gridQuery1.StylesDataColmns.Rows[i]["HeaderText2"]=this.sTotalKey1Name+"编码";
							this.gridQuery1.StylesDataColmns.Rows[i]["HeaderText3"]=this.sTotalKey1Name+"编码";
						}
						if(this.gridQuery1.StylesDataColmns.Rows[i]["ColumnID"].ToString().Trim()=="TotalKey1Name")
						{
							this.gridQuery1.StylesDataColmns.Rows[i]["HeaderText1"]=this.sTotalKey1Name+"名称";
							this.gridQuery1.StylesDataColmns.Rows[i]["HeaderText2"]=this.sTotalKey1Name+"名称";
							this.gridQuery1.StylesDataColmns.Rows[i]["HeaderText3"]=this.sTotalKey1Name+"名称";
							
						}
					}
					// Applies the edited FixRows, FixRowHeight and header texts to the grid.
					this.gridQuery1.StylesInitialize();
				}
			}
			else
			{
				MessageWindow.Show(
				returnSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
				StaticVariable.MessageBoxTitle,
				System.Windows.Forms.MessageBoxButtons.OK,
				System.Windows.Forms.MessageBoxIcon.Error );
			}

		}
	}
}
