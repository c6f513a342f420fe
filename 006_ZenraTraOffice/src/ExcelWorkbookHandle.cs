/*
 * Wraps one workbook added to the shared Excel instance, along with the worksheet handles made
 * from it. The constructor registers with ExcelApplication, and each worksheet handle registers
 * here through Notify. Dispose releases every sheet, closes and releases the workbook, then
 * unregisters, which quits Excel when this was the last open workbook.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;

namespace ZenraTra.Office
{
    public class ExcelWorkbookHandle : IDisposable
    {
        private Workbook wbk = null;
        internal Workbook Handle => wbk;

        private List<ExcelWorksheetHandle> lstSheet = new List<ExcelWorksheetHandle>();

        /// <summary>
        /// Set during Dispose so that sheet handles calling Notify as they are released do not
        /// change lstSheet while the loop walks it, which would throw.
        /// </summary>
        private bool bDisposing = false;

        internal ExcelWorkbookHandle()
        {
            wbk = ExcelApplication.App.Workbooks.Add();
            ExcelApplication.Notify(this, true);
        }

        public ExcelWorksheetHandle CreateWorksheet(string sName)
        {
            return new ExcelWorksheetHandle(this, sName);
        }

        public void Save(string sPath)
        {
            object objMissing = Type.Missing;
            // Only the access mode is given. The missing arguments leave the other save options to
            // Excel's defaults.
            wbk.SaveAs(sPath,
                        objMissing, // FileFormat
                        objMissing, // Password
                        objMissing, // WriteResPassword
                        objMissing, // ReadOnlyRecommended
                        objMissing, // CreateBackup
                        XlSaveAsAccessMode.xlExclusive,
                        objMissing, // ConflictResolution
                        objMissing, // AddToMru
                        objMissing, // TextCodepage
                        objMissing, // TextVisualLayout
                        objMissing // Local
                        );
        }

        internal void Notify(ExcelWorksheetHandle wks, bool bCreate)
        {
            if (bDisposing) return;

            lstSheet.Remove(wks);
            if (bCreate) lstSheet.Add(wks);
        }

        public void Dispose()
        {
            // Returns early once the workbook has been released, so a second call does nothing.
            if (wbk == null) return;

            this.bDisposing = true;

            foreach(var wks in this.lstSheet)
            {
                try
                {
                    wks.Dispose();
                }
                catch
                {
                    // Ignore errors.
                }
            }
            this.lstSheet.Clear();

            try
            {
                // The workbook is closed once, after its sheets are released.
                wbk.Close();
                Marshal.ReleaseComObject(wbk);
                wbk = null;
            }
            catch
            {
                // Ignore errors.
            }

            // Runs even when closing failed.
            ExcelApplication.Notify(this, false);
        }
    }
}
