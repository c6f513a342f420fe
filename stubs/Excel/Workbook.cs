// Stand-in for Excel's automation interface (Microsoft.Office.Interop.Excel) that hands the work to NPOI.
// Workbook: one NPOI workbook (XSSFWorkbook for .xlsx, HSSFWorkbook for .xls) and the cell styles made for it.

using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        private readonly Application app;
        private IWorkbook book;
        private string path;            // null until the workbook has a file
        private bool closed;
        private readonly Dictionary<ISheet, Worksheet> sheets = new Dictionary<ISheet, Worksheet>();
        private readonly Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
        private readonly Dictionary<string, IFont> fonts = new Dictionary<string, IFont>();

        private Workbook(Application app, IWorkbook book, string path)
        {
            this.app = app;
            this.book = book;
            this.path = path;
        }

        internal static Workbook CreateNew(Application app)
        {
            var book = new XSSFWorkbook();
            book.CreateSheet("Sheet1");
            return new Workbook(app, book, null);
        }

        internal static Workbook OpenFile(Application app, string filename)
        {
            var full = Path.GetFullPath(filename);
            // Read into memory so the file is not held open and Save can rewrite it.
            var data = new MemoryStream(File.ReadAllBytes(full));
            IWorkbook book = IsXls(full) ? (IWorkbook)new HSSFWorkbook(data) : new XSSFWorkbook(data);
            return new Workbook(app, book, full);
        }

        internal IWorkbook Book
        {
            get
            {
                if (closed) throw new InvalidOperationException("The workbook has been closed.");
                return book;
            }
        }

        public Sheets Worksheets => new Sheets(this);

        /// <summary>Closes the workbook without saving it.</summary>
        public void Close()
        {
            if (closed) throw new InvalidOperationException("The workbook has already been closed.");
            closed = true;
            app.OpenBooks.Remove(this);
        }

        /// <summary>Rewrites the file the workbook was opened from or last saved as.</summary>
        public void Save()
        {
            _ = Book;               // throws when closed
            if (path == null) throw new InvalidOperationException("The workbook has no file yet; use SaveAs.");
            Write(path);
        }

        /// <summary>
        /// Writes the workbook in its present format (.xlsx for a new workbook); with any other or no
        /// extension, that format's extension is added. Only the file name is used.
        /// </summary>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode,
            object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            if (!(Filename is string name) || name.Length == 0)
                throw new ArgumentException("SaveAs needs a file name.", nameof(Filename));
            var full = Path.GetFullPath(name);
            var ext = Path.GetExtension(full).ToLowerInvariant();
            if (ext != ".xls" && ext != ".xlsx") full += Book is HSSFWorkbook ? ".xls" : ".xlsx";
            if (IsXls(full) != (Book is HSSFWorkbook))
                throw new NotSupportedException("The Excel stand-in saves a workbook only in the format it has.");
            Write(full);
            path = full;
        }

        private void Write(string file)
        {
            // Written to memory first, so a failure leaves an existing file as it was.
            var buffer = new MemoryStream();
            Book.Write(buffer, true);
            File.WriteAllBytes(file, buffer.ToArray());
        }

        /// <summary>Makes one sheet the active and only selected tab.</summary>
        internal static void Activate(IWorkbook book, int index)
        {
            book.SetActiveSheet(index);
            for (int i = 0; i < book.NumberOfSheets; i++) book.GetSheetAt(i).IsSelected = i == index;
        }

        private static bool IsXls(string file) =>
            string.Equals(Path.GetExtension(file), ".xls", StringComparison.OrdinalIgnoreCase);

        internal static bool IsMissing(object arg) => arg == null || arg is System.Reflection.Missing;

        /// <summary>The one Worksheet object for an NPOI sheet, so casts and comparisons work as in Excel.</summary>
        internal Worksheet Wrap(ISheet sheet)
        {
            if (!sheets.TryGetValue(sheet, out var ws)) sheets[sheet] = ws = new Worksheet(this, sheet);
            return ws;
        }

        // ---- cell styles: a changed cell gets a copy of its style with the change, made once and reused ----

        private void Restyle(ICell cell, string change, Action<ICellStyle> apply)
        {
            var key = cell.CellStyle.Index + "|" + change;
            if (!styles.TryGetValue(key, out var style))
            {
                style = book.CreateCellStyle();
                style.CloneStyleFrom(cell.CellStyle);
                apply(style);
                styles[key] = style;
            }
            cell.CellStyle = style;
        }

        internal void SetBold(ICell cell, bool bold)
        {
            var font = cell.CellStyle.GetFont(book);
            if (font.IsBold == bold) return;
            var key = font.Index + "|" + bold;
            if (!fonts.TryGetValue(key, out var changed))
            {
                changed = book.CreateFont();
                changed.CloneStyleFrom(font);
                changed.IsBold = bold;
                fonts[key] = changed;
            }
            Restyle(cell, "font=" + changed.Index, s => s.SetFont(changed));
        }

        internal void SetFill(ICell cell, int ole)
        {
            byte r = (byte)(ole & 0xFF), g = (byte)(ole >> 8 & 0xFF), b = (byte)(ole >> 16 & 0xFF);
            Restyle(cell, "fill=" + ole, s =>
            {
                if (s is XSSFCellStyle xs)
                    xs.SetFillForegroundColor(new XSSFColor(new byte[] { 0xFF, r, g, b }));    // ARGB, opaque
                else
                {
                    // An .xls file has a palette of 56 colours: the nearest one is used.
                    var palette = ((HSSFWorkbook)book).GetCustomPalette();
                    s.FillForegroundColor = (palette.FindColor(r, g, b) ?? palette.FindSimilarColor(r, g, b)).Indexed;
                }
                s.FillPattern = FillPattern.SolidForeground;
            });
        }

        /// <summary>Thin lines on all four sides of the cell.</summary>
        internal void SetBorders(ICell cell)
        {
            Restyle(cell, "borders", s => s.BorderTop = s.BorderBottom = s.BorderLeft = s.BorderRight = BorderStyle.Thin);
        }
    }

    /// <summary>The worksheets of a workbook, numbered from 1 as in Excel.</summary>
    public class Sheets
    {
        private readonly Workbook wb;

        internal Sheets(Workbook wb) { this.wb = wb; }

        public int Count => wb.Book.NumberOfSheets;

        /// <summary>A Worksheet by number, from 1.</summary>
        public object this[object Index]
        {
            get
            {
                var book = wb.Book;
                int i = Convert.ToInt32(Index);
                if (i < 1 || i > book.NumberOfSheets)
                    throw new ArgumentOutOfRangeException(nameof(Index), i, "Worksheets are numbered from 1 to " + book.NumberOfSheets + ".");
                return wb.Wrap(book.GetSheetAt(i - 1));
            }
        }

        /// <summary>
        /// Adds one worksheet, named "SheetN", before the active sheet as Excel does when Before and
        /// After are missing; the new sheet becomes the active one.
        /// </summary>
        public object Add(object Before, object After, object Count, object Type)
        {
            var book = wb.Book;
            int pos = book.ActiveSheetIndex;
            int n = book.NumberOfSheets + 1;
            while (book.GetSheet("Sheet" + n) != null) n++;
            var sheet = book.CreateSheet("Sheet" + n);
            book.SetSheetOrder(sheet.SheetName, pos);
            Workbook.Activate(book, pos);
            return wb.Wrap(sheet);
        }
    }
}
