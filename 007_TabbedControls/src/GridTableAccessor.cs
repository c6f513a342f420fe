/*
 * Adapts a TabbedDataGridView to TableAccessor with cells indexed column first; reads go through
 * GetSafeStringValue, and Rows counts only ActiveRowCount.
 */
using System.Windows.Forms;

namespace TabbedControls
{
    public class GridTableAccessor : TableAccessor
    {
        public TabbedDataGridView TheView { get; private set; }
        public GridTableAccessor(TabbedDataGridView tbg) { TheView = tbg; }
        public override int Columns { get { return TheView.ColumnCount; } }
        public override int Rows { get { return TheView.ActiveRowCount(); } }
        public override string this[int iColumn, int iRow]
        {
            get { return TheView.GetSafeStringValue(iColumn, iRow); }
            set 
            { 
                TheView[iColumn,iRow].Value = value;
                // The written cell is made current first because NotifyCurrentCellDirty marks the
                // current cell; ValidateField takes the row before the column.
                TheView.CurrentCell = TheView[iColumn, iRow];
                TheView.ValidateField(iRow, iColumn);
                TheView.NotifyCurrentCellDirty(true);
            }
        }
        public DataGridViewCell GetCell(int iColumn, int iRow) { return TheView[iColumn, iRow]; }
    }
}
