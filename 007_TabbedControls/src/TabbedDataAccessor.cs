/*
 * Exposes TabbedData as a TableAccessor: Columns counts Fields and Rows counts Data, and cells
 * index Data by row then column although callers pass the column first.
 */
using System.Windows.Forms;

using TabbedDataHandler;

namespace TabbedControls
{
    public class TabbedDataAccessor : TableAccessor
    {
        public TabbedData TheData { get; private set; }
        public TabbedDataAccessor(TabbedData tbd) { TheData = tbd;  }
        public override int Columns { get { return TheData.Fields.Count; } }
        public override int Rows { get { return TheData.Data.Count; } }
        public override string this[int iColumn, int iRow]
        {
            get { return TheData.Data[iRow][iColumn]; }
            set { TheData.Data[iRow][iColumn] = value; }
        }
    }
}
