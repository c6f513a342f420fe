/*
 * Spot checks for assorted ZenraTra.General helpers: rounding, command-line parsing, graph entity
 * enumeration, path relocation, RowCol equality, time and RTF text, and the batch runner's
 * cancellation and output handling.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;
using ZenraTra.General;

namespace DataWallet2.Tests
{
    public class GeneralTests
    {
        [Fact]
        public void RoundingCarriesAndKeepsTheSign()
        {
            DoubleExplicit up = new DoubleExplicit(1.0, 0.9, 0);
            up.Round10(4, false);
            Assert.Equal(2.0, up.Value, 9);
            DoubleExplicit down = new DoubleExplicit(-1.0, -0.2, 0);
            down.Round(4, false);
            Assert.Equal(-1.25, down.Value, 9);
        }

        [Fact]
        public void ParserParsesTwice()
        {
            CmdParser p = new CmdParser();
            // Parsing a second argument list with the same parser must replace the first list's
            // arguments.
            Assert.True(p.Parse(new[] { "wallet", "-r" }, "r", 1));
            Assert.True(p.Parse(new[] { "other", "-r" }, "r", 1));
            Assert.Equal("other", p.GetArgument(0));
        }

        [Fact]
        public void EntitiesWalkOnPastADisposedVertex()
        {
            Dgraph dg = new Dgraph();
            new Dgraph.Vertex(dg);
            new Dgraph.Vertex(dg);
            int n = 0;
            // Disposing each vertex during the walk must neither stop it early nor repeat it. The
            // break after a third step keeps a looping enumeration from hanging the test.
            foreach (Dgraph.Vertex v in dg.Entities<Dgraph.Vertex>())
            {
                v.Dispose();
                if (++n > 2) break;
            }
            Assert.Equal(2, n);
        }

        [Fact]
        public void PathsUnderABaseWithTrailingSeparator()
        {
            // The base ends in a separator, yet the file below it must still count as inside, and
            // its relative part a/b.txt must move under out.
            string b = Path.Combine(Path.GetTempPath(), "in") + Path.DirectorySeparatorChar;
            string src = Path.Combine(b, "a", "b.txt");
            Assert.True(FileUtilities.IsSubFolder(b, src));
            Assert.Equal(Path.Combine("out", "a", "b.txt"), FileUtilities.ConvertPath(src, b, "out"));
        }

        [Fact]
        public void EqualRowColsAreOneKey()
        {
            Assert.Single(new HashSet<RowCol> { new RowCol(1, 2), new RowCol(1, 2) });
        }

        [Fact]
        public void TextHelpersKeepTheirInput()
        {
            CultureInfo was = Thread.CurrentThread.CurrentCulture;
            // FullTime's output depends on the current culture, so the culture is set to invariant
            // here and restored afterwards.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal("07/13/2011 11:58:47.349", TimeHelper.FullTime(new DateTime(2011, 7, 13, 11, 58, 47, 349)));
            }
            finally { Thread.CurrentThread.CurrentCulture = was; }
            // Braces and the backslash must each be escaped with a backslash.
            Assert.Contains(@"a\{b\}\\c", new RTFBuilder().AppendEscaped(@"a{b}\c").ToString());
        }

        static bool Ends(BatchExecutor.BatchRunner brun)
        {
            // Polls up to 100 times at 100 ms, about ten seconds in all, and treats any state
            // ordered after Running as finished.
            for (int i = 0; i < 100 && brun.State <= BatchExecutor.BatchRunner.EState.Running; i++)
                Thread.Sleep(100);
            return brun.State > BatchExecutor.BatchRunner.EState.Running;
        }

        [Fact]
        public void BatchCancelEndsTheProgramAndAThrowingOutputterDoesNotHang()
        {
            string flag = Path.Combine(Path.GetTempPath(), "batch" + Guid.NewGuid().ToString("N"));
            var brun = BatchExecutor.RunBatch("/bin/sh", "-c \"sleep 1; touch " + flag + "\"", null, null, null, true);
            // Cancelling at 200 ms falls inside the shell's one-second sleep. Waiting another 1.5
            // s then shows that touch never ran, and the cancel leaves no error message.
            Thread.Sleep(200);
            brun.CancelAsync();
            Assert.True(Ends(brun));
            Thread.Sleep(1500);
            Assert.False(File.Exists(flag));
            Assert.Null(brun.ErrorMessage);

            // yes piped through head writes 100000 lines while the output handler throws
            // IOException, and the run must still reach an end state.
            brun = BatchExecutor.RunBatch("/bin/sh", "-c \"yes | head -n 100000\"", null, (s, e) => { throw new IOException(); }, null);
            Assert.True(Ends(brun));
        }
    }
}
