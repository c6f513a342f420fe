/*
 * Reads and writes Windows registry file-type associations. GetShellOpenCommand reads the default
 * value of a class's shell\open\command key under HKEY_CLASSES_ROOT, and OpenWithAvailable probes
 * four Open With locations. The Safely helpers turn registry errors into a null result or a silent
 * no-op. DocType carries one document type's extension, class name, description and icon. It uses
 * those helpers to register or remove the link from extension to class, the icon and open command,
 * and a per-user Explorer Open With entry.
 */
using System;
using System.IO;
using Microsoft.Win32;
using GenUtil = ZenraTra.General;
using RSUtil = ZenraTra.General.RegHandler;

namespace ZenraTra.General
{
    static public class RegHandler
    {
        static public string GetShellOpenCommandApplication(string sAppName)
        {
            // Looks under HKCR\Applications\<sAppName>.
            string sApps = String.Format("Applications\\{0}", sAppName);

            return (GetShellOpenCommand(sApps));
        }

        static public string GetShellOpenCommand(string sSubKey)
        {
            string sRet = null;
            string sLastError = null;

            try
            {
                string sRefined = String.Format("{0}\\shell\\open\\command", sSubKey);
                RegistryKey rk = Registry.ClassesRoot.OpenSubKey(sRefined);

                // Reads the key's default (unnamed) value. Any failure ends in the catch and
                // returns null, such as a missing key leaving rk null or a non-string value
                // failing the cast.
                sRet = (string)rk.GetValue(null, null);
                rk.Close();
            }

            catch (System.Exception ex)
            {
                sLastError = ex.Message;
            }

            return (sRet);
        }
        
        static private bool OpenWithAvailableHelper(string sExt, bool bExplorer, bool bProgIds)
        {
            RegistryKey regkey = null;
            string sKey = null;
            bool bAvailable = false;
            // Explorer locations always count values. Under HKCR, bUseValue follows bProgIds, so
            // OpenWithProgids counts values while OpenWithList counts subkeys.
            bool bUseValue = true;  // otherwise use SubKeyCount

            if (bExplorer)
            {
                // Builds the per-user path HKCU\...\FileExts\<ext>\OpenWithProgids or
                // \OpenWithList.
                sKey = DocType.ExplorerFileExtKeyDocOpenWith(sExt, bProgIds);
                regkey = Registry.CurrentUser.OpenSubKey(sKey);
            }
            else
            {
                sKey = DocType.KeyNameOpenWith(sExt, bProgIds);
                regkey = Registry.ClassesRoot.OpenSubKey(sKey);
                bUseValue = bProgIds;
            }

            // The type counts as available only when the key exists and has at least one entry of
            // the kind being counted.
            bAvailable = ((regkey != null)
                  && ((bUseValue) ? (regkey.ValueCount) : (regkey.SubKeyCount)) > 0);

            if ( regkey != null )
                regkey.Close();

            return (bAvailable);
        }

        static public bool OpenWithAvailable(string sExtension)
        {
            bool bAvailable = false; ;
            string sLastError = null;

            try
            {
                // Stops at the first location that has entries; any registry exception leaves the
                // result false.
                bAvailable = (OpenWithAvailableHelper(sExtension, true, true) // explorer, value
                         || OpenWithAvailableHelper(sExtension, true, false) // explorer, key
                         || OpenWithAvailableHelper(sExtension, false, true) // not explorer,value
                         || OpenWithAvailableHelper(sExtension, false, false));   // not explorer, key
            }

            catch (System.Exception ex)
            {
                sLastError = ex.Message;
            }
            return (bAvailable);
        }

        static public RegistryKey RegKeyOpenSafely(RegistryKey rkBase,string sSubKey, bool bWritable)
        {
            RegistryKey rkRet = null;
            try
            {
                // OpenSubKey returns null for a missing key, and the catch maps exceptions such as
                // denied access to null as well, so callers test for null instead of catching.
                rkRet = rkBase.OpenSubKey(sSubKey, bWritable);
            }
            catch
            {
                if (rkRet != null)
                    rkRet.Close();
                rkRet = null;
            }
            return (rkRet);
        }

        static public RegistryKey RegKeyCreateSafely(RegistryKey rkBase, string sSubKey)
        {
            RegistryKey rkRet = null;
            try
            {
                // Opens the key writable first so an existing key is reused; only a missing key is
                // created. Returns null on failure.
                rkRet = RegKeyOpenSafely(rkBase, sSubKey, true);
                if( rkRet == null)
                    rkRet = rkBase.CreateSubKey(sSubKey);                
            }
            catch
            {
                if (rkRet != null)
                    rkRet.Close();
                rkRet = null;
            }
            return (rkRet);
        }

        static public void RegKeyDeleteSubTree(RegistryKey rkBase, string sSubKey)
        {
            try
            {
                // Every error is swallowed, a missing subkey included, so removal is best-effort.
                rkBase.DeleteSubKeyTree(sSubKey);
            }
            catch
            {
            }        
        }

        public struct DocType
        {
            public string sDocExt;
            /// <summary>
            /// sDocName is the class key name that the extension's default value points to.
            /// sIconFile is resolved against the executable's folder during registration.
            /// </summary>
            public string sDocName;
            public string sDocComment;
            public int iDocIconIndex;
            public string sIconFile;

            public DocType(string sExt, string sName, string sComment, int iIndex, string sIconFile)
            {
                this.sDocExt = sExt;
                this.sDocName = sName;
                this.sDocComment = sComment;
                this.iDocIconIndex = iIndex;
                this.sIconFile = sIconFile;
            }

            public string IconPath(string sPathBase)
            {
                // Path.Combine returns sIconFile unchanged when it is already rooted.
                return (Path.Combine(sPathBase, sIconFile));
            }

            public string IconPathIndex(string sPathBase)
            {
                string sPath = IconPath(sPathBase);
                // Forms "path,index", the icon reference that RegisterDocumentClass writes to
                // DefaultIcon.
                return (string.Format("{0},{1}", sPath, iDocIconIndex));
            }

            public bool AlreadyRegistered()
            {
                // Checks only the class key HKCR\<sDocName>, not the extension key.
                RegistryKey rk = RSUtil.RegKeyOpenSafely(Registry.ClassesRoot, this.sDocName, false);
                bool bOK = (rk != null);
                if (bOK)
                    rk.Close();

                return (bOK);
            }
            const string sOpenWithProgids = "OpenWithProgids";
            const string sOpenWithList = "OpenWithList";

            static public string KeyNameOpenWith(string sExt, bool bProgIds)
            {
                // Gives the relative key "<ext>\OpenWithProgids" or "<ext>\OpenWithList", which is
                // used both under HKCR and under Explorer's FileExts key.
                return (string.Format(@"{0}\{1}", sExt, (bProgIds)?sOpenWithProgids:sOpenWithList));
            }

            static public string ExplorerFileExtKey
            {
                get{return(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts");}
            }

            public string ExplorerFileExtKeyDocOpenWith(bool bProgIds)
            {
                return (ExplorerFileExtKeyDocOpenWith(this.sDocExt, bProgIds));
            }
            static public string ExplorerFileExtKeyDocOpenWith(string sExt, bool bProgIds)
            {
                return (string.Format(@"{0}\{1}", ExplorerFileExtKey, KeyNameOpenWith(sExt, bProgIds)));
            }

            public bool RegisterDocumentClass(string sExePathFile)
            {
                RegistryKey rkExtOpenWith = null,
                    rkDocName = null, 
                    rkIcon = null, 
                    rkShellCmd = null, 
                    rkOpenWithExp=null;
                bool bSuccess = false;
                try
                {
                    string sPathDir = System.IO.Path.GetDirectoryName(sExePathFile);
                    string sIconPath= this.IconPath(sPathDir);
                    // The icon must exist beside the executable before any key is written, so a
                    // missing icon leaves the registry untouched.
                    if( !File.Exists(sIconPath))
                        throw new ApplicationException("invalid document type icon path or missing file");

                    string sIconPathIndex= this.IconPathIndex(sPathDir);

                    rkExtOpenWith = RSUtil.RegKeyCreateSafely(Registry.ClassesRoot, sDocExt);
                    if (rkExtOpenWith == null)
                        throw new Exception("Registry access denied during create key");

                    // association\extension\ = classname
                    rkExtOpenWith.SetValue(null,  // setting default name
                                  sDocName);      // here we set the default to the document type

                    //  class name subkey
                    //

                    rkDocName = RSUtil.RegKeyCreateSafely(Registry.ClassesRoot, sDocName);
                    rkDocName.SetValue(null, sDocComment);

                    rkIcon = RSUtil.RegKeyCreateSafely(rkDocName, "DefaultIcon");
                    rkShellCmd = RSUtil.RegKeyCreateSafely(rkDocName, @"shell\open\command");

                    //Set the icon location for the document

                    rkIcon.SetValue(null, sIconPathIndex);

                    //Set the command for opening a document 

                    string sCmd = String.Format("\"{0}\" \"%1\"", sExePathFile);
                    // The quotes keep paths with spaces intact, and %1 is left for the shell to
                    // replace with the opened file's path.
                    rkShellCmd.SetValue(null, sCmd);

                    string sAppKey = this.ExplorerFileExtKeyDocOpenWith(true);
                    rkOpenWithExp = RSUtil.RegKeyCreateSafely(Registry.CurrentUser, sAppKey);
                    // Adds the class to the user's Explorer OpenWithProgids key for the extension,
                    // as a DWORD value named sDocName with data 0.
                    rkOpenWithExp.SetValue(this.sDocName, 0, RegistryValueKind.DWord);

                    bSuccess = true;
                }
                catch (System.Exception)
                {
                    // The rethrow means the method either returns true or throws; the finally
                    // block closes whichever keys were opened.
                    throw;
                }
                finally
                {
                    if (rkExtOpenWith != null)
                        rkExtOpenWith.Close();
                    if (rkDocName != null)
                        rkDocName.Close();
                    if (rkIcon != null)
                        rkIcon.Close();
                    if (rkShellCmd != null)
                        rkShellCmd.Close();
                    if( rkOpenWithExp != null)
                        rkOpenWithExp.Close();
                }

                return (bSuccess);
            }

            public bool UnregisterDocumentClass()
            {
                bool bSuccess = false;
                try
                {
                    // The HKCR deletions ignore errors. A failure in the per-user step still
                    // returns false after the HKCR keys are gone, for example when FileExts\<ext>
                    // does not exist and DeleteSubKeyTree throws.
                    RSUtil.RegKeyDeleteSubTree(Registry.ClassesRoot, sDocExt);
                    RSUtil.RegKeyDeleteSubTree(Registry.ClassesRoot, sDocName);
                    using (RegistryKey rkOWExp = RSUtil.RegKeyOpenSafely(Registry.CurrentUser, ExplorerFileExtKey, true))
                        rkOWExp.DeleteSubKeyTree(sDocExt);

                    bSuccess = true;
                }
                catch
                {
                    bSuccess = false;
                }
                return (bSuccess);
            }
        }
    }

}
