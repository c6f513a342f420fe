/*
 * Opens URLs and local files in a chosen browser, using a table of launch commands built once when
 * the class is first used. The static constructor always adds Default and Edge, and adds Internet
 * Explorer, Firefox and Chrome only when their registry lookup returns a non-empty command.
 * BrowseFile turns a path into a file URL for BrowseUrl, which puts the URL in place of %1 and
 * starts the result either as a program plus arguments or through the shell. Remove edits the
 * shared table, so it affects every later call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace ZenraTra.General
{
    public static class BrowserLauncher
    {
        /// <summary>
        /// Receives the command after %1 has been replaced and returns the command that is then
        /// split and started.
        /// </summary>
        public delegate string ModifyCommand(string sCmd);

        public enum EBrowser
        {
            Default,
            IE,
            Firefox,
            Chrome,
            Edge
        }
        public class BrowserInfo
        {
            public EBrowser Type { get; set; }
            public string DisplayName { get; set; }
            public string ShellCommand { get; set; }

            public BrowserInfo()
            { }
        }

        /// <summary>
        /// Shared by all callers, so IsAvailable and GetInfo reflect the registry read at startup
        /// plus any Remove calls.
        /// </summary>
        private static Dictionary<EBrowser, BrowserInfo> dictBrowser = null;

        static BrowserLauncher()
        {
            dictBrowser = new Dictionary<EBrowser, BrowserInfo>();
            BrowserInfo bi = new BrowserInfo();
            bi.Type = EBrowser.Default;
            bi.DisplayName = "Default";
            // With %1 as the whole command, the substituted command is just the URL, which
            // BrowseUrl opens through the shell.
            bi.ShellCommand = "%1";
            dictBrowser.Add(EBrowser.Default, bi);
            
            bi = new BrowserInfo();
            bi.Type = EBrowser.IE;
            bi.DisplayName = "Internet Explorer";
            bi.ShellCommand = RegHandler.GetShellOpenCommandApplication("iexplore.exe");
            // A null or empty lookup result leaves this browser out of the table, so BrowseUrl
            // later returns false for it.
            if (!String.IsNullOrEmpty(bi.ShellCommand))
                dictBrowser.Add(EBrowser.IE, bi);
            
            bi = new BrowserInfo();
            bi.Type = EBrowser.Firefox;
            bi.DisplayName = "Firefox";
            bi.ShellCommand = RegHandler.GetShellOpenCommand("FirefoxHTML");
            if (!String.IsNullOrEmpty(bi.ShellCommand))
                dictBrowser.Add(EBrowser.Firefox, bi);

            bi = new BrowserInfo();
            bi.Type = EBrowser.Chrome;
            bi.DisplayName = "Chrome";
            bi.ShellCommand = RegHandler.GetShellOpenCommand("ChromeHTML");
            if (!String.IsNullOrEmpty(bi.ShellCommand))
                dictBrowser.Add(EBrowser.Chrome, bi);

            bi = new BrowserInfo();
            bi.Type = EBrowser.Edge;
            bi.DisplayName = "Edge";
            bi.ShellCommand = "microsoft-edge:%1";
            dictBrowser.Add(EBrowser.Edge, bi);
        }
        
        public static bool Remove(EBrowser eb)
        {
            if (dictBrowser.ContainsKey(eb))
            {
                dictBrowser.Remove(eb);
                return true;
            }
            return false;
        }

        public static bool IsAvailable(EBrowser eb)
        {
            return dictBrowser.ContainsKey(eb);
        }
        
        public static BrowserInfo GetInfo(EBrowser eb)
        {
            BrowserInfo bi;
            if (!dictBrowser.TryGetValue(eb, out bi))
                return null;
            return bi;
        }

        public static bool BrowseFile(EBrowser eb, string sPathFile, string sBookmark = null)
        {
            return BrowseUrl(eb, UrlFromFileName(sPathFile, sBookmark));
        }
        
        public static string UrlFromFileName(string sfnIn, string sBookmark = null)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("file:///{0}", sfnIn.Replace('\\', '/'));
            if (!String.IsNullOrEmpty(sBookmark))
                sb.AppendFormat("#{0}", sBookmark);
            return sb.ToString();
        }

        public static bool BrowseUrl(EBrowser eb, string sUrl)
        {
            return BrowseUrl(eb, sUrl, null);
        }
        
        public static bool BrowseUrl(EBrowser eb, string sUrl, ModifyCommand modCmd)
        {
            BrowserInfo bi;
            if (!dictBrowser.TryGetValue(eb, out bi))
                return false;
            string s = bi.ShellCommand;
            if (String.IsNullOrEmpty(s))
                return false;
            string sCommand = s.Replace("%1", sUrl);
            if (modCmd != null)
                sCommand = modCmd(sCommand);
            // Registry-based commands hold a program path followed by arguments, so the command is
            // split where ScanForStringBreak finds the break. If there is no break, nothing is
            // started and false is returned.
            if ((eb != EBrowser.Default) && (eb != EBrowser.Edge))
            {
                int i = ScanForStringBreak(sCommand);
                if (i < 0)
                    return false;
                String sArg = sCommand.Substring(i + 1);
                sCommand = sCommand.Substring(0, i);
                Process.Start(sCommand, sArg);
            }
            else if (eb == EBrowser.Edge)
            {
                string s1 = String.Format("microsoft-edge:{0}", sUrl);
                Process.Start(s1);
            }
            else if (eb != EBrowser.Edge)
            {
                // Reached only for Default, where the command is the bare URL.
                ShellStart(new ProcessStartInfo(sCommand));
            }
            return true;
        }

        /// <summary>
        /// Starts psi through the shell. Mono's shell execute does not hand a URL or document to the
        /// desktop, so there xdg-open opens it instead.
        /// </summary>
        public static Process ShellStart(ProcessStartInfo psi)
        {
            try
            {
                return Process.Start(psi);
            }
            catch (System.ComponentModel.Win32Exception) when (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // Quoting the file name keeps a path with spaces as a single xdg-open argument. On
                // other platforms the catch filter lets the Win32Exception through.
                return Process.Start(new ProcessStartInfo("xdg-open", "\"" + psi.FileName + "\"") { WorkingDirectory = psi.WorkingDirectory, UseShellExecute = false });
            }
        }

        /// <summary>
        /// Returns where the program part ends: either the first space outside quotes, or the
        /// position just after a closing quote. For "a b.exe" -x, the space at 2 is inside quotes
        /// and the closing quote at 8 gives 9, so the program is "a b.exe" and the argument is -x.
        /// For a.exe %1 it returns 5, and it returns -1 when neither kind of break exists.
        /// </summary>
        private static int ScanForStringBreak(string s) 
        {
            int index = -1;
            bool bInquote = false;
            for (int i = 0; index < 0 && i < s.Length; i++)
            {
                char ch = s[i];
                switch (ch)
                {
                    case '"':
                        if (bInquote)
                            index = i + 1;
                        else
                            bInquote = true; 
                        break;

                    case ' ':
                        if (!bInquote)
                            index = i;
                        else 
                            continue;
                        break;
                }
            }
            return index;
        }
    }
}
