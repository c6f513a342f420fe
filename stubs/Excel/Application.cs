// Stand-in for Excel's automation interface (Microsoft.Office.Interop.Excel) that hands the work to NPOI.
// Application: the Excel program. Nothing runs outside this process; workbooks are NPOI workbooks.

using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ProgId("Excel.Application")]
    public class Application
    {
        internal readonly List<Workbook> OpenBooks = new List<Workbook>();

        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; }

        /// <summary>Closes every open workbook without saving it.</summary>
        public void Quit()
        {
            foreach (var wb in OpenBooks.ToArray()) wb.Close();
        }
    }

    public class Workbooks
    {
        private readonly Application app;

        internal Workbooks(Application app) { this.app = app; }

        /// <summary>A new workbook (.xlsx until SaveAs names an .xls file) with one sheet, "Sheet1".</summary>
        public Workbook Add()
        {
            var wb = Workbook.CreateNew(app);
            app.OpenBooks.Add(wb);
            return wb;
        }

        /// <summary>Reads an existing .xlsx or .xls file.</summary>
        public Workbook Open(string Filename)
        {
            var wb = Workbook.OpenFile(app, Filename);
            app.OpenBooks.Add(wb);
            return wb;
        }
    }
}
