/*
 * The grid is found as BrowseRow plus the table name, so the table and its grid must share that
 * name. Columns are then sized to their widest text, and an empty table leaves the grid with no
 * columns.
 */
using System.Data;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

namespace ZENLEREX.Win.Common
{
	public class CommonProcess
	{
		// 在BrowseRow控件中横向显示数据:每个条件一列,上行标题,下行值
		public void BrowseRowData(Control parent, string name, DataSet data)
		{
			C1FlexGrid grid = (C1FlexGrid)CommonFunction.FindControl(parent, "BrowseRow" + name);
			DataTable table = data.Tables[name];
			grid.Rows.Count = 2;
			grid.Rows.Fixed = 1;
			grid.Cols.Count = table.Rows.Count;
			for( int i = 0; i < table.Rows.Count; i++ )
			{
				grid[0, i] = table.Rows[i]["Caption"];
				grid[1, i] = table.Rows[i]["Value"];
			}
			grid.AutoSizeCols();
		}
	}
}
