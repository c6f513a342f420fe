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

        internal static Range Between(Worksheet ws, object cell1, object cell2)
        {
            Corners(ws, cell1, out int ar1, out int ac1, out int ar2, out int ac2);
            if (!Workbook.IsMissing(cell2))
            {
                Corners(ws, cell2, out int br1, out int bc1, out int br2, out int bc2);
                ar1 = Math.Min(ar1, br1); ac1 = Math.Min(ac1, bc1);
                ar2 = Math.Max(ar2, br2); ac2 = Math.Max(ac2, bc2);
            }
            return new Range(ws, ar1, ac1, ar2, ac2, Kind.Cells);
        }

        private static void Corners(Worksheet ws, object cell, out int r1, out int c1, out int r2, out int c2)
        {
            if (cell is Range rng && rng.ws == ws)
            {
                r1 = rng.r1; c1 = rng.c1; r2 = rng.r2; c2 = rng.c2;
                return;
            }
            if (!(cell is string address))
                throw new ArgumentException("A range is given by an A1-style address or a Range of the same sheet.");
            var parts = address.Split(':');
            if (parts.Length > 2) throw new ArgumentException("Bad cell address '" + address + "'.");
            ParseCell(ws, parts[0], out r1, out c1);
            if (parts.Length == 1) { r2 = r1; c2 = c1; }
            else ParseCell(ws, parts[1], out r2, out c2);
            if (r2 < r1) { var t = r1; r1 = r2; r2 = t; }
            if (c2 < c1) { var t = c1; c1 = c2; c2 = t; }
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

        /// <summary>Cells for a Range, Rows for Rows, columns for Columns.</summary>
        public int Count =>
            kind == Kind.Rows ? r2 - r1 + 1 :
            kind == Kind.Columns ? c2 - c1 + 1 :
            (r2 - r1 + 1) * (c2 - c1 + 1);

        /// <summary>The first row and column of the range, from 1.</summary>
        public int Row => r1 + 1;
        public int Column => c1 + 1;

        /// <summary>The same cells, counted and indexed by row.</summary>
        public Range Rows => new Range(ws, r1, c1, r2, c2, Kind.Rows);

        /// <summary>The same cells, counted and indexed by column.</summary>
        public Range Columns => new Range(ws, r1, c1, r2, c2, Kind.Columns);

        /// <summary>
        /// From 1: the Index-th column of Columns, row of Rows, or cell of a Range (row after row,
        /// going on below the range as in Excel).
        /// </summary>
        public Range this[int Index]
        {
            get
            {
                if (Index < 1) throw new ArgumentOutOfRangeException(nameof(Index), Index, "Indexes start at 1.");
                int i = Index - 1;
                if (kind == Kind.Columns) return new Range(ws, r1, c1 + i, r2, c1 + i, Kind.Cells);
                if (kind == Kind.Rows) return new Range(ws, r1 + i, c1, r1 + i, c2, Kind.Cells);
                int width = c2 - c1 + 1;
                return new Range(ws, r1 + i / width, c1 + i % width, r1 + i / width, c1 + i % width, Kind.Cells);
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

        /// <summary>The top left cell, or null when it does not exist.</summary>
        internal ICell FirstCell
        {
            get
            {
                _ = ws.Parent.Book;
                return Sheet.GetRow(r1)?.GetCell(c1);
            }
        }

        // ---- values ----

        /// <summary>
        /// The value as Excel gives it: one cell gives a double, string, bool, DateTime (date-formatted
        /// numbers), int (error codes) or null (empty); more cells give an object[,] numbered from 1.
        /// </summary>
        public object get_Value(object RangeValueDataType = null)
        {
            CheckDataType(RangeValueDataType);
            return Read(false);
        }

        /// <summary>
        /// Puts the value into every cell: strings stay text, numbers become numbers, DateTime a
        /// date-formatted number, bool a boolean, null empties the cell.
        /// </summary>
        public void set_Value(object RangeValueDataType, object value)
        {
            CheckDataType(RangeValueDataType);
            Write(value);
        }

        /// <summary>As get_Value/set_Value, except that dates are read as plain numbers.</summary>
        public object Value2
        {
            get => Read(true);
            set => Write(value);
        }

        private static void CheckDataType(object type)
        {
            if (!Workbook.IsMissing(type) && !(type is XlRangeValueDataType t && t == XlRangeValueDataType.xlRangeValueDefault))
                throw new NotSupportedException("The Excel stand-in reads and writes only xlRangeValueDefault.");
        }

        private object Read(bool value2)
        {
            _ = ws.Parent.Book;
            if (r1 == r2 && c1 == c2) return ReadCell(FirstCell, value2);
            var values = (object[,])Array.CreateInstance(typeof(object), new[] { r2 - r1 + 1, c2 - c1 + 1 }, new[] { 1, 1 });
            for (int r = r1; r <= r2; r++)
            {
                var row = Sheet.GetRow(r);
                for (int c = c1; c <= c2; c++) values[r - r1 + 1, c - c1 + 1] = ReadCell(row?.GetCell(c), value2);
            }
            return values;
        }

        private static object ReadCell(ICell cell, bool value2)
        {
            if (cell == null) return null;
            var type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    if (!value2 && DateUtil.IsCellDateFormatted(cell)) return DateUtil.GetJavaDate(cell.NumericCellValue);
                    return cell.NumericCellValue;
                case CellType.String: return cell.StringCellValue;
                case CellType.Boolean: return cell.BooleanCellValue;
                // Excel hands errors over as the numbers of CVErr, e.g. -2146826281 for #DIV/0!.
                case CellType.Error: return unchecked((int)0x800A0000) | (2000 + cell.ErrorCellValue);
                default: return null;
            }
        }

        private void Write(object value)
        {
            foreach (var cell in MakeCells())
            {
                switch (value)
                {
                    case null: cell.SetBlank(); break;
                    case string s: cell.SetCellValue(s); break;
                    case char ch: cell.SetCellValue(ch.ToString()); break;
                    case bool b: cell.SetCellValue(b); break;
                    case DateTime d:
                        cell.SetCellValue(d);
                        if (!DateUtil.IsCellDateFormatted(cell)) Book.SetNumberFormat(cell, "m/d/yy");
                        break;
                    default:
                        var code = Type.GetTypeCode(value.GetType());
                        if (code < TypeCode.SByte || code > TypeCode.Decimal)
                            throw new ArgumentException("The Excel stand-in cannot put a " + value.GetType() + " into a cell.");
                        cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                        break;
                }
            }
        }

        // ---- layout and formats ----

        /// <summary>Width in Excel's units (characters); null when the columns differ.</summary>
        public object ColumnWidth
        {
            get
            {
                _ = ws.Parent.Book;
                double w = Sheet.GetColumnWidth(c1);
                for (int c = c1 + 1; c <= c2; c++) if (Sheet.GetColumnWidth(c) != w) return null;
                return w / 256.0;
            }
            set
            {
                _ = ws.Parent.Book;
                double w = Convert.ToDouble(value, CultureInfo.InvariantCulture) * 256.0;
                for (int c = c1; c <= c2; c++) Sheet.SetColumnWidth(c, w);
            }
        }

        /// <summary>Fits the width of the columns (for Columns) or the height of the rows (for Rows) to their contents.</summary>
        public object AutoFit()
        {
            _ = ws.Parent.Book;
            if (kind == Kind.Columns)
            {
                int last = -1;
                foreach (IRow row in Sheet) last = Math.Max(last, row.LastCellNum - 1);
                for (int c = c1; c <= Math.Min(c2, last); c++) Sheet.AutoSizeColumn(c);
            }
            else if (kind == Kind.Rows)
            {
                for (int r = r1; r <= Math.Min(r2, Sheet.LastRowNum); r++) if (Sheet.GetRow(r) != null) Sheet.AutoSizeRow(r);
            }
            else throw new InvalidOperationException("AutoFit works on Columns or Rows.");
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

        /// <summary>Set: every cell of the range. Get: the top left cell.</summary>
        public object Bold
        {
            get
            {
                var cell = range.FirstCell;
                return cell != null && Workbook.IsBold(range.Book.Book, cell);
            }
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

        /// <summary>
        /// Solid fill as an OLE colour, 0x00BBGGRR. Set: every cell of the range. Get: the top left
        /// cell, white (16777215) when it has no fill.
        /// </summary>
        public object Color
        {
            get
            {
                var cell = range.FirstCell;
                return (double)((cell == null ? null : Workbook.GetFill(range.Book.Book, cell)) ?? 0xFFFFFF);
            }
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

        /// <summary>
        /// xlContinuous puts thin lines around every cell of the range, xlLineStyleNone takes them
        /// away. Get: the top left cell.
        /// </summary>
        public object LineStyle
        {
            get
            {
                var cell = range.FirstCell;
                return (int)(cell != null && Workbook.HasBorders(cell) ? XlLineStyle.xlContinuous : XlLineStyle.xlLineStyleNone);
            }
            set
            {
                var style = (XlLineStyle)Convert.ToInt32(value, CultureInfo.InvariantCulture);
                if (style != XlLineStyle.xlContinuous && style != XlLineStyle.xlLineStyleNone)
                    throw new NotSupportedException("The Excel stand-in draws only xlContinuous borders.");
                foreach (var cell in range.MakeCells()) range.Book.SetBorders(cell, style == XlLineStyle.xlContinuous);
            }
        }
    }
}
