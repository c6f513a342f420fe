// Stand-in for Excel's automation interface (Microsoft.Office.Interop.Excel) that hands the work to NPOI.
// Range: a rectangle of cells of one sheet; values and formats go straight into the NPOI cells.

using System;
using System.Collections.Generic;
using System.Globalization;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        internal enum Kind { Cells, Rows, Columns }

        private readonly Worksheet ws;
        private readonly int r1, c1, r2, c2;    // 0-based, inclusive
        private readonly Kind kind;             // what Count and this[] count: cells, rows or columns

        internal Range(Worksheet ws, int r1, int c1, int r2, int c2, Kind kind)
        {
            this.ws = ws;
            this.r1 = r1; this.c1 = c1; this.r2 = r2; this.c2 = c2;
            this.kind = kind;
        }

        /// <summary>The cells from the A1-style address cell1 to cell2 ("C3", "$C$3").</summary>
        internal static Range Between(Worksheet ws, string cell1, string cell2)
        {
            ParseCell(ws, cell1, out int ar1, out int ac1);
            ParseCell(ws, cell2, out int br1, out int bc1);
            return new Range(ws, Math.Min(ar1, br1), Math.Min(ac1, bc1), Math.Max(ar1, br1), Math.Max(ac1, bc1), Kind.Cells);
        }

        /// <summary>"AB12" or "$AB$12" to row 11, column 27.</summary>
        private static void ParseCell(Worksheet ws, string a1, out int row, out int col)
        {
            var s = a1.Trim().Replace("$", "").ToUpperInvariant();
            int i = 0, c = 0, r = 0;
            while (i < s.Length && s[i] >= 'A' && s[i] <= 'Z') c = c * 26 + (s[i++] - 'A' + 1);
            int digits = i;
            while (i < s.Length && s[i] >= '0' && s[i] <= '9') r = r * 10 + (s[i++] - '0');
            var v = ws.Parent.Book.SpreadsheetVersion;
            if (digits == 0 || i == digits || i != s.Length || c > v.MaxColumns || r < 1 || r > v.MaxRows)
                throw new ArgumentException("Bad cell address '" + a1 + "'.");
            row = r - 1;
            col = c - 1;
        }

        /// <summary>The first row and column of the range, from 1.</summary>
        public int Row => r1 + 1;
        public int Column => c1 + 1;

        /// <summary>Rows for Rows, columns for Columns.</summary>
        public int Count => kind == Kind.Rows ? r2 - r1 + 1 : c2 - c1 + 1;

        /// <summary>The same cells, counted by row.</summary>
        public Range Rows => new Range(ws, r1, c1, r2, c2, Kind.Rows);

        /// <summary>The same cells, counted and indexed by column.</summary>
        public Range Columns => new Range(ws, r1, c1, r2, c2, Kind.Columns);

        /// <summary>From 1: the Index-th column of Columns.</summary>
        public Range this[int Index]
        {
            get
            {
                if (kind != Kind.Columns || Index < 1) throw new ArgumentOutOfRangeException(nameof(Index), Index, "Columns are indexed from 1.");
                return new Range(ws, r1, c1 + Index - 1, r2, c1 + Index - 1, Kind.Cells);
            }
        }

        internal Workbook Book => ws.Parent;
        private ISheet Sheet => ws.Sheet;

        /// <summary>Every cell of the range, made where it does not exist yet.</summary>
        internal IEnumerable<ICell> MakeCells()
        {
            _ = ws.Parent.Book;     // throws when the workbook is closed
            for (int r = r1; r <= r2; r++)
            {
                var row = Sheet.GetRow(r) ?? Sheet.CreateRow(r);
                for (int c = c1; c <= c2; c++) yield return row.GetCell(c) ?? row.CreateCell(c);
            }
        }

        // ---- values ----

        /// <summary>
        /// The value of the top left cell as Excel gives it: a double, string, bool, DateTime
        /// (date-formatted numbers) or null (empty).
        /// </summary>
        public object get_Value(object RangeValueDataType = null)
        {
            CheckDataType(RangeValueDataType);
            var cell = Sheet.GetRow(r1)?.GetCell(c1);
            if (cell == null) return null;
            var type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    if (DateUtil.IsCellDateFormatted(cell)) return DateUtil.GetJavaDate(cell.NumericCellValue);
                    return cell.NumericCellValue;
                case CellType.String: return cell.StringCellValue;
                case CellType.Boolean: return cell.BooleanCellValue;
                default: return null;
            }
        }

        /// <summary>Puts the value into every cell as text; null empties the cells.</summary>
        public void set_Value(object RangeValueDataType, object value)
        {
            CheckDataType(RangeValueDataType);
            foreach (var cell in MakeCells())
            {
                if (value == null) cell.SetBlank();
                else cell.SetCellValue(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        private static void CheckDataType(object type)
        {
            if (!Workbook.IsMissing(type) && !(type is XlRangeValueDataType t && t == XlRangeValueDataType.xlRangeValueDefault))
                throw new NotSupportedException("The Excel stand-in reads and writes only xlRangeValueDefault.");
        }

        // ---- layout and formats ----

        /// <summary>Width in Excel's units (characters).</summary>
        public object ColumnWidth
        {
            set
            {
                _ = ws.Parent.Book;
                double w = Convert.ToDouble(value, CultureInfo.InvariantCulture) * 256.0;
                for (int c = c1; c <= c2; c++) Sheet.SetColumnWidth(c, w);
            }
        }

        /// <summary>Fits the width of the columns to their contents.</summary>
        public object AutoFit()
        {
            _ = ws.Parent.Book;
            int last = -1;
            foreach (IRow row in Sheet) last = Math.Max(last, row.LastCellNum - 1);
            for (int c = c1; c <= Math.Min(c2, last); c++) Sheet.AutoSizeColumn(c);
            return true;
        }

        public Font Font => new Font(this);
        public Interior Interior => new Interior(this);
        public Borders Borders => new Borders(this);
    }

    public class Font
    {
        private readonly Range range;
        internal Font(Range range) { this.range = range; }

        /// <summary>Every cell of the range.</summary>
        public object Bold
        {
            set
            {
                bool bold = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                foreach (var cell in range.MakeCells()) range.Book.SetBold(cell, bold);
            }
        }
    }

    public class Interior
    {
        private readonly Range range;
        internal Interior(Range range) { this.range = range; }

        /// <summary>Solid fill of every cell of the range, as an OLE colour, 0x00BBGGRR.</summary>
        public object Color
        {
            set
            {
                int ole = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                foreach (var cell in range.MakeCells()) range.Book.SetFill(cell, ole);
            }
        }
    }

    public class Borders
    {
        private readonly Range range;
        internal Borders(Range range) { this.range = range; }

        /// <summary>xlContinuous puts thin lines around every cell of the range.</summary>
        public object LineStyle
        {
            set
            {
                if ((XlLineStyle)Convert.ToInt32(value, CultureInfo.InvariantCulture) != XlLineStyle.xlContinuous)
                    throw new NotSupportedException("The Excel stand-in draws only xlContinuous borders.");
                foreach (var cell in range.MakeCells()) range.Book.SetBorders(cell);
            }
        }
    }
}
