using System.Drawing.Printing;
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
                return ctl.GetPreviewPageInfo().Length;
            }
        }

        [Fact]
        public void LongDatasetPrintsOnSeveralPagesAndShortOnOne()
        {
            Assert.True(PreviewPages(120) > 1);
            Assert.Equal(1, PreviewPages(3));
        }
    }
}
