// Stand-in for Excel's automation interface (Microsoft.Office.Interop.Excel) that hands the work to NPOI.
// Worksheet: one NPOI sheet.

using System;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        internal readonly Workbook Parent;
        internal readonly ISheet Sheet;

        internal Worksheet(Workbook parent, ISheet sheet)
        {
            Parent = parent;
            Sheet = sheet;
        }

        /// <summary>The tab name; NPOI refuses names Excel refuses (empty, too long, ":\/?*[]", taken).</summary>
        public string Name
        {
            get => Sheet.SheetName;
            set
            {
                var book = Parent.Book;
                book.SetSheetName(book.GetSheetIndex(Sheet), value);
            }
        }

        /// <summary>The cells from Cell1 to Cell2, each an A1-style address ("C3"); Cell2 may be missing.</summary>
        public Range get_Range(object Cell1, object Cell2) =>
            Range.Between(this, (string)Cell1, (string)(Workbook.IsMissing(Cell2) ? Cell1 : Cell2));

        /// <summary>Every column of the sheet (Count is 16384 for .xlsx, 256 for .xls); Columns[i] is column i from 1.</summary>
        public Range Columns
        {
            get
            {
                var v = Parent.Book.SpreadsheetVersion;
                return new Range(this, 0, 0, v.MaxRows - 1, v.MaxColumns - 1, Range.Kind.Columns);
            }
        }

        /// <summary>The rectangle from the first to the last cell that exists; A1 alone on an empty sheet.</summary>
        public Range UsedRange
        {
            get
            {
                _ = Parent.Book;        // throws when the workbook is closed
                int r1 = int.MaxValue, c1 = int.MaxValue, r2 = -1, c2 = -1;
                foreach (IRow row in Sheet)
                {
                    if (row.FirstCellNum < 0 || row.LastCellNum <= 0) continue;
                    r1 = Math.Min(r1, row.RowNum);
                    r2 = Math.Max(r2, row.RowNum);
                    c1 = Math.Min(c1, row.FirstCellNum);
                    c2 = Math.Max(c2, row.LastCellNum - 1);
                }
                return r2 < 0 ? new Range(this, 0, 0, 0, 0, Range.Kind.Cells) : new Range(this, r1, c1, r2, c2, Range.Kind.Cells);
            }
        }
    }
}
