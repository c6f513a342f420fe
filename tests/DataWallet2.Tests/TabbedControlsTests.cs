/*
 * Tests tabbed data through the table accessor and the grid control: wrap-around enumeration, find
 * and replace, sorting, keyboard paste, row moves and deletes, dialog shutdown and CSV file
 * handling. Most tests share Sample, a two-column table with three data rows. The grid tests add a
 * TabbedGrid to a shown form before loading data. Find state travels between HandleFindReplace
 * calls in the returned result and the reused parameters.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TabbedControls;
using TabbedDataHandler;
using Xunit;

namespace DataWallet2.Tests
{
    public class TabbedControlsTests
    {
        /// <summary>
        /// The header is A,B, then the rows x,y / y,x / x,x; the string is parsed as text rather
        /// than opened as a file.
        /// </summary>
        static TabbedData Sample() => TabbedData.OpenDelimited("A,B\r\nx,y\r\ny,x\r\nx,x\r\n", false, ',');

        /// <summary>
        /// Each position is printed as "column,row"; iCol -1 walks all columns, while a column
        /// index walks just that column.
        /// </summary>
        static string Walk(TableAccessor acc, int c0, int r0, int c1, int r1, int iCol) =>
            string.Join(" ", acc.EnumerateTable(new TablePosition(c0, r0), new TablePosition(c1, r1), iCol).Select(p => p.Column + "," + p.Row));

        [Fact]
        public void EnumerateTableWrapsRoundFromTheLastPosition()
        {
            var acc = new TabbedDataAccessor(Sample());
            Assert.Equal(6, acc.Count);
            // Six cells, two columns by three rows. With both positions at (0,1), the walk starts
            // there, runs to the last row, wraps to row 0 and stops just before returning to
            // (0,1).
            Assert.Equal("0,1 1,1 0,2 1,2 0,0 1,0", Walk(acc, 0, 1, 0, 1, -1));
            // The walk starts at the second position (1,2) and wraps to row 0. It stops before
            // reaching the first position (0,1), so only three cells come out.
            Assert.Equal("1,2 0,0 1,0", Walk(acc, 0, 1, 1, 2, -1));
            // Limited to column 1, the full circle from (1,2) visits just the three cells of that
            // column.
            Assert.Equal("1,2 1,0 1,1", Walk(acc, 1, 2, 1, 2, 1));
        }

        [Fact]
        public void ReplaceAllOverTabbedDataThroughTheAccessor()
        {
            TabbedData tbd = Sample();
            var acc = new TabbedDataAccessor(tbd);
            var frp = new FindReplaceParameters { FindText = "x", ReplaceText = "z", Action = FindReplaceParameters.EAction.ReplaceAll };
            var start = new TablePosition(1, 1);
            // Passing the same start twice walks the whole table once, so every cell is tested
            // exactly once.
            foreach (var tpos in acc.EnumerateTable(start, start, -1))
                if (frp.MatchText(acc[tpos], out string sNew))
                    acc[tpos] = sNew;
            Assert.Equal("z|y y|z z|z", string.Join(" ", tbd.Data.Select(r => string.Join("|", r))));
        }

        [Fact]
        public void GridFindsNextAndReplacesAll()
        {
            using (var frm = new Form())
            {
                var tbg = new TabbedGrid { Dock = DockStyle.Fill };
                frm.Controls.Add(tbg);
                frm.Show();
                tbg.LoadData(Sample());
                var frp = new FindReplaceParameters { FindText = "x", Action = FindReplaceParameters.EAction.Find, TheGrid = tbg };

                // The first find lands on (0,0). The second skips the y cells at (1,0) and (0,1)
                // and lands on (1,1), whose value is x.
                Assert.True(TabbedGrid.HandleFindReplace(frp, out var fr));
                Assert.Equal((0, 0), (fr.LastFindColumn, fr.LastFindRow));
                Assert.True(TabbedGrid.HandleFindReplace(frp, out fr));
                Assert.Equal((1, 1), (fr.LastFindColumn, fr.LastFindRow));

                // ColumnIndex 1 limits the replace to column B, whose values y, x, x become y, z,
                // z, giving two changes.
                frp.ColumnIndex = 1;
                frp.ReplaceText = "z";
                frp.Action = FindReplaceParameters.EAction.ReplaceAll;
                // The match flag from the earlier finds is cleared before switching to
                // replace-all.
                frp.LastCellMatched = false;
                Assert.True(TabbedGrid.HandleFindReplace(frp, out fr));
                Assert.Equal(2, fr.ChangeCount);
                TabbedData back = tbg.ExtractData();
                Assert.Equal("x|y y|z x|z", string.Join(" ", back.Data.Select(r => string.Join("|", r))));
                // Replacing cells through the grid must mark it dirty.
                Assert.True(tbg.IsDirty);
            }
        }

        /// <summary>
        /// Adds the grid, shows the form and only then loads the data.
        /// </summary>
        internal static TabbedGrid ShowGrid(Form frm, TabbedData tbd)
        {
            var tbg = new TabbedGrid { Dock = DockStyle.Fill };
            frm.Controls.Add(tbg);
            frm.Show();
            tbg.LoadData(tbd);
            return tbg;
        }

        /// <summary>
        /// Only active rows are read, so the trailing new row is left out.
        /// </summary>
        static string ColumnText(TabbedGrid tbg, int iCol) =>
            string.Join(" ", Enumerable.Range(0, tbg.Grid.ActiveRowCount()).Select(i => tbg.Grid.GetSafeStringValue(iCol, i)));

        [Fact]
        public void SortOrdersByFieldTypeAndKeepsTheHeaderDirection()
        {
            using (var frm = new Form())
            {
                var tbg = ShowGrid(frm, TabbedData.OpenDelimited("N,Site\r\n100,http://www.zeta.co.uk\r\n9,http://aaa.example.com\r\n10,http://cloud.delta.net\r\n", false, ','));

                // Numeric ordering gives 9, 10, 100 rather than the string order 10, 100, 9.
                tbg.Grid.Sort(tbg.Grid.Columns[0], ListSortDirection.Ascending);
                Assert.Equal("9 10 100", ColumnText(tbg, 0));
                // URLs sort by base domain, so zeta, example and delta in descending order give
                // the N values 100, 9, 10.
                tbg.Grid.Sort(tbg.Grid.Columns[1], ListSortDirection.Descending);
                Assert.Equal("100 9 10", ColumnText(tbg, 0));
                Assert.Equal((tbg.Grid.Columns[1], SortOrder.Descending), (tbg.Grid.SortedColumn, tbg.Grid.SortOrder));
                Assert.Equal(SortOrder.Descending, tbg.Grid.Columns[1].HeaderCell.SortGlyphDirection);
                // After sorting, the new row must still be the last row.
                Assert.True(tbg.Grid.Rows[tbg.Grid.Rows.Count - 1].IsNewRow);
            }
        }

        [Fact]
        public void GridFindPassesBlankCellsOfAnAddedColumn()
        {
            using (var frm = new Form())
            {
                var tbg = ShowGrid(frm, Sample());
                // Column C is added empty, so its cells hold no value.
                tbg.Grid.AddColumnsUnsized(() => tbg.Grid.Columns.Add("C", "C"));
                var frp = new FindReplaceParameters { FindText = "y", Action = FindReplaceParameters.EAction.Find, TheGrid = tbg };

                Assert.True(TabbedGrid.HandleFindReplace(frp, out var fr));
                Assert.True(TabbedGrid.HandleFindReplace(frp, out fr));
                // The first find hits (1,0); the search then passes the blank (2,0) without
                // failing and stops on y at (0,1).
                Assert.Equal((0, 1), (fr.LastFindColumn, fr.LastFindRow));
            }
        }

        /// <summary>
        /// OnKeyDown is protected, so it is called by reflection; being virtual, the grid's own
        /// override handles the key.
        /// </summary>
        static void Key(TabbedGrid tbg, Keys k) =>
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tbg.Grid, new object[] { new KeyEventArgs(k) });

        [Fact]
        public void GridPastesByCtrlKeyOnlyAndTakesWindowsLineEnds()
        {
            using (var frm = new Form())
            {
                var tbg = ShowGrid(frm, Sample());
                tbg.Grid.CurrentCell = tbg.Grid[0, 0];
                Clipboard.SetText("p\r\n");
                // The trailing line end adds no empty element, so the list holds just "p".
                Assert.Equal(new[] { "p" }, TabbedDataGridView.GetClipboardDataList());
                Key(tbg, Keys.V);
                Key(tbg, Keys.X);
                // Plain V and X leave the cell unchanged, so pasting and cutting need the Ctrl
                // key.
                Assert.Equal("x", tbg.Grid.GetSafeStringValue(0, 0));
                Key(tbg, Keys.Control | Keys.V);
                Assert.Equal("p", tbg.Grid.GetSafeStringValue(0, 0));
            }
        }

        [Fact]
        public void RowMovesAndDeletesKeepTheData()
        {
            using (var frm = new Form())
            {
                var tbg = ShowGrid(frm, Sample());
                tbg.Grid.ReadOnly = true;
                // MoveRow refuses on a read-only grid and returns false, leaving the column as x y
                // x.
                Assert.False(tbg.Grid.MoveRow(0, 1));
                Assert.Equal("x y x", ColumnText(tbg, 0));
                tbg.Grid.ReadOnly = false;
                foreach (DataGridViewRow dgvr in tbg.Grid.Rows)
                    dgvr.Selected = true;
                // The new row is selected too, but only the three data rows are counted and
                // removed.
                Assert.Equal(3, tbg.Grid.DeleteSelectedRows());
                Assert.Equal(0, tbg.Grid.ActiveRowCount());
            }
        }

        [Fact]
        public void FieldEditBoxLoadsAndFindDialogLetsTheProgramExit()
        {
            Exception exLoad = null;
            // Errors raised while the field edit box loads surface through
            // Application.ThreadException, so they are caught here. The handler is removed before
            // asserting.
            ThreadExceptionEventHandler teh = (s, e) => exLoad = e.Exception;
            Application.ThreadException += teh;
            using (var frm = new Form())
            {
                frm.Controls.Add(new FieldEditBox());
                frm.Show();
                Application.ThreadException -= teh;
                Assert.Null(exLoad);
                var ffr = new FormFindReplace();
                ffr.Show(frm);
                var cea = new CancelEventArgs();
                // The find dialog must not cancel the exit, and it must be disposed by it.
                Application.Exit(cea);
                Assert.False(cea.Cancel);
                Assert.True(ffr.IsDisposed);
            }
        }

        [Fact]
        public void FileHandlerLoadsAndSavesCsv()
        {
            string sfn = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            try
            {
                File.WriteAllText(sfn, "Site,Password\r\nexample.com,\"p,w\"\r\n");
                TabbedData tbd = TabbedFileHandler.LoadFile(sfn, ',', true, out string sErr);
                Assert.Null(sErr);
                // The quoted field keeps its comma and loses its quotes.
                Assert.Equal("p,w", tbd.Data[0][1]);
                tbd.Data[0][0] = "other.org";
                Assert.True(TabbedFileHandler.SaveFile(tbd, sfn, ';', TabbedData.ESaveOptions.MinimizeQuotes, out sErr));
                // The expected lines still use commas although ';' was passed, so for this .csv
                // path the saved delimiter does not follow that argument. Only the field with a
                // comma is quoted.
                Assert.Equal(new[] { "Site,Password", "other.org,\"p,w\"" }, File.ReadAllLines(sfn));
                // An unrecognised extension throws ApplicationException rather than returning an
                // error string.
                Assert.Throws<ApplicationException>(() => TabbedFileHandler.LoadFile(sfn + ".doc", ',', true, out sErr));
            }
            finally { File.Delete(sfn); }
        }
    }
}
