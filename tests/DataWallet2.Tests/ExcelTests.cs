/*
 * Checks the spreadsheet code in both directions. A workbook built and saved with ExcelApplication
 * is read back by ExcelImporter. Separately, the private column naming of the writer and the
 * reader is compared at chosen indices, with private static or instance members invoked through
 * Call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using ExcelHandler;
using TabbedDataHandler;
using Xunit;
using ZenraTra.Office;

namespace DataWallet2.Tests
{
    public class ExcelTests
    {
        static object Call(object target, Type t, string sMethod, params object[] args) =>
            t.GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).Invoke(target, args);

        [Fact]
        public void WorkbookWrittenByExcelApplicationIsImported()
        {
            // Save appends ".xlsx" to this base path, as both the open below and the cleanup in
            // finally expect.
            string sBase = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                using (ExcelWorkbookHandle wb = ExcelApplication.CreateWorkbook())
                {
                    ExcelWorksheetHandle ws = wb.CreateWorksheet("Logins");
                    ws.AddRow(new List<string> { "Site", "User" }, new ExcelWorksheetHandle.RowOptions { bBold = true, bBorders = true, clr = Color.Yellow });
                    ws.AddRow(new List<string> { "a.com", "me" }, null);
                    ws.AddRow(new List<string> { "b.org", "you" }, null);
                    ws.SetColumnWidths(new List<int> { 160, 80 });
                    wb.CreateWorksheet("Empty");
                    wb.CreateWorksheet(" ").AddRow(new List<string>(), new ExcelWorksheetHandle.RowOptions());
                    // A 40-character sheet name, which the importer later lists cut to 31
                    // characters.
                    wb.CreateWorksheet(new string('L', 40));
                    wb.Save(sBase);

                    ExcelWorkbookHandle wbOther = ExcelApplication.CreateWorkbook();
                    wbOther.Dispose();
                    // Saving a workbook after Dispose must throw rather than write a file.
                    Assert.ThrowsAny<Exception>(() => wbOther.Save(sBase + "2")); // closed
                }
                using (var imp = new ExcelImporter())
                {
                    Call(imp, typeof(ExcelImporter), "OpenNewWorkBook", sBase + ".xlsx");
                    Assert.Contains("Logins", imp.SheetNames);
                    Assert.Contains(new string('L', 31), imp.SheetNames);
                    Assert.True(imp.LoadWorksheet(imp.SheetNames.IndexOf("Logins")));
                    // The first row becomes the field names and the rows after it become the data.
                    Assert.Equal(new[] { "Site", "User" }, imp.Dataset.Fields.Select(f => f.Name));
                    Assert.Equal(new[] { "a.com|me", "b.org|you" }, imp.Dataset.Data.Select(r => string.Join("|", r)));
                    Assert.True(imp.LoadWorksheet(imp.SheetNames.IndexOf("Empty")));
                    // A sheet with no cells still loads, as a void dataset.
                    Assert.True(imp.Dataset.IsVoid());
                }
            }
            finally { File.Delete(sBase + ".xlsx"); File.Delete(sBase + "2.xlsx"); }
        }

        [Theory]
        [InlineData(0, "A")]
        [InlineData(25, "Z")]
        [InlineData(26, "AA")]
        [InlineData(701, "ZZ")]
        [InlineData(702, "AAA")]
        public void ColumnNamesAreBijectiveBase26(int iCol, string sName)
        {
            // CellName takes a zero-based row then column, so row index 2 appears as 3. Bijective
            // base 26 has no zero digit: 701 splits as 26 and 26, giving ZZ, and 702 is the first
            // three-letter name, AAA.
            Assert.Equal(sName + "3", Call(null, typeof(ExcelWorksheetHandle), "CellName", 2, iCol));
            Assert.Equal(sName, Call(new ExcelImporter(), typeof(ExcelImporter), "ColumnName", iCol));
        }
    }
}
