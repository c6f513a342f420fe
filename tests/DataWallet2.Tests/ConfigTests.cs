/*
 * Runs the ZenraTra.Config serializers against small document types declared here. Each test
 * writes into a fresh temporary folder that the constructor creates and Dispose deletes. The Save
 * and Load helpers send one call to either the compressed or the plain methods, so each theory
 * covers both storage forms, with and without a password. The tests pin down round trips,
 * wrong-password and wrong-type refusals, overwriting a longer file, keeping the old file when a
 * save fails, and case-insensitive dictionary keys.
 */
using System;
using System.IO;
using Xunit;
using ZenraTra.Config;

namespace DataWallet2.Tests
{
    public class TestSettings : XMLConfig
    {
        public string Note { get; set; }
        public CaseInsensitiveStringKeySerializableDictionary<string> Hashes { get; set; } =
            new CaseInsensitiveStringKeySerializableDictionary<string>();
    }

    /// <summary>
    /// Saving an instance whose Note is "fail" throws from the Failing getter, so serialization
    /// breaks partway through. The empty setter lets the property still be read back on load.
    /// </summary>
    public class FailingSettings : XMLConfig
    {
        public string Note { get; set; }
        public string Failing { get => Note == "fail" ? throw new InvalidOperationException("no") : ""; set { } }
    }

    public class TestDoc : SerializedDocument
    {
        /// <summary>
        /// Runs before the first TestDoc is created or loaded, so every TestDoc save and load here
        /// uses qualified document identity.
        /// </summary>
        static TestDoc() { UseQualifiedDocumentIdentity = true; }
        public string Note { get; set; }
    }

    public class ConfigTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "ConfigTests" + Guid.NewGuid().ToString("N"));

        public ConfigTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        string File(string name) => Path.Combine(dir, name);

        /// <summary>
        /// When compressed is true, both helpers use the static compressed methods. Otherwise Save
        /// is the instance method and Load is the plain static one.
        /// </summary>
        static bool Save<T>(T doc, string path, bool compressed, string password, out string msg)
            where T : UtilitySerializer, new()
            => compressed ? UtilitySerializer.SaveCompressed(path, password, doc, out msg) : doc.Save(path, password, out msg);

        static bool Load<T>(string path, bool compressed, string password, out T doc, out string msg)
            where T : UtilitySerializer, new()
            => compressed ? UtilitySerializer.LoadCompressed(path, password, out doc, out msg)
                          : UtilitySerializer.Load(path, password, out doc, out msg);

        [Theory]
        [InlineData(true, "secret")]
        [InlineData(true, null)]
        [InlineData(false, "secret")]
        [InlineData(false, null)]
        public void SavedDocumentLoadsBackAndStays(bool compressed, string? password)
        {
            string path = File("w.dw2xz");
            Assert.True(Save(new TestDoc { Note = "hello" }, path, compressed, password, out string msg), msg);
            Assert.True(Load(path, compressed, password, out TestDoc doc, out msg), msg);
            Assert.Equal("hello", doc.Note);
            // The loaded document records the path it came from, and loading must leave the file
            // in place.
            Assert.Equal(path, doc.LoadedDocumentPath);
            Assert.True(System.IO.File.Exists(path));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void WrongPasswordGivesFalseAndMessage(bool compressed)
        {
            string path = File("w.dw2xz");
            Assert.True(Save(new TestSettings { Note = "hello" }, path, compressed, "right", out string msg), msg);
            Assert.False(Load(path, compressed, "wrong", out TestSettings doc, out msg));
            // A failed load returns no document and a message starting "Error: ", instead of
            // throwing.
            Assert.Null(doc);
            Assert.StartsWith("Error: ", msg);
        }

        [Theory]
        [InlineData(true, "secret")]
        [InlineData(false, "secret")]
        [InlineData(false, null)]
        public void ShorterSaveOverLongerFileStillLoads(bool compressed, string? password)
        {
            string path = File("s.xml");
            // The 5000-character note makes the first file much longer than the second, so any
            // bytes of the old file left behind would spoil the load that follows.
            Assert.True(Save(new TestSettings { Note = new string('x', 5000) }, path, compressed, password, out string msg), msg);
            Assert.True(Save(new TestSettings { Note = "short" }, path, compressed, password, out msg), msg);
            Assert.True(Load(path, compressed, password, out TestSettings doc, out msg), msg);
            Assert.Equal("short", doc.Note);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("secret")]
        public void FailedSaveKeepsThePreviousFile(string? password)
        {
            string path = File("f.xml");
            Assert.True(new FailingSettings { Note = "kept" }.Save(path, password, out string msg), msg);
            // This save throws during serialization. The load after it requires the file from the
            // first save, with Note "kept", to be untouched.
            Assert.False(new FailingSettings { Note = "fail" }.Save(path, password, out msg));
            Assert.True(UtilitySerializer.Load(path, password, out FailingSettings back, out msg), msg);
            Assert.Equal("kept", back.Note);
        }

        [Fact]
        public void ResourceStringComesFromTheGivenAssembly()
        {
            // Reads an embedded text resource from the assembly that defines PatternFieldsList,
            // and checks only its header line.
            Assert.StartsWith("Country,Code", UtilitySerializer.GetResourceString(typeof(TabbedDataHandler.PatternFieldsList), "TLDCountries.csv"));
        }

        [Fact]
        public void FilterGivesFileDialogFilter()
        {
            var fid = new FileIdentifier
            {
                new FileIdentifier.Extension(FileIdentifier.Extension.EMode.SaveOpen,
                    FileIdentifier.Extension.EStore.Single, ".dw2xz", "DataWallet2 documents", true)
            };
            // The expected text is the description, the pattern in parentheses, a bar, then the
            // pattern again.
            Assert.Equal("DataWallet2 documents (*.dw2xz)|*.dw2xz", fid.Filter(FileIdentifier.Extension.EMode.SaveOpen));
        }

        [Fact]
        public void DictionaryIgnoresKeyCaseAfterXmlRoundTrip()
        {
            var settings = new TestSettings();
            settings.Hashes.Add(@"C:\A.dw2xz", "abc");
            string path = File("d.xml");
            Assert.True(settings.Save(path, null, out string msg), msg);
            Assert.True(UtilitySerializer.Load(path, null, out TestSettings back, out msg), msg);
            // The key was stored as C:\A.dw2xz and is looked up with different letter cases. The
            // dictionary must still compare keys case-insensitively after XML deserialization.
            Assert.True(back.Hashes.TryGetValue(@"c:\a.DW2XZ", out string hash));
            Assert.Equal("abc", hash);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void VerifyIdentityRefusesOtherDocumentType(bool document)
        {
            string path = File("o.xml");
            string msg;
            if (document)
            {
                // Overriding DocumentTypeName before saving makes the file claim another type.
                // Loading it must then fail with "not of same type", for documents and settings
                // alike.
                Assert.True(new TestDoc { DocumentTypeName = "Other.TestDoc" }.Save(path, null, out msg), msg);
                Assert.False(UtilitySerializer.Load(path, null, out TestDoc doc, out msg));
            }
            else
            {
                Assert.True(new TestSettings { DocumentTypeName = "Other" }.Save(path, null, out msg), msg);
                Assert.False(UtilitySerializer.Load(path, null, out TestSettings cfg, out msg));
            }
            Assert.Contains("not of same type", msg);
        }
    }
}
