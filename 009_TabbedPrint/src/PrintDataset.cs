/*
 * Prints one or more named tabular datasets as paged tables on a PrintDocument. Each page has the
 * dataset name centred at the top and the print date, the list name and the page number along the
 * bottom. OnBeginPrint resets the counters. Each OnPrintPage call then either keeps printing the
 * current dataset or moves on to the next one in the list, and PrintNextSetPage draws the frame,
 * the underlined column titles and as many rows as fit. Row height and screen DPI are measured
 * once at construction from the grid held in PrintParams. Those values turn the grid's pixel
 * column widths into hundredths of an inch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics.Tracing;
using TabbedDataHandler;
using TabbedControls;

namespace TabbedPrint
{
    public class PrintDataset : PrintDocument
    {
        /// <summary>
        /// All datasets to print in list mode; its Name appears in every page footer.
        /// </summary>
        protected DatasetTupleList DatasetList;
        /// <summary>
        /// Dataset being printed: fixed for the whole job when one dataset was given, otherwise the
        /// list entry in progress, and null between entries.
        /// </summary>
        protected DatasetTuple TheDataset;
        /// <summary>
        /// Index into DatasetList of the current entry; starting at -1 lets the first pre-increment
        /// land on 0.
        /// </summary>
        protected int iSet = -1;
        /// <summary>
        /// Index of the next data row of the current dataset still to be printed.
        /// </summary>
        protected int iLastRow;
        protected SizeF szfCtrlDpi = new SizeF(-1F, -1F);   // current screen dpi -- see SetResolution for how calculated
        /// <summary>
        /// Height of one printed row in hundredths of an inch, taken from the grid font in
        /// SetResolution.
        /// </summary>
        protected float fyRow;
        /// <summary>
        /// Page number shown in the footer; it keeps counting across datasets.
        /// </summary>
        protected int iPage;
        protected DateTime dtPrint = DateTime.Now;
        protected PrintParams pparms;

        /// <summary>
        /// List mode: OnPrintPage walks DatasetList entry by entry, and each entry starts on a
        /// fresh page.
        /// </summary>
        public PrintDataset(DatasetTupleList lstDataset, PrintParams prms)
        {
            DatasetList = lstDataset;
            TheDataset = null;
            pparms = prms;

            // Must follow the pparms assignment, because SetResolution reads the grid from it.
            SetResolution();
        }

        // print just this dataset
        public PrintDataset(DatasetTupleList lstDataset, DatasetTuple tpl, PrintParams prms) 
        { 
            TheDataset = tpl;
            DatasetList = lstDataset;
            pparms = prms;

            SetResolution();
        }

        /// <summary>
        /// Captures the grid's screen DPI and a row height in print units; ScreenSizeToPrintSize
        /// depends on the DPI being set first.
        /// </summary>
        protected void SetResolution()
        {
            // determine the current device resolution

            Control ctrl = pparms.GetGrid.Grid;
            if (ctrl == null)
            {
                throw new Exception("invalid print parameters in PrintDataset");
            }

            using (Graphics g = ctrl.CreateGraphics())
            {
                szfCtrlDpi.Height = g.DpiY;
                szfCtrlDpi.Width = g.DpiX;

                // The height of a sample string gives one text line; e.g. 16 pixels at 96 DPI
                // becomes 16 * 100 / 96 ≈ 16.7 units.
                SizeF szf = g.MeasureString("Test", ctrl.Font);
                szf = ScreenSizeToPrintSize(szf);

                fyRow = szf.Height;
            }

        }

        // PrintDocument always operates in Standard Units, 100 pixels per inch

        public float StandardUnitsPerInch { get { return 100; } }

        /// <summary>
        /// E.g. 250 standard units are 2.5 inches.
        /// </summary>
        public float ConvertToInches(float f) { return f / StandardUnitsPerInch; }

        public float ConvertFromInches(float f) { return f * StandardUnitsPerInch; }

        /// <summary>
        /// Runs at the start of every print job, so each job begins at the first dataset, row 0 and
        /// page 1 with a fresh print date.
        /// </summary>
        protected override void OnBeginPrint(PrintEventArgs ev)
        {
            base.OnBeginPrint(ev);

            iLastRow = 0;
            iSet = -1;
            dtPrint = DateTime.Now;

            iPage = 1;
        }

        protected override void OnPrintPage(PrintPageEventArgs ev)
        {
            base.OnPrintPage(ev);

            // Mono's printer page (libgdiplus) places text in points but lines and clipping in
            // hundredths of an inch; in points scaled to hundredths both agree, at the same size.
            if (!PrintController.IsPreview && Type.GetType("Mono.Runtime") != null)
            {
                ev.Graphics.PageUnit = GraphicsUnit.Point;
                // Scaling by 0.72 maps hundredths of an inch to points, since an inch has 72
                // points; e.g. 100 units become 72 points.
                ev.Graphics.Transform = new System.Drawing.Drawing2D.Matrix(0.72F, 0, 0, 0.72F, 0, 0);
            }

            // A null dataset here means list mode between entries, so the next entry is picked
            // before printing.
            if (TheDataset == null)
            {
                if (TheDataset == null)
                {
                    iLastRow = 0;
                    // Past the last entry, so the job ends. With an empty list, the single page is
                    // left blank.
                    if (++iSet >= DatasetList.Count)
                    {
                        ev.HasMorePages = false;
                    }
                    else
                    {
                        TheDataset = DatasetList[iSet];
                    }
                }

                // After a page, a finished dataset is cleared so that the next call advances.
                // HasMorePages is forced on while entries remain, so each dataset starts a new
                // page. E.g. two 10-row sets give page 1 for set 0 and page 2 for set 1.
                if (TheDataset != null)
                {
                    PrintNextSetPage(ev, TheDataset);

                    if (!ev.HasMorePages)
                    {
                        TheDataset = null;
                        if (iSet + 1 < DatasetList.Count) ev.HasMorePages = true; // more datasets to come
                    }
                }
            }
            else
            {
                // Either single-dataset mode or a list entry still in progress; iLastRow carries
                // on from the previous page.
                PrintNextSetPage(ev, TheDataset);
            }

            // Counted after drawing, so the footer of this page already showed the current number.
            iPage++;
        }

        /// <summary>
        /// Lays out one page of a dataset below the header and footer. It advances iLastRow and
        /// sets HasMorePages while rows remain.
        /// </summary>
        protected void PrintNextSetPage(PrintPageEventArgs ev, DatasetTuple sset)
        {
            RectangleF rPageBounds = PrintHeaderFooter(ev, sset);

            float fHeight = rPageBounds.Height;
            float fWidth = rPageBounds.Width;

            // Whole row slots on the page less one for the column titles; e.g. a 900-unit body with
            // 15-unit rows gives 60 - 1 = 59 data rows.
            int cRowsPage = (int)(fHeight / fyRow) - 1;  // total number of rows that fit on the page

            float fyTop = rPageBounds.Top;

            RectangleF rTitle = new RectangleF(rPageBounds.Left, fyTop, fWidth, fyTop + fyRow);

            PrintColumnHeader(sset, ev.Graphics, rTitle);

            fyTop += fyRow;

            // An empty dataset leaves 0 here, so the page shows titles only and ends the dataset.
            int cRowsSet = sset.Dataset.Data.Count - iLastRow;   // total number of rows in this set not yet printed

            int cRows = cRowsSet;   // total number of rows  printed on this page

            if (cRows > cRowsPage) cRows = cRowsPage;


            RectangleF rRows = new RectangleF(rPageBounds.Left, fyTop, fWidth, fHeight - fyTop);

            iLastRow = PrintRows(sset, ev.Graphics, rRows, cRows, iLastRow);

            // E.g. 130 rows at 59 per page: after page 2 iLastRow is 118, so a third page follows.
            ev.HasMorePages = iLastRow < sset.Dataset.Data.Count;



        }

        // print as many rows as will fit on the rectangle bounded by rPageBounds
        // return the ending row printed

        private int PrintRows(DatasetTuple sset, Graphics g, RectangleF rPageBounds, int cRows, int iRow)
        {
            // Rows stack fyRow apart, starting at the top of the given area. The return value is
            // the index after the last row drawn; e.g. iRow 59 with cRows 59 returns 118.
            float fyTop = rPageBounds.Top;

            while (cRows-- > 0)
            {
                RectangleF rect = new RectangleF(rPageBounds.Left, fyTop, rPageBounds.Width, fyTop + fyRow);

                DataList lstRow = sset.Dataset.Data[iRow++];
                PrintRow(sset, lstRow, g, rect);

                fyTop += fyRow;
            }

            return iRow;
        }

        /// <summary>
        /// Draws the name centred at the top, then the date left, the list name centred and the
        /// page number right along the bottom. It returns the body area between them.
        /// </summary>
        private RectangleF PrintHeaderFooter(PrintPageEventArgs ev, DatasetTuple sset)
        {
            // Rectangle bounding the margin of the page, as MarginBounds gives it on .NET. Mono's
            // MarginBounds takes left+right from the paper's width and top+bottom from its height
            // before a landscape swap, so it is built from the page settings.
            PageSettings ps = ev.PageSettings;
            // PaperSize is in hundredths of an inch. E.g. 850 x 1100 paper in landscape is 1100 x
            // 850, and with 100 margins gives 100,100 to 1000,750.
            SizeF szPaper = ps.Landscape ? new SizeF(ps.PaperSize.Height, ps.PaperSize.Width) :
                new SizeF(ps.PaperSize.Width, ps.PaperSize.Height);
            RectangleF rect = RectangleF.FromLTRB(ps.Margins.Left, ps.Margins.Top,
                szPaper.Width - ps.Margins.Right, szPaper.Height - ps.Margins.Bottom);

            Graphics g = ev.Graphics;

            string strName = sset.Name;
            if (strName == null) strName = "<unnamed>";

            string strPrintDate = dtPrint.ToShortDateString();

            string strPage = "Page " + iPage.ToString();

            string strSetName = DatasetList.Name;
            if (strSetName == null) strSetName = "<unsaved>";

            SizeF szfName = g.MeasureString(strName, pparms.HeaderFooterFont);
            SizeF szfPrintDate = g.MeasureString(strPrintDate, pparms.HeaderFooterFont);
            SizeF szfPage = g.MeasureString(strPage, pparms.HeaderFooterFont);
            SizeF szfSetName = g.MeasureString(strSetName, pparms.HeaderFooterFont);

            using StringFormat fmt = new StringFormat(StringFormatFlags.NoWrap);

            float fx = rect.Width / 2;
            fx += rect.Left;
            fx -= szfName.Width / 2;
            float fy = rect.Top;

            // Twice the name's line height is reserved both above and below the body. E.g. margin
            // height 900 and name height 14 give a body starting 28 lower and 844 tall.
            float fHeaderHeight = szfName.Height * 2;

            RectangleF rName = new RectangleF(fx, fy, szfName.Width, szfName.Height);

            g.DrawString(strName, pparms.HeaderFooterFont, Brushes.Black, rName, fmt);

            fy = rect.Bottom - szfPrintDate.Height;
            fx = rect.Left;

            RectangleF rPDate = new RectangleF(fx, fy, szfPrintDate.Width, szfPrintDate.Height);

            g.DrawString(strPrintDate, pparms.HeaderFooterFont, Brushes.Black, rPDate, fmt);

            fx = rect.Width / 2;
            fx += rect.Left;
            fx -= szfSetName.Width / 2;

            RectangleF rSet = new RectangleF(fx, fy, szfSetName.Width, szfSetName.Height);

            g.DrawString(strSetName, pparms.HeaderFooterFont, Brushes.Black, rSet, fmt);

            fx = rect.Right - szfPage.Width;

            RectangleF rPage = new RectangleF(fx, fy, szfPage.Width, szfPage.Height);

            g.DrawString(strPage, pparms.HeaderFooterFont, Brushes.Black, rPage, fmt);

            return new RectangleF(rect.X, rect.Y + fHeaderHeight, rect.Width, 
                rect.Height - fHeaderHeight - fHeaderHeight);

        }


        private void PrintRow(DatasetTuple sset, DataList srow, Graphics g, RectangleF rectf)
        {

            PrintStringRow(sset, srow, g, rectf, pparms.PrintFont);
        }

        /// <summary>
        /// Column titles are the field names in an underlined copy of the print font, in field
        /// order, so they line up with the data cells by position.
        /// </summary>
        private void PrintColumnHeader(DatasetTuple sset, Graphics g, RectangleF rectf)
        {
            using Font fnt = new Font(pparms.PrintFont, FontStyle.Underline);

            List<string> lst = new List<string>();

            foreach (TabbedField fld in sset.Dataset.Fields)
            {
                lst.Add(fld.Name);
            }


            PrintStringRow(sset, lst, g, rectf, fnt);
        }

        /// <summary>
        /// Places cells left to right, each as wide as its grid column converted to print units.
        /// The last visible cell is clipped to the right edge, and any columns beyond it are
        /// dropped.
        /// </summary>
        private void PrintStringRow(DatasetTuple sset, List<string> alStrings, Graphics g, RectangleF rectf, Font fnt)
        {

            using StringFormat fmt = new StringFormat(StringFormatFlags.NoWrap);

            float fx = rectf.Left;

            for (int i = 0; i < alStrings.Count; i++)
            {
                string str = alStrings[i];

                // A null cell prints as blank but still takes up its column width.
                if (str == null) str = "";

                // Column widths come from the grid at the time PrintParams was made, indexed by
                // position; a dataset with more fields than the grid has columns gives the others a
                // grid column's default width.
                int cScreenWidth = i < pparms.lstColSizes.Count ? pparms.lstColSizes[i] : 100;
                SizeF szfScreen = new SizeF(cScreenWidth, 0);
                // E.g. a 120-pixel column at 96 DPI becomes 125 units.
                SizeF szf = ScreenSizeToPrintSize(szfScreen);

                // A cell crossing the right edge is narrowed to fit; the loop then stops because
                // fx reaches the edge.
                if (fx + szf.Width > rectf.Right) szf.Width = rectf.Right - fx;

                RectangleF rect = new RectangleF(fx, rectf.Top, szf.Width, rectf.Height);

                g.DrawString(str, fnt, Brushes.Black, rect, fmt);

                fx += szf.Width;

                if (fx >= rectf.Right) break;

            }
        }

        // sizes on the screen are based on the resolution of the screen
        // print sizes are always in normal units (1/100 inch)

        private SizeF ScreenSizeToPrintSize(SizeF szfScreen)
        {
            // Pixels divided by DPI gives inches, times 100 gives print units; e.g. 48 pixels at
            // 96 DPI is 50.
            float fx = szfScreen.Width * StandardUnitsPerInch / szfCtrlDpi.Width;
            float fy = szfScreen.Height * StandardUnitsPerInch / szfCtrlDpi.Height;

            return (new SizeF(fx, fy));
        }

        // store a dataset along with its name
        public class DatasetTuple : Tuple<string, TabbedData>
        {

            /// <summary>
            /// May be null; the page header then shows "&lt;unnamed&gt;".
            /// </summary>
            public string Name { get { return this.Item1; } }

            public TabbedData Dataset { get { return this.Item2; } }

            public DatasetTuple(string sName, TabbedData tbd) : base(sName, tbd) { }

        }

        public class DatasetTupleList : List<DatasetTuple>
        {
            /// <summary>
            /// Printed centred in each footer, or "&lt;unsaved&gt;" when null.
            /// </summary>
            public string Name { get; set; }
            public DatasetTupleList(string sName = null) { Name = sName; }
        }

        /// <summary>
        /// Holds the grid, the fonts and a snapshot of column widths taken at construction. Widths
        /// changed in the grid later are not seen by printing.
        /// </summary>
        public class PrintParams
        {
            protected TabbedGrid theGrid;
            protected bool bShading;
            protected bool bGrid;
            protected Font fntPrint;
            protected Font fntHeaderFooter;
            public List<int> lstColSizes;

            public PrintParams(TabbedGrid grd)
            {
                theGrid = grd;
                // A clone, so the print font is its own object apart from the grid's Font.
                fntPrint = (Font)grd.Font.Clone();
                fntHeaderFooter = new Font("Tahoma", 8.25f);

                lstColSizes = new List<int>();

                // Widths are stored by column position; PrintStringRow reads them with the same
                // index as the dataset fields.
                for (int i = 0; i < grd.Grid.Columns.Count; i++)
                {
                    int cSize = grd.Grid.Columns[i].Width;
                    lstColSizes.Add(cSize);
                }

            }

            public TabbedGrid GetGrid { get { return theGrid; } }

            public Font PrintFont { get { return fntPrint; } set { fntPrint = value; } }

            public Font HeaderFooterFont { get { return fntHeaderFooter; } set { fntHeaderFooter = value; } }

            public bool UseShading { get { return bShading; } set { bShading = value; } }

            public bool UseGrid { get { return bGrid; } set { bGrid = value; } }
        }


    }
}
