/*
 * Runs a PM_SalaryTotalList window as the main form on the single-threaded apartment thread that
 * Windows Forms needs.
 */
using System;
using System.Windows.Forms;

namespace ZENLEREX.Client.PM
{
	public class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new PM_SalaryTotalList());
		}
	}
}
