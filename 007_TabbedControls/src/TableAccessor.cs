using System.Collections.Generic;

namespace TabbedControls
{
    /// <summary>
    /// A cell position in a table, column first.
    /// </summary>
    public class TablePosition
    {
        public TablePosition(int column, int row) { Column = column; Row = row; }
        public int Column { get; private set; }
        public int Row { get; private set; }
    }

    /// <summary>
    /// Column and row access to a table of strings, for find and replace over grids and datasets.
    /// </summary>
    public abstract class TableAccessor
    {
        public abstract int Columns { get; }
        public abstract int Rows { get; }
        public abstract string this[int iColumn, int iRow] { get; set; }

        public int Count { get { return Columns * Rows; } }

        public string this[TablePosition tpos]
        {
            get { return this[tpos.Column, tpos.Row]; }
            set { this[tpos.Column, tpos.Row] = value; }
        }

        /// <summary>
        /// Walks the cells row by row from last, wrapping round past the end, up to (not including)
        /// start; the whole table when the two are the same. A negative column index walks every
        /// column, otherwise only that column.
        /// </summary>
        public IEnumerable<TablePosition> EnumerateTable(TablePosition start, TablePosition last, int columnIndex)
        {
            bool bAll = columnIndex < 0;
            int cCols = bAll ? Columns : 1;
            int cCells = cCols * Rows;
            if (cCells < 1)
                yield break;
            int iFirst = Ordinal(last, bAll, cCols, cCells);
            int cSteps = (Ordinal(start, bAll, cCols, cCells) - iFirst + cCells - 1) % cCells + 1;
            for (int k = 0; k < cSteps; ++k)
            {
                int i = (iFirst + k) % cCells;
                yield return new TablePosition(bAll ? i % cCols : columnIndex, i / cCols);
            }
        }

        static int Ordinal(TablePosition tpos, bool bAll, int cCols, int cCells)
        {
            int i = tpos.Row * cCols + (bAll ? tpos.Column : 0);
            return (i % cCells + cCells) % cCells;
        }
    }
}
