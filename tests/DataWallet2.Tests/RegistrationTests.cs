using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace DataWallet2.Tests
{
    public class RegistrationTests
    {
        // The test host is not DataWallet2.exe, so the registrar is pointed at the exe beside the
        // tests (its code base: xunit runs a shadow copy), which has Images/Wallet.ico next to it.
        class TestRegistrar : DW2DocumentRegistrar
        {
            public TestRegistrar() { sExePathFile = new Uri(typeof(DW2DocumentRegistrar).Assembly.CodeBase).LocalPath; }
        }

        // Main sets the privilege from IsAdministrator (root under Mono); the test host never runs Main.
        static void CheckAdministratorPrivilege()
        {
            Type main = typeof(DW2DocumentRegistrar).Assembly.GetType("DataWallet2.DataWallet2Main");
            object admin = main.GetMethod("IsAdministrator", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            main.GetProperty("HaveAdministratorPrivilege").SetValue(null, admin);
        }

        [Fact]
        public void RegisteringMakesDocumentsRegisteredAndDeregisteringUndoesIt()
        {
            CheckAdministratorPrivilege();
            var registrar = new TestRegistrar();
            Assert.True(registrar.PerformDocumentRegistration(true, out string sMsg), sMsg);
            try
            {
                Assert.True(registrar.DocumentsRegistered());
            }
            finally
            {
                Assert.True(registrar.PerformDocumentRegistration(false, out sMsg), sMsg);
            }
            Assert.False(registrar.DocumentsRegistered());
        }

        [Fact]
        public void CreateWritesADesktopShortcutToTheQuotedWallet()
        {
            // Under Mono the desktop folder comes from XDG_DESKTOP_DIR; this one does not exist yet.
            string desktop = Path.Combine(Path.GetTempPath(), "RegistrationTests" + Guid.NewGuid().ToString("N"));
            string previous = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            try
            {
                string wallet = Path.Combine(Path.GetTempPath(), "My Wallet.dw2xz");
                Assert.True(new ShortCutMaker().Create(null, wallet, "DataWallet2: My Wallet.dw2xz", "My Wallet.lnk", out string sMsg), sMsg);
                Assert.Contains("TargetPath=\"" + wallet + "\"", File.ReadAllText(Path.Combine(desktop, "My Wallet.lnk")));
                // With an executable, the wallet is its argument.
                Assert.True(new ShortCutMaker().Create("/opt/dw/DataWallet2.exe", wallet, "DataWallet2", "Exe.lnk", out sMsg), sMsg);
                string lnk = File.ReadAllText(Path.Combine(desktop, "Exe.lnk"));
                Assert.Contains("TargetPath=\"/opt/dw/DataWallet2.exe\"\n", lnk);
                Assert.Contains("Arguments=\"" + wallet + "\"", lnk);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", previous);
                if (Directory.Exists(desktop))
                    Directory.Delete(desktop, true);
            }
        }
    }
}
