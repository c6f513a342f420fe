/*
 * Tests the wallet application end to end: encrypted and plain DW2Doc files, the per-dataset
 * recovery stack, the Configurator's password hashes and file history, the main form's commands,
 * the single-instance mutex and pipe, and the password generator. Each test gets its own temporary
 * folder from the constructor, which Dispose removes. Static state a test changes, such as the
 * configuration path, the current configuration or the recovery stacks, is saved first and
 * restored in a finally block. Private form members are reached by reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TabbedDataHandler;
using Xunit;
using ZenraTra.Config;
using ZenraTra.Forms;

namespace DataWallet2.Tests
{
    public class DataWalletTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "DataWalletTests" + Guid.NewGuid().ToString("N"));

        public DataWalletTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        string FilePath(string name) => Path.Combine(dir, name);

        /// <summary>
        /// Flattens a dataset to text, with cells joined by "|" and rows joined by spaces; a row of
        /// three empty cells shows as "||".
        /// </summary>
        static string Rows(TabbedData tbd) => string.Join(" ", tbd.Data.Select(r => string.Join("|", r)));

        /// <summary>
        /// Gives one entry per dataset (name, field names, rows), so two wallets can be compared as
        /// whole strings.
        /// </summary>
        static string Describe(DW2Doc doc) => string.Join(" / ", doc.Datasets.Select(nd =>
            nd.Name + ": " + string.Join(",", nd.Dataset.Fields.Select(f => f.Name)) + ": " + Rows(nd.Dataset)));
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Builds a two-dataset wallet. The first dataset has a site and a password containing
        /// XML-special characters; the second, "Cards", has one cell filled in its third row.
        /// </summary>
        static DW2Doc SampleWallet()
        {
            DW2Doc doc = DW2Doc.CreateEmptyDocument();
            doc.Datasets[0].Dataset.Data[0][0] = "bank.example";
            doc.Datasets[0].Dataset.Data[0][2] = "S3cr&t<pw>";
            NamedDataset nd = DW2Doc.CreateEmptyDataset();
            nd.Name = "Cards";
            nd.Dataset.Data[2][1] = "4111 1111";
            doc.Datasets.Add(nd);
            return doc;
        }

        [Fact]
        public void EncryptedWalletLoadsBackWithItsPassword()
        {
            DW2Doc doc = SampleWallet();
            string path = FilePath("home.dw2xz");
            Assert.True(doc.SaveZipEncrypt(path, "pa55word", out string msg), msg);
            // The site name must not appear anywhere in the saved file's text.
            Assert.DoesNotContain("bank.example", File.ReadAllText(path));

            Assert.True(DW2Doc.Load(path, "pa55word", out DW2Doc back, out msg), msg);
            Assert.Equal(Describe(doc), Describe(back));
            Assert.Contains("Website,Username,Password: bank.example||S3cr&t<pw>", Describe(back));
            Assert.Equal("pa55word", back.Password);
            // A freshly loaded wallet keeps the password it was opened with and counts as
            // unchanged.
            Assert.False(back.IsDirty());
        }

        [Fact]
        public void WrongPasswordFailsWithAMessage()
        {
            string path = FilePath("home.dw2xz");
            Assert.True(SampleWallet().SaveZipEncrypt(path, "right", out string msg), msg);
            Assert.False(DW2Doc.Load(path, "wrong", out DW2Doc doc, out msg));
            Assert.Null(doc);
            Assert.False(string.IsNullOrWhiteSpace(msg));
        }

        [Fact]
        public void PlainDw2RoundTripsWithoutPassword()
        {
            DW2Doc doc = SampleWallet();
            string path = FilePath("home.dw2");
            Assert.True(doc.Save(path, null, out string msg), msg); // as SaveUnencrypted does
            string text = File.ReadAllText(path);
            // A leading byte order mark is trimmed first, so the check holds whether or not one is
            // written.
            Assert.StartsWith("<?xml", text.TrimStart('\uFEFF'));
            Assert.Contains("bank.example", text);

            Assert.True(DW2Doc.Load(path, null, out DW2Doc back, out msg), msg);
            Assert.Equal(Describe(doc), Describe(back));
            Assert.Equal(doc.PrettyName, back.PrettyName);
        }

        [Fact]
        public void RecoverBringsBackEarlierRows()
        {
            DW2Doc.ClearRecoveries();
            try
            {
                NamedDataset nd = DW2Doc.CreateEmptyDocument().Datasets[0];
                nd.Dataset.Data[0][0] = "v1";
                Assert.False(DW2Doc.Recover(nd));
                DW2Doc.PushRecovery(nd); // baseline, as LoadGrid does
                foreach (string v in new[] { "v2", "v3" })
                {   // as SaveUpdatedDatasetGridIf: push the old content, then replace it
                    DW2Doc.PushRecovery(nd);
                    var edited = new TabbedData(nd.Dataset, true);
                    edited.Data[0][0] = v;
                    nd.Dataset = edited;
                }
                nd.Dataset.Data[1][1] = "unsaved";
                // The three entries are the baseline with v1, v1 again (pushed before the v2 edit)
                // and v2 (pushed before the v3 edit). The unsaved cell in the v3 dataset is in
                // none of them.
                Assert.Equal(3, DW2Doc.RecoveryCount(nd));

                Assert.True(DW2Doc.Recover(nd));
                // Each Recover restores the previous entry, so the v3 content and its unsaved cell
                // are gone. The three rows of three cells print as "v2||", "||", "||".
                Assert.Equal("v2|| || ||", Rows(nd.Dataset));
                Assert.True(DW2Doc.Recover(nd));
                Assert.Equal("v1|| || ||", Rows(nd.Dataset));
                // the final baseline is only peeked (RecoverCurrentGrid), so it stays available
                nd.Dataset.Data[0][0] = "changed";
                // With true as the second argument, the baseline content is returned and one entry
                // is still counted afterwards.
                Assert.Equal("v1|| || ||", Rows(DW2Doc.PopRecovery(nd, true)));
                Assert.Equal(1, DW2Doc.RecoveryCount(nd));
            }
            finally { DW2Doc.ClearRecoveries(); }
        }

        [Fact]
        public void ConfiguratorKeepsEulaHashesAndHistory()
        {
            string oldPath = XMLConfig.ConfigurationPath;
            PatternFieldsList oldFields = TabbedField.CurrentDynamicFields;
            try
            {
                // Pointing the configuration path at the temporary folder keeps Settings.xml out
                // of the real configuration.
                XMLConfig.ConfigurationPath = dir;
                string f1 = FilePath("one.dw2xz"), f2 = FilePath("two.dw2xz"), gone = FilePath("gone.dw2xz");
                File.WriteAllText(f1, "x");
                File.WriteAllText(f2, "x");

                Configurator cfg = Configurator.Load(); // no file yet: defaults
                Assert.Equal(Configurator.EEULAState.Ask, cfg.EulaState);
                cfg.EulaState = Configurator.EEULAState.Accept;
                // gone is registered but the file is never created. f1 is registered twice with
                // different passwords.
                cfg.RegisterFileAccess(gone, "pw0");
                cfg.RegisterFileAccess(f1, "pw1");
                cfg.RegisterFileAccess(f2, "pw2");
                cfg.RegisterFileAccess(f1, "pw1b");
                Assert.True(cfg.Save(out string msg), msg);
                Assert.Single(Directory.GetFiles(dir, "Settings.xml", SearchOption.AllDirectories));

                Configurator back = Configurator.Load();
                Assert.Equal(Configurator.EEULAState.Accept, back.EulaState);
                // The stored value is the SHA2 hash of the last password given for the file: pw1b
                // replaced pw1. The upper-cased f2 still finds its entry.
                Assert.Equal(FormPassword.HashPassword("pw1b", FormPassword.EHash.SHA2), back.GetStoredHashForFile(f1));
                Assert.Equal(FormPassword.HashPassword("pw2", FormPassword.EHash.SHA2), back.GetStoredHashForFile(f2.ToUpperInvariant()));
                Assert.Null(back.GetStoredHashForFile(gone));
                // gone, which does not exist, is left out. f1 was registered again after f2, so it
                // comes first and is also LastFileLoaded.
                Assert.Equal(new[] { f1, f2 }, back.ListFileHistory);
                Assert.Equal(f1, back.LastFileLoaded);
            }
            finally { XMLConfig.ConfigurationPath = oldPath; TabbedField.CurrentDynamicFields = oldFields; }
        }

        [Fact]
        public void OpenRecentListsFilesSavedInThisSession()
        {
            // CurrentConfiguration is a static property of a type looked up by name, so it is
            // read, replaced and restored through reflection.
            PropertyInfo current = typeof(FormDataWallet2).Assembly.GetType("DataWallet2.DataWallet2Main").GetProperty("CurrentConfiguration");
            object oldCfg = current.GetValue(null);
            try
            {
                string a = FilePath("A.dw2xz"), b = FilePath("B.dw2xz");
                File.WriteAllText(a, "x");
                File.WriteAllText(b, "x");
                var cfg = new Configurator();
                current.SetValue(null, cfg);
                using var form = new FormDataWallet2();
                cfg.RegisterFileAccess(a, "pwA"); // as a save records it
                cfg.RegisterFileAccess(b, "pwB");
                // The files were registered after the form was built, so activation must rebuild
                // the recent-file menu: newest first, with each path as the item's Tag.
                typeof(FormDataWallet2).GetMethod("HandleActivation", Private).Invoke(form, null);

                var recent = (System.Windows.Forms.ToolStripMenuItem)typeof(FormDataWallet2).GetField("menuFileOpenRecentFile", Private).GetValue(form);
                Assert.True(recent.Enabled);
                Assert.Equal(new[] { b, a }, recent.DropDownItems.Cast<System.Windows.Forms.ToolStripItem>().Select(i => i.Tag));
            }
            finally { current.SetValue(null, oldCfg); }
        }

        [Fact]
        public void DatasetTextMarksUnknownAndVoid()
        {
            Assert.Equal("<unknown> <void>", new NamedDataset().ToString());
            Assert.Equal("Cards", SampleWallet().Datasets[1].ToString());
        }

        /// <summary>
        /// Finds a private overload by the runtime types of the arguments, treating a null argument
        /// as a string, and invokes it on the form.
        /// </summary>
        static object Call(FormDataWallet2 form, string name, params object[] args) =>
            typeof(FormDataWallet2).GetMethod(name, Private, null, args.Select(a => a?.GetType() ?? typeof(string)).ToArray(), null).Invoke(form, args);

        /// <summary>A form holding the wallet, as opening it does; each modal dialog it shows is closed as by Cancel.</summary>
        static void WithWallet(DW2Doc doc, Action<FormDataWallet2, TreeNode> act)
        {
            PropertyInfo current = typeof(FormDataWallet2).Assembly.GetType("DataWallet2.DataWallet2Main").GetProperty("CurrentConfiguration");
            object oldCfg = current.GetValue(null);
            DW2Doc.ClearRecoveries();
            try
            {
                current.SetValue(null, new Configurator());
                using var form = new FormDataWallet2();
                using var timer = new System.Windows.Forms.Timer { Interval = 300 };
                // A modal dialog runs its own message loop, so this timer still ticks while one is
                // open. Closing every modal form ends its ShowDialog as a cancel.
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
                timer.Start();
                // With a document, AddDocumentToTree is found as the (DW2Doc, string) overload
                // because of the null argument. The tree node it returns is passed on; without a
                // document the node is null.
                act(form, doc == null ? null : (TreeNode)Call(form, "AddDocumentToTree", doc, null));
            }
            finally { current.SetValue(null, oldCfg); DW2Doc.ClearRecoveries(); }
        }

        [Fact]
        public void CancelledExcelImportGivesNoWallet() => WithWallet(null, (form, _) =>
        {
            Assert.False(ExcelImportExport.Import(form, out DW2Doc doc, out string msg));
            Assert.Null(doc);
            // A cancelled import returns false with neither a document nor a message.
            Assert.Null(msg);
        });

        [Fact]
        public void PrintPreviewTakesTheDatasetsInTheTree()
        {
            DW2Doc doc = SampleWallet();
            NamedDataset first = doc.Datasets[0];
            WithWallet(doc, (form, anchor) =>
            {
                // Removing the second dataset's node leaves only the first in the tree, and print
                // preview must rebuild doc.Datasets from the tree's nodes.
                anchor.Nodes.RemoveAt(1); // as Cut does
                Call(form, "HandlePrintPreview");
                Assert.Equal(new[] { first }, doc.Datasets);
            });
        }

        [Fact]
        public void RecoveredDatasetCountsAsUnsaved()
        {
            DW2Doc doc = SampleWallet();
            // The wallet starts clean, so the dirty flag asserted below can only come from
            // recovering the grid.
            doc.ResetDirty(); // as just saved
            WithWallet(doc, (form, anchor) =>
            {
                Call(form, "LoadGrid", anchor.Nodes[0]);
                Call(form, "RecoverCurrentGrid");
                Assert.True(doc.Datasets[0].IsDirty);
            });
        }

        [Fact]
        public void SecondInstancePayloadReachesTheFirst()
        {
            using (var mxp = new MXPBasic())
            {
                string id = Guid.NewGuid().ToString("N");
                Type t = typeof(MutexNamedPipe<MXPBasicPayload>);
                // The name fields are declared on MutexNamedPipe, so they are set through that
                // type, each with the random id appended.
                t.GetField("MutexName", Private).SetValue(mxp, "MNP_Mutex-Test" + id); // MXPBasic takes no names:
                t.GetField("PipeName", Private).SetValue(mxp, "MNP_Pipe-Test" + id);   // keep parallel runs apart
                Assert.True(mxp.InitializeFirstInstance(out string msg), msg);
                Assert.False(mxp.PayloadAvailable(out _));

                // A later copy whose mutex cannot tell (Mono's are per process) finds the pipe answering.
                using (var later = new MXPBasic())
                {
                    // This copy has a different mutex name but the first instance's pipe name, so
                    // only the answering pipe can show that another copy is running.
                    t.GetField("MutexName", Private).SetValue(later, "MNP_Mutex-Later" + id);
                    t.GetField("PipeName", Private).SetValue(later, "MNP_Pipe-Test" + id);
                    Assert.False(later.InitializeFirstInstance(out msg));
                    Assert.Null(msg); // told it is a later copy, not failing to start a server
                }

                var sent = new MXPBasicPayload { CommandLineArguments = { "/quiet", FilePath("My Wallet.dw2xz"), "secret" } };
                Assert.True(mxp.SendPayload(sent, out msg), msg);

                MXPBasicPayload got = null;
                var sw = Stopwatch.StartNew();
                // The payload arrives asynchronously, so the test polls every 20 ms for at most
                // five seconds before the null check decides.
                while (!mxp.PayloadAvailable(out got) && sw.Elapsed < TimeSpan.FromSeconds(5))
                    Thread.Sleep(20);
                Assert.NotNull(got);
                Assert.Equal(sent.CommandLineArguments, got.CommandLineArguments);
                // The arguments, including a path with a space, must arrive unchanged, and a plain
                // payload does not ask the first instance to quit.
                Assert.False(got.SignalQuit);
            }
        }

        [Fact]
        public void PasswordGeneratorHonoursCharSetAndLengths()
        {
            string oldSet = PasswordGenerator.CharSet;
            int oldMin = PasswordGenerator.MinChars, oldMax = PasswordGenerator.MaxChars;
            const string set = "abcdefghijkmnpqrstuvwxyz#";
            try
            {
                PasswordGenerator.CharSet = set; PasswordGenerator.MinChars = 3; PasswordGenerator.MaxChars = 5;
                // Draws two hundred passwords with lengths limited to 3 to 5. Every length must be
                // in range and every character from the set; both bounds and # must occur, and no
                // password may repeat.
                var pws = Enumerable.Range(0, 200).Select(_ => PasswordGenerator.Password()).ToList();
                Assert.All(pws, pw => Assert.InRange(pw.Length, 3, 5));
                Assert.All(pws, pw => Assert.True(pw.All(ch => set.IndexOf(ch) >= 0), pw));
                Assert.Contains(pws, pw => pw.Length == 3);
                Assert.Contains(pws, pw => pw.Length == 5);
                Assert.Contains(pws, pw => pw.Contains('#'));
                Assert.Equal(pws.Count, pws.Distinct().Count());
            }
            finally { PasswordGenerator.CharSet = oldSet; PasswordGenerator.MaxChars = oldMax; PasswordGenerator.MinChars = oldMin; }
        }
    }
}
