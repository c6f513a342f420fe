/*
 * Tests PrintDataset, which lays out a wallet's datasets with a TabbedGrid. PreviewPrintController
 * runs whole print jobs in memory to count pages, and private methods are called by reflection
 * with hand-built page events to check the body rectangle and how many rows one page takes. Each
 * test loads comma-separated text with a header line into a grid and wraps the data in a
 * DatasetTuple inside a DatasetTupleList. Passing a tuple as the constructor's second argument
 * prints that dataset; leaving it out prints the whole list.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using TabbedControls;
using TabbedDataHandler;
using TabbedPrint;
using Xunit;

namespace DataWallet2.Tests
{
    // Needs a default printer (.ci/run sets up CUPS with its PDF printer).
    public class PrintTests
    {
        /// <summary>
        /// Prints a two-column dataset of cRows rows through the preview controller and returns the
        /// number of pages produced.
        /// </summary>
        static int PreviewPages(int cRows)
        {
            string sText = "Site,User\r\n" + string.Concat(Enumerable.Range(1, cRows).Select(i => $"site{i}.example.com,user{i}\r\n"));
            using (var frm = new Form())
            {
                var tbg = new TabbedGrid { Dock = DockStyle.Fill };
                frm.Controls.Add(tbg);
                frm.Show();
                TabbedData tbd = TabbedData.OpenDelimited(sText, false, ',');
                tbg.LoadData(tbd);

                // As FormDataWallet2.GetDatasetPrinter builds it for the selected dataset.
                var tpl = new PrintDataset.DatasetTuple("Set", tbd);
                var psd = new PrintDataset(new PrintDataset.DatasetTupleList("Wallet") { tpl }, tpl, new PrintDataset.PrintParams(tbg));
                psd.DefaultPageSettings = new PageSettings();
                var ctl = new PreviewPrintController();
                psd.PrintController = ctl;
                psd.Print();
                // The preview controller keeps one entry per printed page.
                return ctl.GetPreviewPageInfo().Length;
            }
        }

        [Fact]
        public void LandscapePageKeepsUnequalMargins()
        {
            using (var frm = new Form())
            using (var bmp = new Bitmap(10, 10))
            using (var g = Graphics.FromImage(bmp))
            {
                var tbg = new TabbedGrid();
                frm.Controls.Add(tbg);
                TabbedData tbd = TabbedData.OpenDelimited("Site\r\na.example.com\r\n", false, ',');
                tbg.LoadData(tbd);
                var tpl = new PrintDataset.DatasetTuple("Set", tbd);
                var psd = new PrintDataset(new PrintDataset.DatasetTupleList("Wallet") { tpl }, tpl, new PrintDataset.PrintParams(tbg));

                // A4 landscape, left 40 mm, top 10 mm, the others 25 mm, in hundredths of an inch;
                // the margin bounds are those Mono gives for it (right edge past the page).
                var ps = new PageSettings { Landscape = true, PaperSize = new PaperSize("A4", 827, 1169), Margins = new Margins(157, 98, 39, 98) };
                var ev = new PrintPageEventArgs(g, new Rectangle(157, 39, 1032, 572), new Rectangle(0, 0, 1169, 827), ps);
                // PrintHeaderFooter returns the body area left between the header and the footer.
                var r = (RectangleF)typeof(PrintDataset).GetMethod("PrintHeaderFooter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(psd, new object[] { ev, tpl });

                // The header runs from the top margin at 39 down to the body's top.
                float fHeaderHeight = r.Top - 39;
                // The right edge must be the page width minus the right margin, 1169 - 98 = 1071,
                // not the margin bounds' right edge at 157 + 1032 = 1189. The bottom plus one
                // header height must reach 827 - 98 = 729, although the margin bounds end at 39 +
                // 572 = 611. So a band as tall as the header is kept above the bottom margin.
                Assert.Equal(1169 - 98, r.Right, 1);
                Assert.Equal(827 - 98, r.Bottom + fHeaderHeight, 1);
            }
        }

        [Fact]
        public void LongDatasetPrintsOnSeveralPagesAndShortOnOne()
        {
            Assert.True(PreviewPages(120) > 1);
            Assert.Equal(1, PreviewPages(3));
        }

        [Fact]
        public void PageTakesOnlyTheRowsThatFit()
        {
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
            using (var frm = new Form())
            using (var bmp = new Bitmap(10, 10))
            using (var g = Graphics.FromImage(bmp))
            {
                var tbg = new TabbedGrid();
                frm.Controls.Add(tbg);
                TabbedData tbd = TabbedData.OpenDelimited("Site\r\n" + string.Concat(Enumerable.Range(1, 200).Select(i => $"s{i}\r\n")), false, ',');
                tbg.LoadData(tbd);
                var tpl = new PrintDataset.DatasetTuple("Set", tbd);
                var psd = new PrintDataset(new PrintDataset.DatasetTupleList("Wallet") { tpl }, tpl, new PrintDataset.PrintParams(tbg));
                float fyRow = (float)typeof(PrintDataset).GetField("fyRow", Private).GetValue(psd);

                // Bottom margins across one row height, so the body holds every fraction of a row.
                for (int iBottom = 100; iBottom <= 100 + fyRow; iBottom++)
                {
                    // Each pass widens the bottom margin by one hundredth of an inch, shrinking
                    // the body that PrintHeaderFooter returns as r.
                    var ps = new PageSettings { PaperSize = new PaperSize("Letter", 850, 1100), Margins = new Margins(100, 100, 100, iBottom) };
                    var ev = new PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900 - iBottom), new Rectangle(0, 0, 850, 1100), ps);
                    var r = (RectangleF)typeof(PrintDataset).GetMethod("PrintHeaderFooter", Private).Invoke(psd, new object[] { ev, tpl });
                    // iLastRow is reset so the page starts at the first row; after
                    // PrintNextSetPage it holds the number of rows taken.
                    typeof(PrintDataset).GetField("iLastRow", Private).SetValue(psd, 0);
                    typeof(PrintDataset).GetMethod("PrintNextSetPage", Private).Invoke(psd, new object[] { ev, tpl });
                    int cRows = (int)typeof(PrintDataset).GetField("iLastRow", Private).GetValue(psd);
                    // One row more than the rows taken must still fit, within 0.01 for float
                    // rounding. For example, with rows of 20 and a body of 610, at most 29 rows
                    // may be taken, since 30 × 20 = 600.
                    Assert.True((cRows + 1) * fyRow <= r.Height + 0.01, $"{cRows} rows of {fyRow} in {r.Height}");
                }
            }
        }

        [Fact]
        public void WholeWalletPrintsDatasetsWithMoreFieldsThanTheGrid()
        {
            using (var frm = new Form())
            {
                var tbg = TabbedControlsTests.ShowGrid(frm, TabbedData.OpenDelimited("Site\r\na.example.com\r\n", false, ','));

                // As FormDataWallet2.GetDatasetPrinter builds it with the wallet selected.
                var lst = new PrintDataset.DatasetTupleList("Wallet") { new PrintDataset.DatasetTuple("Cards", TabbedData.OpenDelimited("Bank,Number,Expires\r\nb,4111,12/30\r\n", false, ',')) };
                // No tuple is selected, so the whole list prints. Cards has three fields while the
                // grid holds one, and the job must still come out as a single page.
                var psd = new PrintDataset(lst, new PrintDataset.PrintParams(tbg));
                psd.DefaultPageSettings = new PageSettings();
                var ctl = new PreviewPrintController();
                psd.PrintController = ctl;
                psd.Print();
                Assert.Single(ctl.GetPreviewPageInfo());
            }
        }
    }
}
