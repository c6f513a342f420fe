namespace ZenraTra.General
{
    /// <summary>
    /// Gives the half-open [low, high) row and column ranges of a grid; Version changes whenever
    /// those ranges change.
    /// </summary>
    public interface IRowColLimiter
    {
        void ColumnLimits(out int iLow, out int iHigh);

        void RowLimits(out int iLow, out int iHigh);

        int Version { get; }
    }
}
