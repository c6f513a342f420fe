/*
 * Wraps System.IO file and directory operations: path checks and rebasing, sorted directory
 * listings, attribute resets, deletion and picking a free indexed file name. The Try methods run
 * one operation and turn any exception into a false result plus its message. Deletion runs
 * DeleteDirectory, then ClearDirectory, then DeleteFile for each file, and clears attributes
 * before each delete so read-only entries don't block it. An optional callback is told about each
 * entry before and after its removal. A listing of "." is read from the current directory and
 * returned as ".\name" paths.
 */
namespace ZenraTra.General
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public static class FileUtilities
    {
        // -------------------------------------------------
        public delegate void DeleteDirectoryCallback(bool bBeforeDeletion, string sPath);

        // -------------------------------------------------
        public static DateTime DateVoid => GeneralDefaults.DateVoid;

        // ----------------------------------------------------
        // Verify whether the path given is an existing directory or file
        public static bool VerifyFilePath(string sPathTest, bool bDirectory, out string sFullPath)
        {
            // sFullPath is set before the early return, so a null, empty or blank input yields
            // false with sFullPath null; exceptions that GetFullPath raises for a malformed path
            // are not caught here.
            sFullPath = null;
            if (string.IsNullOrWhiteSpace(sPathTest)) return false;

            // Environment variables are expanded first, so "%TEMP%\log" becomes the real temporary
            // folder before being made absolute.
            string sExpanded = Environment.ExpandEnvironmentVariables(sPathTest);

            // Relative input is resolved against the current directory, e.g. "data" with current
            // directory "C:\work" gives "C:\work\data".
            sFullPath = Path.GetFullPath(sExpanded);

            // Only the requested kind counts: an existing file tested with bDirectory true gives
            // false, though sFullPath is still filled in.
            return bDirectory ? Directory.Exists(sFullPath) : File.Exists(sFullPath);
        }

        // -------------------------------------------------
        public static bool TryDeleteDirectory(string sDir, out string sMsg)
        {
            bool bOk = false;
            sMsg = null;
            try
            {
                // DeleteDirectory clears attributes and removes everything below sDir; a failure
                // partway leaves what was not yet deleted, and only the top exception's Message is
                // returned, not its inner ones.
                FileUtilities.DeleteDirectory(sDir);
                bOk = true;
            }
            catch (Exception ex)
            {
                bOk = false;
                sMsg = ex.Message;
            }
            return bOk;
        }

        // -------------------------------------------------
        public static bool TryDeleteFile(string sFile, out string sMsg)
        {
            bool bOk = false;
            sMsg = null;
            try
            {
                // DeleteFile resets attributes before deleting; the message comes from whichever
                // of the two steps threw.
                FileUtilities.DeleteFile(sFile);
                bOk = true;
            }
            catch (Exception ex)
            {
                bOk = false;
                sMsg = ex.Message;
            }
            return bOk;
        }

        // -------------------------------------------------
        public static bool TryGetFileInfo(string sFile, out FileInfo fi, out string sMsg)
        {
            fi = null;
            bool bOk = false;
            sMsg = null;
            try
            {
                // Constructing a FileInfo does not require the file to exist, so this succeeds for
                // a missing file and fails only on a null, empty or malformed path.
                fi = new FileInfo(sFile);
                bOk = true;
            }
            catch (Exception ex)
            {
                bOk = false;
                sMsg = ex.Message;
            }
            return bOk;
        }

        // -------------------------------------------------
        public static bool TryCreateDirectoryIf(string sPath, out string sMsg)
        {
            sMsg = null;

            // An existing directory counts as success with sMsg left null, without calling
            // CreateDirectory.
            if (Directory.Exists(sPath)) return true;

            return TryCreateDirectory(sPath, out sMsg);
        }


        // -------------------------------------------------
        public static bool TryCreateDirectory(string sPath, out string sMsg)
        {
            bool bOk = false;
            sMsg = null;
            try
            {
                // CreateDirectory also creates any missing parents, e.g. "C:\a\b\c" when only
                // "C:\a" exists.
                Directory.CreateDirectory(sPath);
                bOk = true;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
                bOk = false;
            }
            return bOk;
        }

        // -----------------------------------------
        public static DateTime MostRecentModification(string sFileName)
        {
            FileInfo fi = new FileInfo(sFileName);

            // DateVoid marks an unset time. If the creation time is void, the last access time is
            // returned; otherwise, if the write time is void, the creation time; otherwise the
            // later of the two, e.g. created 10:00 and last written 09:00 returns 10:00.
            if (fi.CreationTime == DateVoid) return fi.LastAccessTime;
            else if (fi.LastWriteTime == DateVoid) return fi.CreationTime;
            else return (fi.CreationTime > fi.LastWriteTime) ? fi.CreationTime : fi.LastWriteTime;
        }

        // -----------------------------------------
        public static bool IsFileNewer(string sFileNew, string sFileCurrent)
        {
            bool bNewer = true;

            try
            {
                // Equal times give false; any exception from either lookup, such as for a null or
                // malformed path, lands in the catch and gives true.
                bNewer = FileUtilities.MostRecentModification(sFileNew) > FileUtilities.MostRecentModification(sFileCurrent);
            }
            catch
            {
                bNewer = true; // Error => Copy
            }

            return bNewer;
        }

        // ------------------------------------------------------
        public static bool IsSamePath(string spa, string spb)
        {
            // Compares whole strings ignoring case, with no normalization: "C:\A" matches "c:\a",
            // but "C:\a\" and "C:\a" differ; two nulls compare equal.
            return (string.Compare(spa, spb, true) == 0);
        }

        // ------------------------------------------------------
        public static bool IsSubFolder(string sBaseFolder, string sPath)
        {
            // A relative path on either side gives false. A sPath shorter than the base fails the
            // prefix compare below, so sPath[sBaseFolder.Length] is only read when sPath is
            // longer.
            if (!Path.IsPathRooted(sPath) || !Path.IsPathRooted(sBaseFolder)) return false;

            // sBaseFolder must be a substring of sPath starting at index 0
            if (string.Compare(sBaseFolder, 0, sPath, 0, sBaseFolder.Length, true) != 0) return false;

            // If sPath is longer than sBaseFolder, make sure the next character is a directory separator
            char dsep = Path.DirectorySeparatorChar;

            // The separator check keeps "C:\dir2" from matching base "C:\dir". A path equal to the
            // base counts as a subfolder. A base ending in a separator, such as "C:\dir\", already
            // ends at a boundary, so "C:\dir\x" is under it.
            bool bSubFolder = (sPath.Length == sBaseFolder.Length || sBaseFolder[sBaseFolder.Length - 1] == dsep || (sPath[sBaseFolder.Length] == dsep));

            return bSubFolder;
        }

        // ------------------------------------------------------
        public static string ConvertPath(string sSourcePath, string sSourceBase, string sOutputBase)
        {
            // ----------- Strip out the subdirectory and file names and put them onto this stack
            Stack<string> stkSubDirAndFile = new Stack<string>();

            // ------------------------------------------ Begin at the end
            string s = sSourcePath;
            // The path is walked upward to sSourceBase with names stacked, then they are appended
            // to sOutputBase in order: "C:\in\a\b.txt" with base "C:\in" and output "D:\out"
            // stacks "b.txt" and "a" and returns "D:\out\a\b.txt". A source equal to the base
            // returns sOutputBase unchanged.
            string outPath = sOutputBase;

            // ------------ Loop while there is a difference between them
            // Trailing separators are ignored, so base "C:\in\" stops the walk at "C:\in".
            while (!IsSamePath(s.TrimEnd(Path.DirectorySeparatorChar), sSourceBase.TrimEnd(Path.DirectorySeparatorChar)))
            {
                // ----------------------- Stack the file or subdirectory
                stkSubDirAndFile.Push(Path.GetFileName(s));

                // ------------------ Drop the file or subdirectory name
                s = Path.GetDirectoryName(s);

                // ---------------------------------- Make sure s is valid
                if (string.IsNullOrEmpty(s) || !Path.IsPathRooted(s))
                {
                    // A source outside the base climbs to its root and stops here with every part
                    // stacked: "E:\x\y.txt" with base "C:\in" stacks "y.txt", "x" and the empty
                    // name of "E:\", giving "D:\out\x\y.txt" with the drive dropped.
                    break;
                }
            }

            // ------------ Loop while we have the parts coming off the stack
            while (stkSubDirAndFile.Count > 0)
            {
                // ------------- Add the next directory or file to the output path
                outPath = Path.Combine(outPath, stkSubDirAndFile.Pop());
            }

            return outPath;
        }

        // -------------------------------------------------
        public static bool DirectoryEmpty(string sPath)
        {
            // ----------------- If the directory doesn't exist, it is empty
            if (!Directory.Exists(sPath)) return true;

            // Both arrays are fetched only to count them; a listing error such as denied access
            // propagates to the caller.
            string[] asFiles = Directory.GetFiles(sPath);
            string[] asDirs = Directory.GetDirectories(sPath);

            return (asFiles.Length == 0 && asDirs.Length == 0);
        }

        // -------------------------------------------------
        public static List<string> GetDirectoryElements(string sPath, bool bDirs, bool bSort = true)
        {
            List<string> lstDirElements = new List<string>();

            // Only the exact string "." triggers the current-directory substitution and the later
            // reduction to ".\name" form; ".\" or "./sub" are used as given.
            bool bTransform = (sPath == ".");
            if (bTransform) sPath = Directory.GetCurrentDirectory();

            try
            {
                if (Directory.Exists(sPath))
                {
                    string[] asElements = bDirs ? Directory.GetDirectories(sPath) : Directory.GetFiles(sPath);

                    lstDirElements = asElements.ToList();

                    // Reduction runs before sorting, so entries are ordered by their reduced
                    // strings, compared without case.
                    if (bTransform) lstDirElements = ReduceFileDirNameList(lstDirElements, sPath);
                    if (bSort) lstDirElements.Sort(StringComparer.InvariantCultureIgnoreCase);
                }
            }
            catch
            {
                // Any listing failure returns an empty list instead of throwing, so callers cannot
                // tell an unreadable directory from an empty or missing one.
                lstDirElements.Clear();
            }

            return lstDirElements;
        }

        // -------------------------------------------------
        // Make "D:\dir\.\another" from "D:\dir\.\"
        // Make "D:\dir\.\aFile.c" from "D:\dir\.\"
        private static string ReducePath(string sPathIn, string sPathRemove)
        {
            // The prefix is removed when it matches without case, e.g. "C:\work\a.c" minus
            // "C:\work" gives "\a.c", and the leading "." turns it into ".\a.c"; a path not
            // starting with the prefix comes back unchanged.
            int iLen = sPathRemove.Length;

            // sPathRemove must be a substring of sPathIn starting at index 0
            if (string.Compare(sPathIn, 0, sPathRemove, 0, iLen, true) == 0)
            {
                sPathIn = sPathIn.Substring(iLen);
                if (sPathIn[0] == '\\') sPathIn = "." + sPathIn;
            }

            return sPathIn;
        }

        // -------------------------------------------------
        // Make "D:\dir\.\another" from "D:\dir\.\"
        // Make "D:\dir\.\aFile.c" from "D:\dir\.\"
        private static List<string> ReduceFileDirNameList(List<string> lstPaths, string sPathRemove)
        {
            List<string> lstOut = new List<string>();
            // Input order is kept; each entry is reduced on its own.
            lstPaths.ForEach(p => lstOut.Add(ReducePath(p, sPathRemove)));

            return lstOut;
        }

        // -------------------------------------------------
        public static List<string> GetDirectoryElements(string sPath, bool bDirs, string sSearchPattern, SearchOption srchOptions = SearchOption.TopDirectoryOnly, bool bSort = true)
        {
            List<string> lstDirElements = new List<string>();

            bool bTransform = (sPath == ".");
            if (bTransform) sPath = Directory.GetCurrentDirectory();

            try
            {
                if (Directory.Exists(sPath))
                {
                    // With SearchOption.AllDirectories, nested entries are included, and the "."
                    // reduction turns them into paths like ".\sub\x.c".
                    string[] asElements = bDirs 
                        ? Directory.GetDirectories(sPath, sSearchPattern, srchOptions)
                        : Directory.GetFiles(sPath, sSearchPattern, srchOptions);

                    lstDirElements = asElements.ToList();

                    if (bTransform) lstDirElements = ReduceFileDirNameList(lstDirElements, sPath);
                    if (bSort) lstDirElements.Sort(StringComparer.InvariantCultureIgnoreCase);
                }
            }
            catch
            {
                lstDirElements.Clear();
            }

            return lstDirElements;
        }

        // -------------------------------------------------
        public static bool IsDirectoryAccessible(string sPath)
        {
            bool bAccessible = false;

            try
            {
                if (Directory.Exists(sPath))
                {
                    // Listing subdirectories serves as a probe: a directory that exists but can't
                    // be read throws here and gives false, and a missing directory also gives
                    // false.
                    string[] asDirs = Directory.GetDirectories(sPath);
                    bAccessible = true;
                }
            }
            catch
            {
                bAccessible = false;
            }

            return bAccessible;
        }

        // -------------------------------------------------
        public static void SetAttributesNormal(string sPath)
        {
            // Every subdirectory is descended first, then the files of this level are reset; only
            // files get Normal, and the directories themselves keep their attributes. Listing
            // errors give empty lists, so an unreadable folder is passed over silently.
            List<string> lstDirs = FileUtilities.GetDirectoryElements(sPath, true, true);    // Whoa, recursion 
            List<string> lstFiles = FileUtilities.GetDirectoryElements(sPath, false, true);

            lstDirs.ForEach(d => SetAttributesNormal(d));
            lstFiles.ForEach(f => FileUtilities.SetFileAttributesNormal(f));
        }

        // --------------------------------------------------
        public static void SetFileAttributesNormal(string sFile)
        {
            FileInfo fi = new FileInfo(sFile);
            // Normal replaces every attribute, ReadOnly included; a read-only file would otherwise
            // make File.Delete throw.
            fi.Attributes = FileAttributes.Normal;
        }

        // --------------------------------------------------
        public static void SetDirectoryAttributesNormal(string sPath)
        {
            DirectoryInfo di = new DirectoryInfo(sPath);
            // Resets this one directory only; its contents keep their attributes.
            di.Attributes = FileAttributes.Normal;
        }

        // -------------- File normalization, then delete

        // -------------------------------------------------
        public static void DeleteFile(string sFile)
        {
            // Attributes must be cleared before the delete; for a missing file, setting the
            // attributes throws before File.Delete is reached.
            SetFileAttributesNormal(sFile);
            File.Delete(sFile);
        }

        // --------------------------------------------------
        public static void DeleteDirectory(string sDir)
        {
            // The top directory's attributes are reset, then the callback-free overload does the
            // work.
            SetDirectoryAttributesNormal(sDir);
            DeleteDirectory(sDir, null);
        }

        // --------------------------------------------------
        public static void DeleteDirectory(string sPath, DeleteDirectoryCallback ddc)
        {
            // Contents go first, one entry at a time, so the callback sees every file and
            // subdirectory; a directory's own before-call comes only after all its contents are
            // gone.
            ClearDirectory(sPath, ddc);

            // ------------ Call the callback with bBeforeDeletion true
            ddc?.Invoke(true, sPath);

            SetDirectoryAttributesNormal(sPath);

            // The recursive flag also removes anything ClearDirectory did not list, since its
            // listings turn errors into empty lists.
            Directory.Delete(sPath, true); // delete after emptying dir

            // ------------ Call the callback with bBeforeDeletion false
            ddc?.Invoke(false, sPath); 
        }

        // --------------------------------------------------
        public static void ClearDirectory(string sPath, DeleteDirectoryCallback ddc = null)
        {
            List<string> lstDirs = FileUtilities.GetDirectoryElements(sPath, true, true);    // Whoa, recursion 
            List<string> lstFiles = FileUtilities.GetDirectoryElements(sPath, false, true);

            // ---- For each file call the callback with bBeforeDeletion set respectively, then delete
            foreach (string f in lstFiles)
            {
                // For each file, the callback gets true, then the file is deleted, then the
                // callback gets false; if the delete throws, the false call is skipped and the
                // exception ends the whole clear.
                ddc?.Invoke(true, f);
                FileUtilities.DeleteFile(f);
                ddc?.Invoke(false, f);
            }
            // Subdirectories go after all files of this level, each through DeleteDirectory, which
            // comes back here for its contents; sPath itself is kept.
            foreach (string d in lstDirs)
            {
                FileUtilities.DeleteDirectory(d, ddc);
            }
        }

        // ---------------- Return a file name with the prefix provided
        public static string GetIndexedFileName(string sfnFile, int idx, string sPrefix = ".")
        {
            // A negative index returns null.
            if (idx < 0) return null;

            string sDirectory = Path.GetDirectoryName(sfnFile);
            string sFile = Path.GetFileNameWithoutExtension(sfnFile);
            string sExtension = Path.GetExtension(sfnFile);

            // "C:\logs\run.txt" with idx 3 and prefix "." gives "run.3.txt"; the idx++ only
            // changes the local copy.
            string sNewEnding = string.Format("{0}{1}{2}{3}", sFile, sPrefix, idx++, sExtension);
            // For a bare name like "run.txt" the directory part is empty and Combine returns just
            // the new name.
            string sfnNewFile = Path.Combine(sDirectory, sNewEnding);

            return sfnNewFile;
        }

        // ------------------- This is to resolve the file an index before it is to added to a list
        public static string FindFreeIndexedFileName(string sfnPathFile, string sPrefix = ".")
        {
            // A path that doesn't exist is returned as is, without an index.
            if (!File.Exists(sfnPathFile)) return sfnPathFile;

            // Indices 0 to 99 are tried in turn, e.g. "run.0.txt", then "run.1.txt", and the first
            // name that doesn't exist is returned; if all 100 exist, the method returns null.
            int iIdx = 0;
            do
            {
                string sfnFileName = GetIndexedFileName(sfnPathFile, iIdx++, sPrefix);
                if (!File.Exists(sfnFileName)) return sfnFileName;
            }
            while (iIdx < 100);

            return null; // Something is amiss, I've run out of ideas
        }
    }
}
