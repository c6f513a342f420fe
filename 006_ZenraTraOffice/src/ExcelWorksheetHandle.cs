using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ZenraTra.Office
{
    /// <summary>
    /// Wraps one COM worksheet in a workbook and writes rows downward from the current Row;
    /// disposing releases the sheet and tells the owning workbook.
    /// </summary>
    public class ExcelWorksheetHandle : IDisposable
    {
        /// <summary>
        /// Returns null when the name is empty or only whitespace after trimming, and cuts it to the
        /// 31 characters a worksheet name may hold.
        /// </summary>
        string MakeSafeWorksheetName(string sNameIn)
        {
            // Invalid filename characters also invalid for worksheet names.
            var lstInvalid = new List<char>(Path.GetInvalidFileNameChars());

            // Add in '?', '*', '[' and ']'.
            lstInvalid.AddRange(new char[] { '?', '*', '[', ']' });

            // Build up string using StringBuilder.
            var sb = new StringBuilder();
            foreach (var chrIn in sNameIn)
            {
                var chr = chrIn;
                if (lstInvalid.Contains(chr)) chr = '_'; // Replace invalid characters with '_'
                sb.Append(chr);
            }

            // Trim whitespace from ends.
            var sName = sb.ToString().Trim();
            if (sName.Length > 31) sName = sName.Substring(0, 31).TrimEnd();

            // Null if string is completely empty.
            return string.IsNullOrEmpty(sName) ? null : sName;
        }

        protected Worksheet wks = null;
        protected ExcelWorkbookHandle wbk = null;
        public Worksheet Handle => wks;
        public ExcelWorkbookHandle Workbook => wbk;

        /// <summary>
        /// Zero-based index of the next row AddRow writes; CellName adds one when building the
        /// address.
        /// </summary>
        protected int iRow = 0;
        public int Row
        {
            get { return iRow; }
            set { iRow = value; }
        }

        public string Name => wks.Name; 

        internal ExcelWorksheetHandle(ExcelWorkbookHandle wbk, string sName)
        {
            this.wbk = wbk;

            // Seems a bit silly, but otherwise the return gets compiled as object,
            // and cast fails.
            object objMissing = Type.Missing;
            // Adds the new sheet with every position argument left missing, so the application
            // places it by its own default.
            wks = (Worksheet)wbk.Handle.Worksheets.Add(objMissing, objMissing, objMissing, objMissing);

            // Without a usable name the sheet keeps the one the application gave it.
            var sSafeName = MakeSafeWorksheetName(sName);
            if (wks != null && sSafeName != null) wks.Name = sSafeName;

            // Registers with the workbook so that disposing the workbook also disposes this sheet.
            wbk.Notify(this, true);
        }

        public class RowOptions
        {
            public Color clr = Color.Empty;
            public bool bBold = false;
            public bool bBorders = false;

            public RowOptions() { }
        }

        /// <summary>
        /// Writes each field as text into one cell of the current row, then advances Row by one
        /// even when the list is empty.
        /// </summary>
        public void AddRow(List<string> lstFlds, RowOptions ropt)
        {
            var iNumCols = lstFlds.Count;

            for (var i = 0; i < lstFlds.Count; i++)
            {
                var sFld = lstFlds[i];
                var sRng = CellName(iRow, i);
                var rng = wks.get_Range(sRng, sRng);
                rng.set_Value(XlRangeValueDataType.xlRangeValueDefault, sFld);
                if (ropt != null && ropt.bBorders) rng.Borders.LineStyle = XlLineStyle.xlContinuous;
            }

            // With an empty list the end column is -1, and CellName(row, -1) produces a character
            // before 'A', so style a row only when it has fields.
            if (ropt != null && iNumCols > 0)
            {
                var sRng1 = CellName(iRow, 0);
                var sRng2 = CellName(iRow, lstFlds.Count - 1);
                var rng = wks.get_Range(sRng1, sRng2);

                if (ropt.clr != Color.Empty)
                {
                    var iColor = ConvertColor(ropt.clr);
                    rng.Interior.Color = iColor;
                }
                // Bold is always set when options are given, so false explicitly clears bold on
                // the range.
                rng.Font.Bold = ropt.bBold;
            }
            iRow++;
        }

        /// <summary>
        /// Convert an ARGB colour to an Excel Range.Color value.
        /// </summary>
        internal static int ConvertColor(Color clr)
        {
            var r = (int)clr.R;
            var g = (int)clr.G;
            var b = (int)clr.B;

            // Range.Color stores blue in the high byte and red in the low byte; alpha is dropped.
            // Example: R=255, G=128, B=0 gives 0x0080FF = 33023.
            return (b << 16) + (g << 8) + r;
        }

        /// <summary>
        /// Convert row and column indexes to 'A1' style address.
        /// </summary>
        internal static string CellName(int iRow, int iCol)
        {
            // Build column part.
            var sb = new StringBuilder();

            // 'Digits' are base 26 modulo.
            var iC = iCol;
            // Digits are taken least significant first and prepended; the decrement after each
            // division makes the digits one-based. Example: column 26 gives 26 % 26 = 0 ('A'),
            // then 26 / 26 = 1, minus one is 0 ('A'), so the result is "AA"; 701 gives "ZZ".
            if (iC >= 26)
            {
                while (iC >= 26)
                {
                    var iMod = iC % 26;
                    sb.Insert(0, (char)('A' + iMod));
                    iC = iC / 26 - 1;
                }
            }
            sb.Insert(0, (char)('A' + iC));

            // Cells are 1-based for some reason.
            sb.Append((iRow + 1).ToString());

            return sb.ToString();
        }

        public void SetColumnWidth(int iCol, int iWidth)
        {
            var iColOne = iCol + 1; // Columns are 1-based!
            // Out-of-range column indexes are ignored rather than throwing.
            if (this.Handle.Columns.Count < iColOne || iColOne < 1) return;

            // The width is divided by 8 using integer division, so widths below 8 become 0.
            // Example: 100 gives 12.
            this.Handle.Columns[iColOne].ColumnWidth = iWidth / 8;
        }

        public void SetColumnWidths(List<int> lstWidths)
        {
            for (var iCol = 0; iCol < lstWidths.Count; iCol++)
            {
                SetColumnWidth(iCol, lstWidths[iCol]);
            }
        }

        public void SetColumnAutofit()
        {
            this.Handle.Columns.AutoFit();
        }

        public void Dispose()
        {
            if (wks == null) return;
            try
            {
                Marshal.ReleaseComObject(wks);
                wks = null;
            }
            catch
            {
                // Ignore errors.
            }

            // This runs even if the release failed, so the workbook list never keeps a disposed
            // sheet.
            wbk.Notify(this, false);
        }
    }
}
