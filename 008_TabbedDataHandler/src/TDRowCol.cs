using ZenraTra.General;

namespace TabbedDataHandler
{
    /// <summary>
    /// TDRowCol - an accessor that specifies a unique location in a TabbedData object
    /// </summary>
    public class TDRowCol : RowColAccessor<TabbedData, string>
    {
        /// <summary>
        /// the source dataset is maintainded by the base. 
        /// </summary>
        public TabbedData Dataset => Limiter as TabbedData;

        public TDRowCol(TabbedData tbd) : base(tbd) { }

        public TDRowCol(TabbedData tbd, int row, int col) : this(tbd)
        {
            Row = row;
            Col = col;
        }

        /// <summary>
        /// initialize the cell with a standard rowcol object
        /// </summary>
        /// <param name="tbd"></param>
        /// <param name="rc"></param>
        public TDRowCol(TabbedData tbd, RowCol rc) : this(tbd)
        {
            Row = rc.Row;
            Col = rc.Col;
        }

        /// <summary>
        /// array indexing for TabbedData, 
        /// </summary>
        public override string Value // object at indicated position
        {
            // Reads and writes through the dataset's indexer using this accessor's row and column.
            get => Dataset[this];
            set => Dataset[this] = value;
        }
    }
}
