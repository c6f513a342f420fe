/*
 * ListViewLimiter reports a ListView's column and item counts as row and column bounds. LVRowCol
 * pairs those bounds with a row and column index to read or write one subitem's text.
 * ListViewHelper's extension methods turn horizontal positions and mouse points into cells, and
 * they only do real work in Details view.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZenraTra.General;


namespace ZenraTra.Forms
{
    /// <summary>
    /// Each call reads the live counts, so adding or removing items or columns changes the bounds
    /// right away.
    /// </summary>
    public class ListViewLimiter : RowColLimiter
    {
        public ListView View { get; set; }

        public ListViewLimiter(ListView lvw)
        {
            View = lvw;
        }

        public override void ColumnLimits(out int iLow, out int iHigh)
        {
            iLow = 0;   // LISTVIEWs start at 0
            iHigh = View.Columns.Count;
        }

        public override void RowLimits(out int iLow, out int iHigh)
        {
            iLow = 0;   // LISTVIEWs start at 0
            iHigh = View.Items.Count;
        }

        /// <summary>
        /// The version is a constant 0.
        /// </summary>
        public override int Version { get => 0; }
    }

    /// <summary>
    /// A RowColAccessor that takes a "limiter" capable of checking
    /// if the Row/Col is within accepted bounds.  The limiter is of the
    /// ListViewLimiter variety.  Note that this uses indexes.
    /// </summary>
    public class LVRowCol : RowColAccessor<ListViewLimiter, string>
    {
        public LVRowCol(ListView lvw) : base(new ListViewLimiter(lvw)) { }

        public LVRowCol(ListView lvw, int row, int col) : this(lvw) { Row = row; Col = col; }

        public LVRowCol(ListView lvw, RowCol rc) : this(lvw) { Row = rc.Row; Col = rc.Col; }

        /// <summary>
        /// Casts the inherited limiter back to reach the ListView given to the constructor.
        /// </summary>
        public ListView View => ((ListViewLimiter)Limiter).View;

        public override string Value
        {
            get 
            {   
                // Throws when IsValid fails instead of letting the indexers below fail.
                // SubItems[0] is the item's own text, so column 0 reads the first column.
                if (!IsValid()) throw new System.ApplicationException("LVRowCol out of bounds (get)."); 
                ListViewItem lvi = View.Items[Row]; 
                ListViewItem.ListViewSubItem si = lvi.SubItems[Col];
                string result = si.Text;
                return result;
            }
            set
            {
                if (!IsValid()) throw new System.ApplicationException("LVRowCol out of bounds (set)."); 
                ListViewItem lvi = View.Items[Row]; 
                ListViewItem.ListViewSubItem si = lvi.SubItems[Col];
                si.Text = value;
            }
        }
    }


    public static class ListViewHelper
    {

        /// <summary>
        /// Calculates the horizontal scroll offset.
        /// </summary>
        /// <param name="lvw"></param>
        /// <returns></returns>
        public static int SideScrollOffset(this ListView lvw)
        {
            // Any view other than Details returns 0, so callers get no offset there.
            if (lvw.View != View.Details) return 0;
            if (lvw.Items.Count == 0) return 0;

            // The first item's left edge moves with horizontal scrolling, so it serves as the
            // scroll offset for every column.
            ListViewItem lvi = lvw.Items[0];
            return lvi.Bounds.Left;
        }

        /// <summary>
        /// Fetches the column's horizontal offset.
        /// </summary>
        /// <param name="lvw"></param>
        /// <param name="iCol"></param>
        /// <returns></returns>
        public static int ColumnOffset(this ListView lvw, int iCol)
        {
            if (lvw.View != View.Details) return 0;

            int nx = 0;
            // Clamps iCol into 0 to Count-1. With no columns iCol becomes -1, the loop is skipped
            // and only the scroll offset comes back.
            if (iCol >= lvw.Columns.Count) iCol = lvw.Columns.Count - 1;
            else if (iCol < 0) iCol = 0;
            
            // Sums the widths of the columns left of iCol. For widths 50, 80 and 60 with iCol 2,
            // that gives 130 plus the scroll offset.
            for (int i = 0; i < iCol; i++)
            {
                ColumnHeader ch = lvw.Columns[i];
                nx += ch.Width;
            }
            return nx + SideScrollOffset(lvw);
        }

        public static LVRowCol CellFromPoint(this ListView lvw, Point ptCtl)
        {
            // Returns null outside Details view, not an invalid cell.
            if (lvw.View != View.Details) return null;

            int ncol = 0;
            int xoff = SideScrollOffset(lvw);
            int ncurcol = -1;
            // Adds widths until a column's right edge passes X. With no scroll and widths 50 and
            // 80, X=60 gives 50 after column 0 and 130 after column 1, so column 1 is chosen. A
            // point right of all columns leaves -1.
            while (ncol < lvw.Columns.Count)
            {
                ColumnHeader ch = lvw.Columns[ncol];
                xoff += ch.Width;
                if (xoff > ptCtl.X)
                {
                    ncurcol = ncol;
                    break;
                }
                ncol++;
            }

            int nrow = 0;
            int ncurrow = -1;
            Rectangle rBounds = new Rectangle();
            while (nrow < lvw.Items.Count)
            {
                ListViewItem lvi = lvw.Items[nrow];
                rBounds = lvi.Bounds;
                // Top is inclusive and Bottom exclusive, so a Y on a row's top line matches that
                // row, not the one above.
                if (rBounds.Top <= ptCtl.Y && (rBounds.Bottom > ptCtl.Y))
                {
                    ncurrow = nrow;
                    break;
                }
                nrow++;
            }

            // Row or column may be -1 when the point misses, so check IsValid before using Value.
            LVRowCol result = new LVRowCol(lvw, ncurrow, ncurcol);
            return result;
        }
    }
}
