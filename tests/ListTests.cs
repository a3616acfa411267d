/*
 * xUnit tests that drive the salary total list end to end. Ui.Answer queues what the list's
 * condition dialog does when it appears, then the list is shown and its grids and message boxes
 * are read back. Server answers come from Data.xml beside the test binaries, so the expected cells
 * follow that file's rows. Tests run one at a time because Ui's state, the remembered dialog
 * inputs and Data.xml are shared.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.PM;

public class ListTests
{
	static string Dir = AppDomain.CurrentDomain.BaseDirectory;

	// Starts the list; its dialog takes the defaults, then scheme, key and one grid row.
	static PM_SalaryTotalList Open(string scheme, string key, string field, string value)
	{
		// Answer is set up before Show, so the timer is already polling when the dialog opens.
		// Default is pressed first so values remembered from earlier tests don't carry over.
		Ui.Answer(qc =>
		{
			Ui.Click(qc, "DefaultButton");
			Ui.Set(qc, "ReportSchemeCode", scheme);
			Ui.Set(qc, "TotalKey1", key);
			((DataGridView)qc.FindControl("QcInputGrid")).Rows.Add(field, value);
			Ui.Click(qc, "OkButton");
		});
		PM_SalaryTotalList list = new PM_SalaryTotalList();
		// The callers read the grid as soon as Show returns, expecting the dialog to have been
		// answered and the query run by then.
		list.Show();
		return list;
	}

	// Opens a list as a caller would, with conditions the dialog once gave and ShowFormQuery set.
	static PM_SalaryTotalList Preset(string scheme, string key)
	{
		// The first list only supplies a confirmed QueryCondition; its key is replaced afterwards.
		PM_SalaryTotalList list = Open(scheme, "Dept", null, null), preset = new PM_SalaryTotalList();
		list.Close();
		preset.QueryCondition = list.QueryCondition;
		// Row 3 is TotalKey1, going by the condition order QcTests expects: SortCode,
		// ReportSchemeCode, ReportSchemeCodeQC, TotalKey1.
		preset.QueryCondition.Tables[0].Rows[3]["Value"] = key;
		preset.ShowFormQuery = true;
		// With no steps queued, any condition dialog is closed and logged as unexpected, so an
		// empty Messages shows the preset list queried without asking.
		Ui.Answer();
		preset.Show();
		return preset;
	}

	[Fact]
	public void StartOpensDialogThenQueriesTheChosenScheme()
	{
		PM_SalaryTotalList list = Open("0102", "Dept", null, null);
		Assert.Equal("方案分类|报表方案|方案编码|汇总项目\n月度工资|两行表头|0102|部门", Ui.Cells(list, "BrowseRowQueryCondition"));
		// Header rows come first, then one row per department; an empty cell is an amount the data
		// leaves blank.
		Assert.Equal("部门编码|部门名称|基本工资|津贴|加班费\n部门编码|部门名称|应发项目|应发项目|应发项目\n"
			+ "01|财务部|10000|1100|\n02|生产部|4200|300|850.5\n03|销售部|5500|600|", Ui.Cells(list, "gridQuery1"));
		Assert.Empty(Ui.Messages);
		list.Close();
	}

	[Fact]
	public void ClosingTheDialogKeepsThePreviousQuery()
	{
		PM_SalaryTotalList list = Open("0101", "Kind", "部门编码", "02");
		DataSet condition = list.QueryCondition;
		// The dialog is closed without OK, so 查询 must rerun with the very same QueryCondition
		// object.
		Ui.Answer(qc => qc.Close());
		Ui.Press(list, "查询");
		Assert.Same(condition, list.QueryCondition);
		Assert.Equal("人员类别编码|人员类别名称|基本工资|津贴|加班费\n2|生产工人|4200|300|850.5", Ui.Cells(list, "gridQuery1"));
		list.Close();
	}

	[Fact]
	public void RefreshShowsChangedDataWithoutTheDialog()
	{
		PM_SalaryTotalList list = Open("0101", "Dept", "部门编码", "01");
		string data = Path.Combine(Dir, "Data.xml"), text = File.ReadAllText(data);
		// Editing the data between queries shows that 刷新 re-reads it: department 01's base pay
		// goes from 10000 to 11000.
		File.WriteAllText(data, text.Replace(">6000<", ">7000<"));
		Ui.Answer();
		Ui.Press(list, "刷新");
		// The file is restored before asserting, so a failed assertion doesn't leave it changed
		// for later tests.
		File.WriteAllText(data, text);
		Assert.EndsWith("\n01|财务部|11000|1100|", Ui.Cells(list, "gridQuery1"));
		Assert.Empty(Ui.Messages);
		list.Close();
	}

	[Fact]
	public void ColsAdjustHidesEmptyColumnsOnlyWhenThereAreRows()
	{
		PM_SalaryTotalList list = Open("0101", "Dept", "部门编码", "01");
		// 列调 is expected to hide 加班费, whose result cells are all empty, and to report 调整完毕!. With
		// a filter matching no rows, it hides nothing and shows no message.
		Ui.Press(list, "列调");
		Assert.Equal("部门编码|部门名称|基本工资|津贴\n01|财务部|10000|1100", Ui.Cells(list, "gridQuery1"));
		Assert.Equal(new[] { "调整完毕!" }, Ui.Messages);
		list.Close();
		list = Open("0101", "Dept", "部门编码", "09");
		Ui.Press(list, "列调");
		Assert.Equal("部门编码|部门名称|基本工资|津贴|加班费", Ui.Cells(list, "gridQuery1"));
		Assert.Empty(Ui.Messages);
		list.Close();
	}

	[Fact]
	public void HelpOpensTheFormsPageInTheViewer()
	{
		string viewer = Path.Combine(Dir, "viewer.sh");
		// MONO_HELP_VIEWER points at a script that writes its arguments to viewer.sh.out; the loop
		// below waits up to 50 × 100 ms for that file.
		File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > " + viewer + ".out\n");
		System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
		Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
		PM_SalaryTotalList list = Open("0101", "Dept", null, null);
		Ui.Press(list, "帮助");
		for (int i = 0; i < 50 && !File.Exists(viewer + ".out"); i++)
			Thread.Sleep(100);
		Assert.Equal(Path.Combine(Dir, "Help/PM_SalaryTotalList.htm") + "\n", File.ReadAllText(viewer + ".out"));
		list.Close();
	}

	[Fact]
	public void ExitClosesTheWindow()
	{
		PM_SalaryTotalList list = Open("0101", "Dept", null, null);
		Ui.Press(list, "退出");
		Assert.True(list.IsDisposed);
	}

	[Fact]
	public void PresetConditionsQueryAtOnceWithoutTheDialog()
	{
		PM_SalaryTotalList list = Preset("0103", "Kind");
		// Scheme 0103 has three header rows; the rows are totals per staff kind.
		Assert.Equal("编码|名称|基本工资|津贴|加班费\n编码|名称|应发项目|应发项目|应发项目\n编码|名称|元|元|元\n"
			+ "1|管理人员|11500|1400|\n2|生产工人|8200|600|850.5", Ui.Cells(list, "gridQuery1"));
		Assert.Empty(Ui.Messages);
		list.Close();
	}

	[Fact]
	public void ServerRefusalIsShown()
	{
		// Post is not a summary key the server knows, so its refusal message should be the only
		// thing shown.
		Preset("0101", "Post").Close();
		Assert.Equal(new[] { "未知的汇总项目:Post" }, Ui.Messages);
	}
}
