/*
 * Builds tab pages that each hold one TabbedGrid filling the page, either empty, loaded from a
 * delimited file, or filled from in-memory TabbedData, and later appends to or saves that grid's
 * data through TabbedFileHandler. A static counter shared by all pages advances on every
 * construction and on each NextDefaultTabPageName call. It supplies both grid control names and
 * default tab captions. Handler failures surface as ApplicationException carrying the handler's
 * error text.
 */
using System;
using System.Windows.Forms;

using TabbedDataHandler;

namespace TabbedControls
{
    public class GridTabPage : TabPage
    {
        static int cPagesCreated = 0;
        public TabbedGrid GridControl { get; private set; }
        public TabbedDataGridView GridView { get { return GridControl.Grid; } }
        #region Constructors
        public GridTabPage() { Initialize(); }
        #endregion
        #region Internal Functions and References
        void Initialize()
        {
            // Incremented before naming, so the first page's grid is named "TabbedGrid 1".
            ++cPagesCreated;
            Controls.Clear();
            GridControl = new TabbedGrid();
            Controls.Add(GridControl);
            GridControl.Name = string.Format("TabbedGrid {0}", cPagesCreated);
            GridControl.Dock = DockStyle.Fill;
        }
        static string DefaultTabPageName() { return string.Format("Dataset_{0}", cPagesCreated); }
        /// <summary>
        /// Advances the count, then returns the name for it, so it never repeats a name already
        /// given to a page or by an earlier call.
        /// </summary>
        public static string NextDefaultTabPageName()
        {
            ++cPagesCreated;
            return DefaultTabPageName();
        }
        #endregion
        #region Tab Page Loading and Savings
        public static GridTabPage CreateEmptyPage(string sTabName = null)
        {
            GridTabPage gtp = new GridTabPage();
            if (string.IsNullOrEmpty(sTabName))
            {
                // The constructor has already advanced the counter, so this caption carries the
                // new grid's number, e.g. the third page created gets "Dataset_3".
                sTabName = DefaultTabPageName();
            }
            gtp.Text = sTabName;
            gtp.GridControl.ResetDataChanges();
            return gtp;
        }
        public static GridTabPage LoadPageFromFile(string sfn, char chDelim, bool bHasHeaderRow, bool bTyped = false)
        {
            string sError;
            TabbedData tbd = TabbedFileHandler.LoadFile(sfn, chDelim, bHasHeaderRow, out sError);
            if (tbd == null)
            {
                throw new ApplicationException(string.Format("Load CSV Tab Page: {0}", sError));
            }
            GridTabPage gtp = new GridTabPage();
            gtp.GridControl.LoadData(tbd, sfn, bTyped);
            // The caption comes from the file name as the grid records it after LoadData, not from
            // sfn directly.
            gtp.Text = gtp.GridControl.FileNameOnly;
            return gtp;
        }
        public static GridTabPage LoadPageFromData(TabbedData tbd, string sTabName, bool bTyped = false)
        {
            GridTabPage gtp = new GridTabPage();
            gtp.GridControl.LoadData(tbd, sTabName, bTyped);
            // Read after the constructor's increment, so the number matches the grid's name;
            // unlike CreateEmptyPage this format uses a space rather than an underscore.
            if (string.IsNullOrEmpty(sTabName)) { sTabName = string.Format("Dataset {0}", cPagesCreated); }
            gtp.Text = sTabName;
            return gtp;
        }
        public bool AppendPageFromFile(string sfn, char chDelim, bool bHasHeaderRow)
        {
            TabbedData tbdMain = GridControl.ExtractData(false, false);
            string sError;
            TabbedData tbdAppend = TabbedFileHandler.AppendFile(tbdMain, sfn, chDelim, bHasHeaderRow, out sError);
            // Any error text counts as failure even when a table came back, so the method either
            // returns true or throws.
            if ((tbdAppend == null) || (sError != null))
            {
                throw new ApplicationException(string.Format("Append Tab Page: {0}", sError));
            }
            // The grid is rebuilt from tbdMain, the same table that was passed to AppendFile.
            GridControl.ReloadGrid(tbdMain, true, false);
            return true;
        }
        public void SaveFile(string sfn, char chDelim, TabbedData.ESaveOptions esvopt)
        {
            // Checked first, so an unknown extension throws before any data is extracted from the
            // grid.
            if (TabbedFileHandler.GetFileFormat(sfn) == TabbedFileHandler.EFileFormat.Unknown)
            {
                throw new ApplicationException("Unknown file extension/type");
            }
            TabbedData tbd = GridControl.ExtractData(false, false);
            string sError;
            if (!TabbedFileHandler.SaveFile(tbd, sfn, chDelim, esvopt, out sError))
            {
                throw new ApplicationException(string.Format("Save Tabbed File Page: {0}", sError));
            }
            // Reached only after a successful save, so a failed save leaves the change tracking as
            // it was.
            GridControl.ResetDataChanges();
        }
        #endregion
    }
}
