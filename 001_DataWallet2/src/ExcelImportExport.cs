/*
 * Moves a DW2Doc to and from Excel workbooks, using a file dialog to pick the file in each
 * direction. Import loads each worksheet of the chosen workbook as a NamedDataset, and Export
 * writes each dataset to its own worksheet. On export, SafeWorksheetName and PruneWorksheetName
 * make the sheet names, and ConvertToWorksheet writes a bold header row and then the data rows.
 * Both entry points catch exceptions into sMsg and return true only when sMsg stayed null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

using ZenraTra.General;
using ZenraTra.Forms;
using ZenraTra.Office;

using TabbedDataHandler;

using ExcelHandler;

namespace DataWallet2
{
    public static class ExcelImportExport
    {
        /// <summary>
        /// On success doc holds one dataset per non-empty sheet, named after that sheet and titled
        /// after the file name. On any exception sMsg gets the message, doc is set to null and
        /// false is returned.
        /// </summary>
        public static bool Import(
            Form formOwner,
            out DW2Doc doc,
            out string sMsg)
        {
            doc = new DW2Doc();
            sMsg = null;
            ExcelImporter siei = null;
            try
            {
                siei = new ExcelImporter();
                using (DataWallet2Main.CursorGuard())
                {
                    using (OpenFileDialog ofd = new OpenFileDialog())
                    {
                        if (siei.OpenWorkBook(formOwner, ofd))
                        {
                            // A workbook with no sheets is an error rather than an empty document.
                            if (siei.SheetNames.Count < 1)
                                throw new ApplicationException("No worksheets in workbook");
                            doc.PrettyName = Path.GetFileNameWithoutExtension(ofd.FileName);
                            for (int i = 0; i < siei.SheetNames.Count; ++i)
                            {
                                if (!siei.LoadWorksheet(i))
                                    throw new ApplicationException(
                                        "Loading worksheet failed (unknown error).");
                                string sWkshtName = siei.SheetNames[i];
                                TabbedData tbd = siei.Dataset;
                                // Empty sheets are skipped, not added as datasets, so a workbook
                                // whose sheets are all empty still succeeds with zero datasets.
                                if (tbd.IsVoid())
                                {
                                    System.Diagnostics.Trace.WriteLine(String.Format(
                                        "ExcelImportExport.Import: sheet '{0}' is empty.",
                                        sWkshtName));
                                    continue;
                                }
                                tbd.Justify(true);
                                NamedDataset ds = new NamedDataset(sWkshtName, tbd);
                                doc.Datasets.Add(ds);
                            }
                        }
                        else
                        {
                            // A cancelled dialog, or a workbook that would not open (already
                            // reported), imports nothing: false with sMsg null.
                            doc = null;
                            return false;
                        }
                    }
                }
                // Marking the new document dirty lets the caller treat it as unsaved, since it did
                // not come from a saved document file.
                doc.LastUpdated = DateTime.Now;
                doc.Dirty = true;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
            }
            finally
            {
                siei.Dispose();
            }
            if (sMsg != null)
                doc = null;
            return sMsg == null;
        }

        /// <summary>
        /// Returns true with nothing written when the save dialog is cancelled, because sMsg stays
        /// null and no workbook is created.
        /// </summary>
        public static bool Export(Form formOwner, DW2Doc doc, out string sMsg)
        {
            ExcelWorkbookHandle wkbkOut = null;
            string sFname = null;
            sMsg = null;
            // Both lists are appended in the same order, so the disposal loop in the finally block
            // can reach every sheet made before any exception.
            List<ExcelWorksheetHandle> lstWkshts = new List<ExcelWorksheetHandle>();
            List<string> lstWkshtNames = new List<string>();
            try
            {
                using (DataWallet2Main.CursorGuard())
                {
                    using (SaveFileDialog sfd = new SaveFileDialog())
                    {
                        sfd.FileName = "ExcelExport.xlsx";
                        sfd.AddExtension = true;
                        if (sfd.ShowDialog(formOwner) == DialogResult.OK)
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            sFname = sfd.FileName;
                            // Strips the extension from the chosen path: for example,
                            // "C:\\out\\Data.xlsx" becomes "C:\\out\\Data" before it is handed to
                            // Save.
                            sFname = Path.Combine(
                                Path.GetDirectoryName(sFname),
                                Path.GetFileNameWithoutExtension(sFname));
                            wkbkOut = ExcelApplication.CreateWorkbook();
                            foreach (NamedDataset nmdst in doc.Datasets)
                            {
                                string sSafeName = SafeWorksheetName(nmdst.Name, lstWkshtNames);
                                ExcelWorksheetHandle wkshnd =
                                    ConvertToWorksheet(nmdst, sSafeName, wkbkOut);
                                lstWkshts.Add(wkshnd);
                                lstWkshtNames.Add(sSafeName);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
            }
            finally
            {
                if (wkbkOut != null)
                {
                    // The workbook is saved only if no exception occurred. It is disposed either
                    // way, so a failed export still releases the workbook and any sheets already
                    // made.
                    if (sMsg == null && !String.IsNullOrEmpty(sFname))
                    {
                        wkbkOut.Save(sFname);
                    }

                    for (int i = 0; i < lstWkshts.Count; ++i)
                    {
                        ExcelWorksheetHandle xwkShtHnd = lstWkshts[i];
                        // The list slot is cleared before Dispose is called on the handle.
                        lstWkshts[i] = null;
                        if (xwkShtHnd != null)
                            xwkShtHnd.Dispose();
                    }
                    wkbkOut.Dispose();
                    wkbkOut = null;
                }
            }

            Cursor.Current = Cursors.Default;
            return sMsg == null;
        }

        /// <summary>
        /// Dedupes against names already used in this export by adding a counter that starts at 2.
        /// If "Sales" is taken, the result is "Sales 2", and if that is also taken, "Sales 3". The
        /// counter is built on the pruned name, not on the last candidate.
        /// </summary>
        static string SafeWorksheetName(string sName, List<string> lstWkshtNames)
        {
            int iWkshtNmDisambiguator = 2;
            string sPrunedName = PruneWorksheetName(sName);
            string sSafeName = sPrunedName;
            while (lstWkshtNames.Contains(sSafeName))
                sSafeName = String.Format("{0} {1}", sPrunedName, iWkshtNmDisambiguator++);
            return sSafeName;
        }

        static string PruneWorksheetName(string sName)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in sName)
            {
                char cTameChar = c;
                // Each character in the first string is swapped for the character at the same
                // index in the second. For example, "a/b:c" becomes "a_b c", because '/' maps to
                // '_' and ':' maps to a space.
                int iBadCharPos = "\\/*[]:?!".IndexOf(c);
                if (iBadCharPos >= 0)
                    cTameChar = "-_.() #="[iBadCharPos];
                sb.Append(cTameChar);
            }
            return sb.ToString();
        }

        static ExcelWorksheetHandle ConvertToWorksheet(
            NamedDataset nmdst,
            string sSafeName,
            ExcelWorkbookHandle wkbkOut)
        {
            // The sheet must exist before any rows are added. Autofit runs last, so the column
            // widths take in the header row as well as all the data rows.
            ExcelWorksheetHandle wkshndOutput = wkbkOut.CreateWorksheet(sSafeName);

            WriteExcelHeader(nmdst.Dataset, wkshndOutput);
            WriteExcelDetail(nmdst.Dataset, wkshndOutput);

            wkshndOutput.SetColumnAutofit();
            return wkshndOutput;
        }

        static void WriteExcelHeader(TabbedData tbd, ExcelWorksheetHandle wkshnd)
        {
            List<string> lstOut = new List<string>();
            foreach (TabbedField fld in tbd.Fields)
            {
                lstOut.Add(fld.Name);
            }
            // Only the header row gets bold options. Detail rows get default RowOptions.
            ExcelWorksheetHandle.RowOptions ro = new ExcelWorksheetHandle.RowOptions();
            ro.bBold = true;
            wkshnd.AddRow(lstOut, ro);
        }

        static void WriteExcelDetail(TabbedData tbd, ExcelWorksheetHandle wkshnd)
        {
            // Writes one worksheet row per DataList, in the order they appear in tbd.Data, beneath
            // the header.
            foreach (DataList dl in tbd.Data)
            {
                wkshnd.AddRow(dl, new ExcelWorksheetHandle.RowOptions());
            }
        }
    }
}
