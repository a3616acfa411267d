// Stand-in for ComponentOne's C1FlexGrid, which NuGet does not serve: only the members this
// program calls. It keeps its cells and paints them as text, fixed rows shaded, hidden columns left out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	public enum TreeStyleFlags
	{
		None
	}

	public class GridTree
	{
		public TreeStyleFlags Style;
	}

	public class Row
	{
		public int Height = -1;
		internal Hashtable Cells = new Hashtable();
	}

	public class Column
	{
		public bool Visible = true;
		public int Width = 80;
	}

	public class GridItems<T> where T : new()
	{
		private List<T> items = new List<T>();
		private Control owner;
		public int Fixed;
		public int DefaultSize = 18;

		internal GridItems(Control owner)
		{
			this.owner = owner;
		}

		public int Count
		{
			get { return this.items.Count; }
			set
			{
				while( this.items.Count < value )
					this.items.Add(new T());
				this.items.RemoveRange(value, this.items.Count - value);
				this.owner.Invalidate();
			}
		}

		public T this[int index]
		{
			get { return this.items[index]; }
		}
	}

	public class C1FlexGrid : Control, ISupportInitialize
	{
		public GridItems<Row> Rows;
		public GridItems<Column> Cols;
		public GridTree Tree = new GridTree();
		private bool redraw = true;

		public C1FlexGrid()
		{
			this.Rows = new GridItems<Row>(this);
			this.Cols = new GridItems<Column>(this);
			this.BackColor = SystemColors.Window;
		}

		public object this[int row, int col]
		{
			get { return this.Rows[row].Cells[this.Cols[col]]; }
			set
			{
				this.Rows[row].Cells[this.Cols[col]] = value;
				this.Invalidate();
			}
		}

		public bool Redraw
		{
			get { return this.redraw; }
			set
			{
				this.redraw = value;
				this.Invalidate();
			}
		}

		public void AutoSizeCols()
		{
			for( int c = 0; c < this.Cols.Count; c++ )
			{
				int width = 20;
				for( int r = 0; r < this.Rows.Count; r++ )
					width = Math.Max(width, TextRenderer.MeasureText(Convert.ToString(this[r, c]), this.Font).Width + 8);
				this.Cols[c].Width = width;
			}
			this.Invalidate();
		}

		public void BeginInit()
		{
			this.Redraw = false;
		}

		public void EndInit()
		{
			this.Redraw = true;
		}

		/// <summary>
		/// Paints every row from the top edge with no scroll bars, selection or in-place editing.
		/// C1FlexGrid itself scrolls rows that don't fit and lets the user select and edit cells.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if( !this.redraw )
				return;
			int y = 0;
			for( int r = 0; r < this.Rows.Count; r++ )
			{
				int height = this.Rows[r].Height > 0 ? this.Rows[r].Height : this.Rows.DefaultSize;
				int x = 0;
				for( int c = 0; c < this.Cols.Count; c++ )
				{
					if( !this.Cols[c].Visible )
						continue;
					Rectangle cell = new Rectangle(x, y, this.Cols[c].Width, height);
					if( r < this.Rows.Fixed )
						e.Graphics.FillRectangle(SystemBrushes.Control, cell);
					e.Graphics.DrawRectangle(SystemPens.ControlDark, cell);
					TextRenderer.DrawText(e.Graphics, Convert.ToString(this[r, c]), this.Font, cell, this.ForeColor, TextFormatFlags.VerticalCenter);
					x += cell.Width;
				}
				y += height;
			}
		}
	}
}
