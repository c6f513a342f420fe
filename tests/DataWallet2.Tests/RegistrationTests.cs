/*
 * Tests document registration with a registrar subclass pointed at the built exe, and checks that
 * a failed registration is rolled back. It also covers the password form, Cartesian/GDI point
 * conversion and desktop shortcut writing. Registration runs outside the program's Main, so each
 * registration test first calls CheckAdministratorPrivilege. That sets the program's static
 * privilege flag, which registration reads. The registration tests deregister in finally blocks so
 * the machine is left as it was, even when an assertion fails.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZenraTra.Forms;
using ZenraTra.General;

namespace DataWallet2.Tests
{
    public class RegistrationTests
    {
        // The test host is not DataWallet2.exe, so the registrar is pointed at the exe beside the
        // tests (its code base: xunit runs a shadow copy), which has Images/Wallet.ico next to it.
        class TestRegistrar : DW2DocumentRegistrar
        {
            /// <summary>
            /// CodeBase is a file URI, so it goes through Uri and LocalPath to become a plain
            /// filesystem path.
            /// </summary>
            public TestRegistrar() { sExePathFile = new Uri(typeof(DW2DocumentRegistrar).Assembly.CodeBase).LocalPath; }
        }

        // The exe name is too long for a registry key, so writing the application command key throws.
        class LongNameRegistrar : TestRegistrar
        {
            /// <summary>
            /// The name is 256 'x' characters plus ".exe", 260 in all, in the same directory as the
            /// real exe.
            /// </summary>
            public LongNameRegistrar() { sExePathFile = Path.Combine(Path.GetDirectoryName(sExePathFile), new string('x', 256) + ".exe"); }
        }

        // Main sets the privilege from IsAdministrator (root under Mono); the test host never runs Main.
        static void CheckAdministratorPrivilege()
        {
            // The main class is reached by name through reflection, so renaming it or
            // IsAdministrator makes GetType or GetMethod return null and the test fail with a
            // NullReferenceException.
            Type main = typeof(DW2DocumentRegistrar).Assembly.GetType("DataWallet2.DataWallet2Main");
            object admin = main.GetMethod("IsAdministrator", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // The flag is static, so one call serves every registrar created after it.
            main.GetProperty("HaveAdministratorPrivilege").SetValue(null, admin);
        }

        [Fact]
        public void RegisteringMakesDocumentsRegisteredAndDeregisteringUndoesIt()
        {
            CheckAdministratorPrivilege();
            var registrar = new TestRegistrar();
            // On failure the registrar's message becomes the assertion text.
            Assert.True(registrar.PerformDocumentRegistration(true, out string sMsg), sMsg);
            try
            {
                Assert.True(registrar.DocumentsRegistered());
            }
            finally
            {
                // Deregistering in finally runs even when the registered check fails, so no
                // registration outlives the test.
                Assert.True(registrar.PerformDocumentRegistration(false, out sMsg), sMsg);
            }
            Assert.False(registrar.DocumentsRegistered());
        }

        [Fact]
        public void FailedCommandKeyWriteReportsFailureAndRollsBack()
        {
            CheckAdministratorPrivilege();
            var registrar = new LongNameRegistrar();
            try
            {
                // The write fails partway, so DocumentsRegistered being false afterwards shows the
                // keys already written were removed.
                Assert.False(registrar.PerformDocumentRegistration(true, out string sMsg));
                Assert.False(registrar.DocumentsRegistered());
            }
            finally
            {
                // Cleanup deregisters whatever is left; its result is discarded because the test
                // outcome is already decided.
                registrar.PerformDocumentRegistration(false, out _);
            }
        }

        [Fact]
        public void QueryPasswordIgnoringStoredHashGivesTypedPassword()
        {
            using (var form = new FormPassword(FormPassword.EMode.QueryPassword, null))
            {
                // The stored hash is for a different password, so the typed one would only be
                // accepted because stored hashes are ignored.
                form.StoredPasswordHash = FormPassword.HashPassword("other1", FormPassword.EHash.SHA2);
                form.IgnoreStoredPasswordHashes = true;
                // Show creates the child controls; Find searches nested children, and the [0]
                // index throws if a control is renamed.
                form.Show();
                form.Controls.Find("tbxPassword", true)[0].Text = "secret1";
                ((Button)form.Controls.Find("butnOK", true)[0]).PerformClick();
                Assert.Equal("secret1", form.Password);
            }
        }

        [Fact]
        public void CartesianConversionMirrorsAboutTheFullHeight()
        {
            var ctl = new Control { Height = 100 };
            // Height 100 maps y 0 to 100 and y 70 to 30, so y becomes height minus y rather than
            // height minus one minus y.
            Assert.Equal(new Point(5, 100), TrigUtilities.SelfGDIFromCartesian(ctl, new Point(5, 0)));
            Assert.Equal(new Point(5, 30), TrigUtilities.CartesianFromSelfGDI(ctl, new Point(5, 70)));
        }

        [Fact]
        public void CreateWritesADesktopShortcutToTheQuotedWallet()
        {
            // Under Mono the desktop folder comes from XDG_DESKTOP_DIR; this one does not exist yet.
            string desktop = Path.Combine(Path.GetTempPath(), "RegistrationTests" + Guid.NewGuid().ToString("N"));
            string previous = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
            // The previous value is kept so the finally block can restore it; a null value there
            // removes the variable again.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            try
            {
                string wallet = Path.Combine(Path.GetTempPath(), "My Wallet.dw2xz");
                // With no executable, the shortcut targets the wallet file itself.
                Assert.True(new ShortCutMaker().Create(null, wallet, "DataWallet2: My Wallet.dw2xz", "My Wallet.lnk", out string sMsg), sMsg);
                Assert.Contains("TargetPath=\"" + wallet + "\"", File.ReadAllText(Path.Combine(desktop, "My Wallet.lnk")));
                // With an executable, the wallet is its argument.
                Assert.True(new ShortCutMaker().Create("/opt/dw/DataWallet2.exe", wallet, "DataWallet2", "Exe.lnk", out sMsg), sMsg);
                string lnk = File.ReadAllText(Path.Combine(desktop, "Exe.lnk"));
                // The trailing newline makes sure the target value is just the exe, with the
                // wallet not appended to it.
                Assert.Contains("TargetPath=\"/opt/dw/DataWallet2.exe\"\n", lnk);
                Assert.Contains("Arguments=\"" + wallet + "\"", lnk);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", previous);
                // The directory exists only if Create wrote something, so deletion is guarded.
                if (Directory.Exists(desktop))
                    Directory.Delete(desktop, true);
            }
        }
    }
}
