/*
 * Scales stored column widths so the visible columns fill the grid's display width, and writes a
 * user's drag back into the stored widths. ResizeDatagridviewColumns keeps visible non-resizable
 * columns at their stored width and stretches the resizable ones by one common factor, returned
 * through dScale. ResizeColumnData uses that same factor to turn a new on-screen width back into
 * stored units, then rebalances the following columns.
 */
using System.Windows.Forms;

namespace BCF_Manager.ControlExtension
{
	public static class DataGridViewExtension
	{
		public static void ResizeDatagridviewColumns(this DataGridView dgv, int[] ColumnWidths,
			ref double dScale, int iColumnForRoundErrors)
		{
			int TotalSizeOfColumns = dgv.DisplayRectangle.Width;
			int TotalSizeOfResizableColumns = 0;

			if (ColumnWidths == null)
				return;

			for (int i = 0; i < dgv.ColumnCount; i++)
			{
				DataGridViewColumn col = dgv.Columns[i];
				if (col.Resizable != DataGridViewTriState.False && col.Visible)
				{
					TotalSizeOfResizableColumns += ColumnWidths[i];
				}
				else if(col.Visible)
				{
					TotalSizeOfColumns -= ColumnWidths[i];
				}
			}
			// When the fixed-width columns take up all the display width, nothing is resized and
			// dScale keeps its previous value.
			if (TotalSizeOfColumns > 0)// Wenn Fenster sehr klein wird, sind die Columns sehr klein!
			{
				// Example: display 600, one fixed column of 100, two resizable columns stored as
				// 200 each: dScale = 500 / 400 = 1.25, so each becomes 250.
				dScale = TotalSizeOfColumns / (double)TotalSizeOfResizableColumns;
				int ColumnWidthSum = 0;
				for (int i = 0; i < dgv.ColumnCount; i++)
				{
					if (dgv.Columns[i].Resizable != DataGridViewTriState.False && dgv.Columns[i].Visible)
					{
						dgv.Columns[i].Width = (int)(ColumnWidths[i] * dScale);
						ColumnWidthSum += dgv.Columns[i].Width;
					}
					else if(dgv.Columns[i].Visible)
					{
						dgv.Columns[i].Width = ColumnWidths[i];
						ColumnWidthSum += dgv.Columns[i].Width;
					}
				}
				// Es kann passieren, dass durch das Runden, die Columns zu breit oder zu klein werden.
				// Also korrigiere gleich noch korrigieren...
				int Differenz = ColumnWidthSum - dgv.DisplayRectangle.Width;
				// Each scaled width is truncated, so the sum can miss the display width. Example:
				// three columns of 100 at a scale of 1.333 become 133 each, 399 in total;
				// Differenz is -1, so the chosen column grows by 1.
				if (Differenz != 0)
				{
					dgv.Columns[iColumnForRoundErrors].Width -= Differenz;
				}
			}
		}

		public static void ResizeColumnData(this DataGridView dgv, int[] ColumnWidths, int iColumn,
			int iNewWidth, int iResizableColumns, double dScale)
		{
			if (iColumn < (iResizableColumns - 1))
			{
				// Divides by dScale so the difference is in stored units, not pixels.
				int WidthDifference = (int)((iNewWidth / dScale) - ColumnWidths[iColumn]);
				// When the column shrinks, the freed width goes entirely to the next column.
				if (WidthDifference < 0)
				{
					ColumnWidths[iColumn] += WidthDifference;
					ColumnWidths[iColumn + 1] -= WidthDifference;
				}
				else
				{
					ColumnWidths[iColumn] += WidthDifference;

					// When the column grows, the extra width is taken from the following columns
					// in order. Each is reduced no further than its MinimumWidth, until the growth
					// is absorbed or the array ends.
					while ((WidthDifference > 0) && (iColumn < (ColumnWidths.Length - 1)))
					{
						iColumn++;
						if (ColumnWidths[iColumn] - dgv.Columns[iColumn].MinimumWidth < WidthDifference)
						{
							int iMinWidth = dgv.Columns[iColumn].MinimumWidth;
							WidthDifference -= ColumnWidths[iColumn] - iMinWidth;
							ColumnWidths[iColumn] = iMinWidth;
						}
						else
						{
							ColumnWidths[iColumn] -= WidthDifference;
							WidthDifference = 0;
						}
					}
				}
			}
		}
	}
}
