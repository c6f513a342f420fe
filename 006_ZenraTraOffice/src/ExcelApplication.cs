/*
 * Keeps a single Excel automation instance, started on first use through Activate, and the list of
 * workbook handles open in it. Handles register and unregister through Notify. Once the list is
 * empty, Terminate quits the instance, releases it and clears the list, so the next Activate
 * starts a new one.
 */
using Microsoft.Office.Interop.Excel;

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenraTra.Office
{
    public static class ExcelApplication
    {
        static Microsoft.Office.Interop.Excel.Application xlapp = null;
        static List<ExcelWorkbookHandle> lstBooks = new List<ExcelWorkbookHandle>();

        internal static Microsoft.Office.Interop.Excel.Application App
        {
            get
            {
                Activate();
                return xlapp;
            }
        }

        public static ExcelWorkbookHandle CreateWorkbook()
        {
            Activate();
            return new ExcelWorkbookHandle();
        }

        internal static void Activate()
        {
            // Late-bound creation by ProgID, run only when no instance is held.
            if (xlapp == null) xlapp = (Microsoft.Office.Interop.Excel.Application)Microsoft.VisualBasic.Interaction.CreateObject("Excel.Application");
        }

        internal static void Terminate()
        {
            if (xlapp == null) return;

            try
            {
                xlapp.Quit();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Marshal.ReleaseComObject(xlapp);
            }
            catch
            {
                // Ignore errors.
            }

            // Reset even if Quit or the release threw, so a later Activate creates a fresh
            // instance.
            xlapp = null;
            lstBooks = new List<ExcelWorkbookHandle>();
        }

        // Called by ExcelWorkbookHandle when they are created/destroyed.
        internal static void Notify(ExcelWorkbookHandle hndBook, bool bCreate)
        {
            // Removing first keeps at most one entry per handle when it is added again.
            lstBooks.Remove(hndBook);
            if (bCreate) lstBooks.Add(hndBook);
            if (lstBooks.Count == 0) Terminate();
        }
    }
}
