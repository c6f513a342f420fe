// Stand-in for Excel's automation interface (Microsoft.Office.Interop.Excel) that hands the work to NPOI.
// Only the enumeration values the callers use, with Excel's own numbers.

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode
    {
        xlExclusive = 3,
    }

    public enum XlRangeValueDataType
    {
        xlRangeValueDefault = 10,
    }

    public enum XlLineStyle
    {
        xlContinuous = 1,
    }
}
