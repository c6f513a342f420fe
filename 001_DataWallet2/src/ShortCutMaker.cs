/*
 * Creates a desktop shortcut through the Windows Script Host COM objects. The shortcut either
 * opens a document directly or starts an executable with the document as its argument. Both paths
 * are wrapped in quotes when needed. Any COM or file error comes back through the out message, and
 * the method returns false.
 */
using IWshRuntimeLibrary;

using System;


namespace DataWallet2
    {
    public class ShortCutMaker
        {
        public ShortCutMaker( )
            {
            }

        public bool Create( string sExecutablePath, string sDocumentPath, string sTitle, string sShortcutName, out string sMsg )
            {
            sMsg = null;
            try
                {
                object oDesktop = "Desktop";
                WshShell wshShell = new WshShell ( );
                string sDesktopFolder = (string) wshShell.SpecialFolders.Item ( ref oDesktop );
                // The shortcut name is appended exactly as given, so it must carry the file
                // extension that CreateShortcut expects.
                sDesktopFolder += $"\\{sShortcutName}";
                IWshShortcut shortcut = (IWshShortcut) wshShell.CreateShortcut ( sDesktopFolder );

                shortcut.Description = sTitle;
                string sExecutable = QuoteIfNecessary ( sExecutablePath );
                string sDocument = QuoteIfNecessary ( sDocumentPath );
                // With no executable, the document path alone becomes the target; otherwise the
                // document is the executable's argument.
                if ( string.IsNullOrEmpty ( sExecutable ) )
                    {
                    sExecutable = sDocument;
                    }
                else
                    {
                    shortcut.Arguments = sDocument;
                    }

                shortcut.TargetPath = sExecutable;
                shortcut.Save ( );
                }
            catch ( Exception exc )
                {
                sMsg = exc.Message;
                }

            return sMsg == null;
            }

        private string QuoteIfNecessary( string s )
            {
            if ( string.IsNullOrEmpty ( s ) ) return s;
            s = s.Trim ( );
            // Null or empty input is returned unchanged. Otherwise the value is trimmed, and left
            // alone if it already starts with a quote. For example, C:\My Files\a.dw becomes
            // "C:\My Files\a.dw" in quotes.
            if ( s [ 0 ] == '"' ) return s;
            return '"' + s + '"';
            }
        }
    }
