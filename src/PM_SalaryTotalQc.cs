/*
 * A query-condition dialog for the salary-total list. Picking a value in the SortCode combo loads
 * the matching report schemes from the web service into the ReportSchemeCode combo. On load, if no
 * scheme is picked, it loads that list and reselects the scheme saved in the ReportSchemeCodeQC
 * control. OK writes the chosen scheme into ReportSchemeCodeQC and builds the conditions. It then
 * attaches a copy of the earlier conditions as LimitQueryCondition and closes. Restoring defaults
 * suspends scheme reloading and reloads once when the restore ends.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.PM
{
	public class PM_SalaryTotalQc : ZENLEREX.Win.Frm.FrmQueryConditionInput
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		// 报表方案改变标志
		private bool bReportSchemeChange = true;


		/// <summary>
		/// 构造函数
		/// </summary>
		public PM_SalaryTotalQc()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// OkButton
			// 
			this.OkButton.Name = "OkButton";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// DefaultButton
			// 
			this.DefaultButton.Name = "DefaultButton";
			this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
			// 
			// PM_SalaryTotalQc
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(346, 229);
			this.InputControlsStylesCode = "PM_SalaryTotalQc";
			this.Name = "PM_SalaryTotalQc";
			this.QcInputGridName = "QcInputGrid";
			this.StateExplain = false;
			this.InputComboBoxSelectedIndexChanged += new System.EventHandler(this.PM_SalaryTotalQc_InputComboBoxSelectedIndexChanged);
			this.Load += new System.EventHandler(this.PM_SalaryTotalQc_Load);

		}
		#endregion

		private void DefaultButton_Click(object sender, System.EventArgs e)
		{
			// 开始恢复
			this.bReportSchemeChange = false;
			this.InputControlResume();

			//表格设为默认，以刷新（查删增改）
			ZENLEREX.Win.UserControl.GridInput gridQC=this.FindControl(this.QcInputGridName) as ZENLEREX.Win.UserControl.GridInput;
			gridQC.GridResume();

			this.bReportSchemeChange = true;
			// 结束恢复

			this.FindReportSchemeCode();
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// 将选择的报表方案写入查询条件控件
			InputComboBox schemeBox=(InputComboBox)this.FindControl("ReportSchemeCode");
			// An empty value or the text "null" leaves ReportSchemeCodeQC with its earlier scheme.
			if(schemeBox.Value.ToString()!="null" && schemeBox.Value.ToString()!="")
				this.FindControl("ReportSchemeCodeQC").Text=schemeBox.Value.ToString().Trim();

			// When building fails, the dialog stays open and QueryCondition is left as it was.
			if(!this.CreateGridQueryCondition()) return;
			
			// 检查并保留原来的限定查询条件
			DataTable limitCondition;
			if( this.QueryCondition != null )
			{
				// A copy of the conditions held before this OK is renamed, since one DataSet
				// cannot hold two tables named QueryCondition.
				limitCondition = this.QueryCondition.Tables["QueryCondition"].Copy();
				limitCondition.TableName = "LimitQueryCondition";
			}
			else
			{
				limitCondition = new DataTable("LimitQueryCondition");
			}

			//生成查询条件字符串
			if(!this.CreateQueryConditionString()) return;

			// 保存录入查询条件
			if( QueryCondition != null )
				QueryCondition.Tables.Add(limitCondition);

			this.Close();
		}

		private void PM_SalaryTotalQc_Load(object sender, System.EventArgs e)
		{
			InputComboBox schemeBox=(InputComboBox)this.FindControl("ReportSchemeCode");

			// A scheme already in the combo is kept; only an empty one triggers loading and
			// reselection.
			if(schemeBox.Value.ToString().Trim()=="")
			{
				FindReportSchemeCode();
				// Reselection happens after the list is loaded, so the saved code can match one of
				// its entries.
				if(this.FindControl("ReportSchemeCodeQC").Text.Trim()!="null"&& this.FindControl("ReportSchemeCodeQC").Text.Trim()!="")
				schemeBox.Value=this.FindControl("ReportSchemeCodeQC").Text.Trim();
			}
		}

		private void PM_SalaryTotalQc_InputComboBoxSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// 选择的报表方案分类改变，重新加载报表方案
			InputComboBox comboBox=(InputComboBox)sender;
			// Only SortCode changes reload the scheme list; other combos are ignored.
			if(comboBox.Name.ToString().Trim()=="SortCode")
				FindReportSchemeCode();
		}
		
		private void FindReportSchemeCode()
		{
			if(!this.bReportSchemeChange) return;
			InputComboBox sortBox=(InputComboBox)this.FindControl("SortCode");
			// Without a sort code the scheme list is left as it is.
			if(sortBox.Value.ToString().Trim()=="")  return;

			DataSet source = new AccessDataSet().CreatInDataSet("PM_ReportScheme_QuerySome" );
			DataTable tableCondition = new DataTable("QueryCondition" );
			tableCondition.Columns.Add("Name"	);
			tableCondition.Columns.Add("Value" );

			DataRow rowCondition = tableCondition.NewRow();
			rowCondition [0] = "SortCode";	
			rowCondition[1] = sortBox.Value.ToString().Trim();
		
			tableCondition.Rows.Add(rowCondition);

			rowCondition = tableCondition.NewRow();
			rowCondition [0] = "ReportType";	
			rowCondition[1] = "02";
		
			tableCondition.Rows.Add(rowCondition);

			source.Tables.Add( tableCondition );
			DataSet returnSet = new DataSet();
			if( StaticVariable.sZENLEREXWebService.Execute( source, ref returnSet ) )
			{
				InputComboBox sbox=(InputComboBox)CommonFunction.FindControl(this,"ReportSchemeCode");
				sbox.DisplayMember="Name";
				sbox.ValueMember="Code";
				
				DataTable returnTable = returnSet.Tables["ReturnTable"];
				
				// Columns are renamed to match the DisplayMember and ValueMember set above.
				returnTable.Columns["ReportSchemeName"].ColumnName = "Name";
				returnTable.Columns["ReportSchemeCode"].ColumnName = "Code";

				// A null DataSource empties the combo when the sort has no schemes.
				if( returnTable.Rows.Count == 0 )
					sbox.DataSource = null;
				else
				{
					sbox.DataSource = returnTable.DefaultView;
				}
			}
			else
			{
				MessageWindow.Show(
					returnSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
					StaticVariable.MessageBoxTitle,
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
			
		}
	}
}
