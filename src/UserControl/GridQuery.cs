/*
 * Result grid laid out from two style tables. The first row of StylesData gives the header row
 * count and height. Each StylesDataColmns row gives one column, with its ColumnID and one
 * HeaderTextN per header row; for example, FixRows 2 reads HeaderText1 and HeaderText2.
 */
using System;
using System.Data;

using C1.Win.C1FlexGrid;

namespace ZENLEREX.Win.UserControl
{
	public class GridQuery : C1FlexGrid
	{
		public DataTable StylesData;
		public DataTable StylesDataColmns;

		// 按样式重新布置表格:每个ColumnID一列,FixRows行表头,无数据行
		public void StylesInitialize()
		{
			int fixRows = Int32.Parse(this.StylesData.Rows[0]["FixRows"].ToString());
			// Counts drop to zero first, so cells from the earlier layout are discarded before the
			// new rows are created.
			this.Rows.Count = 0;
			this.Rows.Count = fixRows;
			this.Rows.Fixed = fixRows;
			this.Cols.Count = 0;
			this.Cols.Count = this.StylesDataColmns.Rows.Count;
			for( int r = 0; r < fixRows; r++ )
			{
				this.Rows[r].Height = Int32.Parse(this.StylesData.Rows[0]["FixRowHeight"].ToString());
				for( int c = 0; c < this.Cols.Count; c++ )
					this[r, c] = this.StylesDataColmns.Rows[c]["HeaderText" + (r + 1)];
			}
		}

		// 按ColumnID将结果表放在表头行之下,DBNull为空单元格
		public void ShowData(DataTable table)
		{
			this.Rows.Count = this.Rows.Fixed;
			this.Rows.Count = this.Rows.Fixed + table.Rows.Count;
			for( int c = 0; c < this.Cols.Count; c++ )
			{
				string columnID = this.StylesDataColmns.Rows[c]["ColumnID"].ToString().Trim();
				// If the result has no column matching a ColumnID, that grid column stays blank.
				for( int r = 0; table.Columns.Contains(columnID) && r < table.Rows.Count; r++ )
				{
					if( table.Rows[r][columnID] != DBNull.Value )
						this[this.Rows.Fixed + r, c] = table.Rows[r][columnID];
				}
			}
		}
	}
}
