/*
 * Reads an Excel workbook through COM interop into a TabbedData table. OpenWorkBook shows a file
 * dialog, opens the chosen file in the Excel instance started by the constructor, and records its
 * sheet names. LoadWorksheet then turns one sheet's used range into field names and records,
 * addressing each cell by an A1-style name built from zero-based column and row indexes. The Excel
 * instance and the open workbook stay in fields across calls, so Dispose must be called to close
 * the workbook and quit Excel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using TabbedDataHandler;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelHandler
{
    public class ExcelImporter : IDisposable
    {
        private Excel.Application xlapp;
        private Excel.Workbook wkbk = null;

        public TabbedData Dataset { get; private set; }
        public List<string> SheetNames { get; private set; }

        public string ExcelFileName { get; private set; }

        public bool WorkbookDirty { get; private set; }

        public ExcelImporter()
        {
            SheetNames = new List<string>();
            Dataset = null;
            ExcelFileName = null;
            WorkbookDirty = false;

            // Starts Excel by its COM ProgID, so each new importer launches its own Excel
            // application.
            xlapp = (Excel.Application)Microsoft.VisualBasic.Interaction.CreateObject("Excel.Application");
        }

        private Excel.Worksheet GetWorksheet(int idxSheet)
        {
            if (wkbk == null)
            {
                throw new ApplicationException("ExcelImporter: no open workbook.");
            }
            // idxSheet is zero-based and checked against the names read at open time; Excel's
            // Worksheets collection is one-based, hence the +1 below.
            if (idxSheet >= SheetNames.Count)
            {
                throw new ApplicationException("ExcelImporter: invalid worksheet index.");
            }
            return (Excel.Worksheet)wkbk.Worksheets[idxSheet + 1];
        }

        private string CellName(int iCol, int iRow)
        {
            // Rows are one-based in Excel, so (0, 0) gives "A1" and (27, 4) gives "AB5".
            return string.Format("{0}{1}", ColumnName(iCol), iRow + 1);
        }

        /// <summary>
        /// Converts a zero-based column index to bijective base-26 letters, built least significant
        /// first and then reversed. The decrement is needed because letters have no zero digit: 27
        /// gives 'B', then 27/26-1 = 0 gives 'A', reversed to "AB", and 26 gives "AA".
        /// </summary>
        private string ColumnName(int iCol)
        {
            const int A = 'A';
            const int n26 = 26;

            StringBuilder sb = new StringBuilder();
            int icol = iCol;
            while (icol >= n26)
            {
                int ioff = icol % n26;
                sb.Append((char)(A + ioff));
                icol /= n26;
                icol--;
            }
            sb.Append((char)(A + icol));
            char[] rg = sb.ToString().ToCharArray();
            Array.Reverse(rg);
            return new string(rg);
        }

        /// <summary>
        /// Fills Dataset from worksheet idxSheet (0-based): the first row of the used range gives
        /// the field names, each further row a record. An empty sheet gives a void Dataset.
        /// </summary>
        public bool LoadWorksheet(int idxSheet)
        {
            Excel.Worksheet wsheet = GetWorksheet(idxSheet);
            Excel.Range used = wsheet.UsedRange;
            int cCols = used.Columns.Count;
            int cRows = used.Rows.Count;
            Dataset = new TabbedData();
            for (int iRow = 0; iRow < cRows; iRow++)
            {
                DataList dl = new DataList();
                for (int iCol = 0; iCol < cCols; iCol++)
                {
                    // used.Column and used.Row are one-based and the used range need not start at
                    // A1, so they are shifted to zero-based offsets before CellName. Each cell is
                    // read by its own COM call.
                    object val = wsheet.get_Range(CellName(used.Column - 1 + iCol, used.Row - 1 + iRow), Type.Missing).get_Value(Type.Missing);
                    dl.Add(Convert.ToString(val) ?? string.Empty);
                }
                // Every header cell becomes both the field's name and its label, and every field
                // is typed String.
                if (iRow == 0)
                {
                    for (int iCol = 0; iCol < cCols; iCol++)
                        Dataset.Fields.Add(new TabbedField(dl[iCol], dl[iCol], iCol, TabbedField.EDataType.String));
                }
                else
                {
                    Dataset.Data.Add(dl);
                }
            }
            // Returns true on every path that finishes; failures surface only as exceptions from
            // GetWorksheet or Excel.
            return true;
        }

        private void TempDebug()
        {
            // Writes the letter names of columns 0 through 299 to the trace output.
            for (int icol = 0; icol < 300; icol++)
            {
                string scol = ColumnName(icol);
                Trace.WriteLine(string.Format("Column {0} is {1}", icol, scol));
            }
        }


        public bool OpenWorkBook(Form frmMain, OpenFileDialog ofdiag)
        {
            bool bFileChosen = false;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ofdiag.Filter = "Older Excel Workbooks (*.xls)|*.xls|Excel Workbooks (*.xlsx)|*.xlsx";
                // FilterIndex is one-based, so 2 preselects the .xlsx filter.
                ofdiag.FilterIndex = 2;
                ofdiag.Title = "Choose Excel Workbook";
                DialogResult dr = ofdiag.ShowDialog(frmMain);
                if (dr == DialogResult.OK)
                {

                    // ExcelFileName is set before the open is tried, so a failed open still leaves
                    // the new path here while the method returns false.
                    ExcelFileName = Path.GetFullPath(ofdiag.FileName);
                    OpenNewWorkBook(ExcelFileName);
                    bFileChosen = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception: " + ex.Message);
            }
            // Reset after the try/catch so the wait cursor is cleared whether or not the open
            // failed.
            Cursor.Current = Cursors.Default;
            return bFileChosen;
        }

        private void OpenNewWorkBook(string sFilePath)
        {
            // Only one workbook is held at a time; the previous one is closed before the new one
            // opens and SheetNames is rebuilt.
            if (wkbk != null)
            {
                wkbk.Close();
                wkbk = null;
            }

            wkbk = xlapp.Workbooks.Open(sFilePath);
            SheetNames = new List<string>();
            for (int i = 1; i <= wkbk.Worksheets.Count; i++)
            {
                Excel.Worksheet wsheet = (Excel.Worksheet)wkbk.Worksheets[i];
                SheetNames.Add(wsheet.Name);
            }
        }

        private void CloseWorkbook()
        {
            if (wkbk == null)
            {
                return;
            }
            // The flag is cleared before Save, and the workbook is closed either way.
            if (WorkbookDirty)
            {
                WorkbookDirty = false;
                wkbk.Save();
            }
            wkbk.Close();
            wkbk = null;
        }

        public void Dispose()
        {
            // The workbook is closed before Excel quits; both fields are nulled, so a second
            // Dispose does nothing.
            CloseWorkbook();
            if (xlapp != null)
            {
                xlapp.Quit();
                xlapp = null;
            }
        }
    }
}
