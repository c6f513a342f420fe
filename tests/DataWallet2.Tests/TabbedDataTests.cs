/*
 * Tests the tabbed data model: delimited parsing and saving under the quoting options, appending,
 * pruning void fields, pattern fields, type discovery, URL comparison and row/column stepping. The
 * assembly-wide attribute turns off parallel tests for every test class. These tests change shared
 * static state, such as the dynamic field list, an environment variable, the clipboard and the
 * administrator flag, and concurrent runs could see each other's changes.
 */
using System;
using System.IO;
using System.Linq;
using TabbedDataHandler;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataWallet2.Tests
{
    public class TabbedDataTests
    {
        /// <summary>
        /// One field holds a comma and another holds doubled quotes, so both quoting cases are
        /// parsed.
        /// </summary>
        const string Csv = "Name,Note,Count\r\nalpha,\"one, two\",1\r\nbeta,\"say \"\"hi\"\"\",2\r\n";

        static string TempFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");

        [Fact]
        public void OpenDelimitedTakesHeaderAndQuotedFields()
        {
            TabbedData tbd = TabbedData.OpenDelimited(Csv, false, ',');
            Assert.Equal(new[] { "Name", "Note", "Count" }, tbd.Fields.Select(f => f.Name));
            Assert.Equal(2, tbd.Data.Count);
            Assert.Equal("one, two", tbd.Data[0][1]);
            Assert.Equal("say \"hi\"", tbd.Data[1][1]);
            // Spaces around an unquoted field are trimmed, a quoted comma stays in the field, and
            // a trailing delimiter gives a final empty field.
            Assert.Equal(new[] { "a b", "c,d", "" }, TabbedData.ParseDelimitedLine(" a b ,\"c,d\",", ','));

            // The last argument false means there is no header row. Both lines become data, and
            // the fields get generated names.
            TabbedData noHeader = TabbedData.OpenDelimited("x;y\r\nz;w\r\n", false, ';', false);
            Assert.Equal(2, noHeader.Data.Count);
            Assert.Equal(2, noHeader.Fields.Count);
            Assert.Equal(new[] { "Field 0", "Field 1" }, noHeader.Fields.Select(f => f.Name));
        }

        [Fact]
        public void AppendDelimitedOntoAnEmptyDatasetTakesTheColumns()
        {
            TabbedData tbd = new TabbedData();
            // An empty dataset takes its fields from the appended header.
            tbd.AppendDelimited("A,B\r\nx,y\r\n", false, ',');
            Assert.Equal(new[] { "A", "B" }, tbd.Fields.Select(f => f.Name));
            Assert.Equal(new[] { "x", "y" }, tbd.Data[0]);
        }

        [Fact]
        public void PruneVoidFieldsKeepsTheLastColumnWithData()
        {
            // Four fields by two rows; blanking columns 2 and 3 in every row leaves them with no
            // data.
            TabbedData tbd = TabbedData.CreateVoidData(4, 2);
            foreach (DataList dl in tbd.Data)
                dl[2] = dl[3] = "";
            // The return value is the number of fields removed.
            Assert.Equal(2, tbd.PruneVoidFields());
            Assert.Equal(2, tbd.Fields.Count);
            // Data in the remaining columns survives the pruning.
            Assert.Equal("1, 0", tbd.Data[0][1]);
        }

        [Fact]
        public void PatternWithIgnoreCaseTakesOtherLetterCase()
        {
            // The final true turns on ignore-case, so the lowercase pattern also accepts "ABC".
            RegExFieldDynamic rx = new RegExFieldParameters("Code", "^[a-z]+$", null, null, true).GetField();
            Assert.True(rx.IsValid("ABC"));
        }

        [Fact]
        public void SaveDelimitedQuotesAndRoundTrips()
        {
            TabbedData tbd = TabbedData.OpenDelimited(Csv, false, ',');
            string sfn = TempFile();
            try
            {
                // MinimizeQuotes quotes only the fields that need it. SuppressBOM drops the UTF-8
                // byte order mark, whose first byte is 0xEF.
                tbd.SaveDelimited(sfn, ',', TabbedData.ESaveOptions.MinimizeQuotes | TabbedData.ESaveOptions.SuppressBOM);
                string[] lines = File.ReadAllLines(sfn);
                Assert.Equal("Name,Note,Count", lines[0]);
                Assert.Equal("alpha,\"one, two\",1", lines[1]);
                Assert.Equal("beta,\"say \"\"hi\"\"\",2", lines[2]);
                Assert.NotEqual(0xEF, File.ReadAllBytes(sfn)[0]);

                // Passing true opens sfn as a file path.
                TabbedData back = TabbedData.OpenDelimited(sfn, true, ',');
                Assert.Equal(tbd.Data.Select(r => string.Join("|", r)), back.Data.Select(r => string.Join("|", r)));

                tbd.Fields[1].Visible = false;
                // Hiding Note and saving visible fields only leaves two columns. Without
                // MinimizeQuotes, every field is quoted. Without SuppressBOM, the mark is written.
                tbd.SaveDelimited(sfn, '\t', TabbedData.ESaveOptions.SuppressHeader | TabbedData.ESaveOptions.VisibleOnly);
                lines = File.ReadAllLines(sfn);
                Assert.Equal(2, lines.Length);
                Assert.Equal("\"alpha\"\t\"1\"", lines[0]);
                Assert.Equal(0xEF, File.ReadAllBytes(sfn)[0]);
            }
            finally { File.Delete(sfn); }
        }

        [Fact]
        public void DiscoveryFindsNumbersDatesAndUrls()
        {
            TabbedData tbd = TabbedData.OpenDelimited(
                "I,N,D,U,S\r\n1,1.5,2020-01-31,http://www.bbc.co.uk/news,x\r\n22,-3,1999-12-01,https://example.com,1\r\n,,,,\r\n", false, ',');
            Assert.Equal(new[] { TabbedField.EDataType.Integer, TabbedField.EDataType.Number, TabbedField.EDataType.DateTime,
                TabbedField.EDataType.URL, TabbedField.EDataType.String }, tbd.Fields.Select(f => f.DataType).ToArray());
        }

        [Fact]
        public void DefaultPatternListLoadsAndNamesAColumnType()
        {
            string sMsg;
            PatternFieldsList pfl = PatternFieldsList.LoadPatternResources(out sMsg);
            // A null message means the pattern resources loaded.
            Assert.Null(sMsg);
            Assert.NotNull(pfl.Find("EMail"));
            try
            {
                // The static list is replaced, so the finally block resets it to an empty list for
                // the other tests.
                TabbedField.CurrentDynamicFields = pfl;
                TabbedData tbd = TabbedData.OpenDelimited("Mail\r\na@b.org\r\nc.d@e.co.uk\r\n", false, ',');
                Assert.Equal("EMail", TabbedField.GetFieldType(tbd.Fields[0].DataType).ShortName);
            }
            finally { TabbedField.CurrentDynamicFields = new PatternFieldsList(); }
        }

        [Fact]
        public void UrlsSortByBaseDomainBeyondCountryCode()
        {
            // The base domains are zzz and mmm (co.uk is skipped with the country list), though a.zzz < b.mmm.
            int i;
            Assert.True(new FieldTypeURL().CompareStrings("http://a.zzz.co.uk/", "http://b.mmm.co.uk/", out i));
            // A true return means the strings could be compared; a positive result sorts the first
            // after the second.
            Assert.True(i > 0);
        }

        [Fact]
        public void RowColSteppingStaysInsideTheData()
        {
            TabbedData tbd = TabbedData.CreateVoidData(3, 2);
            TDRowCol rc = new TDRowCol(tbd);
            // Iterate walks all six cells of a three-field, two-row dataset. Value reads the cell
            // at the current position, and the last one is row 1, column 2.
            var seen = rc.Iterate().Select(p => rc.Value).ToList();
            Assert.Equal(6, seen.Count);
            Assert.Equal(tbd.Data[1][2], seen[5]);
            Assert.Equal(2, rc.Iterate(true, true, true).Count());
            rc.Iterate(true, false).First();
            // After one step of this iteration, the position is already on the last cell.
            Assert.Equal(tbd.Data[1][2], rc.Value);

            rc.Reset();
            rc.Bump();
            tbd.Justify(false);
            // Once Justify has run, Bump returns false rather than moving past the data.
            Assert.False(rc.Bump());
        }
    }
}
