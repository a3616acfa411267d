/*
 * Test helpers that answer modal windows from a WinForms timer. Each new modal form either runs
 * the next queued step as a condition dialog, or has its text read through a private msgbox_text
 * field and is closed. Set, Click and Press drive controls as a user would. Cells flattens a
 * grid's visible cells into text for comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.UserControl;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each dialog that opens gets the next step; message boxes are read and closed, so is a dialog with no step left.
static class Ui
{
	public static List<string> Messages = new List<string>();
	static Timer timer;

	public static void Answer(params Action<FrmQueryConditionInput>[] actions)
	{
		// Only one timer is live; disposing the old one keeps an earlier test's steps off new
		// dialogs.
		if (timer != null)
			timer.Dispose();
		Messages.Clear();
		Queue<Action<FrmQueryConditionInput>> steps = new Queue<Action<FrmQueryConditionInput>>(actions);
		List<Form> seen = new List<Form>();
		// Ticks run on the UI thread, even inside a modal dialog's message loop, which is how
		// steps reach a dialog while the call that opened it is blocked.
		timer = new Timer { Interval = 50 };
		timer.Tick += delegate
		{
			// seen keeps a form from being handled twice, for example a dialog still open after
			// its step.
			Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !seen.Contains(f));
			if (form == null)
				return;
			seen.Add(form);
			FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			// A modal form without msgbox_text is taken to be a condition dialog; once the steps
			// run out, it is closed and logged as unexpected.
			if (text == null && steps.Count > 0)
				steps.Dequeue()((FrmQueryConditionInput)form);
			else
			{
				Messages.Add(text == null ? "unexpected dialog" : (string)text.GetValue(form));
				form.Close();
			}
		};
		timer.Start();
	}

	public static void Set(FrmQueryConditionInput qc, string name, string value)
	{
		((InputComboBox)qc.FindControl(name)).Value = value;
	}

	public static void Click(FrmQueryConditionInput qc, string name)
	{
		((Button)qc.FindControl(name)).PerformClick();
	}

	public static void Press(Form form, string text)
	{
		ToolBar bar = form.Controls.OfType<ToolBar>().Single();
		// OnButtonClick is protected, so it is invoked by reflection to raise ButtonClick as a
		// real click would; the button is picked by its Text.
		typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar,
			new object[] { new ToolBarButtonClickEventArgs(bar.Buttons.Cast<ToolBarButton>().Single(b => b.Text == text)) });
	}

	// The shown cells: a line a row, hidden columns left out.
	public static string Cells(Form form, string name)
	{
		// Unset cells come through as null and join as empty text.
		C1FlexGrid grid = (C1FlexGrid)form.Controls.Find(name, true)[0];
		return string.Join("\n", Enumerable.Range(0, grid.Rows.Count).Select(r =>
			string.Join("|", Enumerable.Range(0, grid.Cols.Count).Where(c => grid.Cols[c].Visible).Select(c => grid[r, c]))));
	}
}
