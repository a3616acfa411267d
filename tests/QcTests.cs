/*
 * Tests of the salary condition dialog on its own. Each test opens it after Ui.Answer with no
 * steps, so message boxes are recorded and closed, then sets inputs, clicks buttons and checks the
 * controls and the conditions built.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.PM;
using ZENLEREX.Win.UserControl;

public class QcTests
{
	static PM_SalaryTotalQc Open()
	{
		// Clears Messages and restarts the timer that records and closes message boxes.
		Ui.Answer();
		PM_SalaryTotalQc qc = new PM_SalaryTotalQc();
		qc.Show();
		return qc;
	}

	static object Value(PM_SalaryTotalQc qc, string name)
	{
		return ((InputComboBox)qc.FindControl(name)).Value;
	}

	static int Schemes(PM_SalaryTotalQc qc)
	{
		return ((ComboBox)qc.FindControl("ReportSchemeCode")).Items.Count;
	}

	static DataGridView Grid(PM_SalaryTotalQc qc)
	{
		return (DataGridView)qc.FindControl("QcInputGrid");
	}

	[Fact]
	public void OpensWithTheCategorysSchemesThenWithTheLastConfirmedInputs()
	{
		PM_SalaryTotalQc qc = Open();
		Assert.Equal("01", Value(qc, "SortCode"));
		Assert.Equal(3, Schemes(qc));
		Ui.Click(qc, "DefaultButton");
		Ui.Set(qc, "ReportSchemeCode", "0103");
		Ui.Set(qc, "TotalKey1", "Kind");
		Grid(qc).Rows.Add("人员类别编码", "2");
		Ui.Click(qc, "OkButton");
		// The second dialog should restore what the first confirmed, through the remembered values
		// shared across instances.
		qc = Open();
		Assert.Equal("0103", Value(qc, "ReportSchemeCode"));
		Assert.Equal("Kind", Value(qc, "TotalKey1"));
		Assert.Equal("2", Grid(qc).Rows[0].Cells[1].Value);
		qc.Close();
	}

	[Fact]
	public void CategoryChangeReloadsTheSchemes()
	{
		PM_SalaryTotalQc qc = Open();
		Ui.Set(qc, "SortCode", "02");
		// Category 02 has no schemes, so the scheme box is empty and Value gives "".
		Assert.Equal(0, Schemes(qc));
		Assert.Equal("", Value(qc, "ReportSchemeCode"));
		Ui.Set(qc, "SortCode", "01");
		Assert.Equal(3, Schemes(qc));
		qc.Close();
	}

	[Fact]
	public void DefaultRestoresEveryInput()
	{
		PM_SalaryTotalQc qc = Open();
		Ui.Set(qc, "SortCode", "02");
		Ui.Set(qc, "TotalKey1", "Kind");
		// ReportSchemeCodeQC is a plain input, so it is set through Text.
		qc.FindControl("ReportSchemeCodeQC").Text = "0102";
		Grid(qc).Rows.Add("部门编码", "01");
		Ui.Click(qc, "DefaultButton");
		Assert.Equal("01", Value(qc, "SortCode"));
		Assert.Equal("Dept", Value(qc, "TotalKey1"));
		Assert.Equal(3, Schemes(qc));
		// One row means only the grid's new-row line is left.
		Assert.Equal(1, Grid(qc).Rows.Count);
		qc.Close();
	}

	[Fact]
	public void OkBuildsTheConditionsOrKeepsTheDialogOpen()
	{
		PM_SalaryTotalQc qc = Open();
		Ui.Click(qc, "DefaultButton");
		Ui.Set(qc, "SortCode", "02");
		// Category 02 leaves the required scheme empty, so OK records the first message and the
		// dialog stays open.
		Ui.Click(qc, "OkButton");
		Ui.Set(qc, "SortCode", "01");
		Grid(qc).Rows.Add(null, "01");
		Ui.Click(qc, "OkButton");
		Assert.Equal(new[] { "报表方案不能为空!", "第1行条件未选择字段!" }, Ui.Messages);
		// QueryCondition stays null for as long as OK is refused.
		Assert.Null(qc.QueryCondition);
		Grid(qc).Rows[0].Cells[0].Value = "部门编码";
		Ui.Click(qc, "OkButton");
		// Style inputs come in styles-file order, and the grid condition uses the field Code, so
		// 部门编码 becomes DeptCode.
		Assert.Equal("SortCode=01 ReportSchemeCode=0101 ReportSchemeCodeQC=0101 TotalKey1=Dept DeptCode=01", string.Join(" ",
			qc.QueryCondition.Tables["QueryCondition"].Rows.Cast<DataRow>().Select(row => row["Name"] + "=" + row["Value"])));
		Assert.True(qc.IsDisposed);
	}
}
