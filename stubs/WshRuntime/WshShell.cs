// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary), for machines without it.
// WshShell: the special folders and shortcut creation.

using System;
using System.IO;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public IWshCollection SpecialFolders { get; } = new SpecialFolderCollection();

        /// <summary>
        /// A shortcut object for the file PathLink, which must end in ".lnk" or ".url"; nothing is
        /// written before Save. Backslashes in the (Windows-style) path become the platform's separator.
        /// </summary>
        public object CreateShortcut(string PathLink)
        {
            if (string.IsNullOrEmpty(PathLink)) throw new ArgumentException("The shortcut pathname must end with .lnk or .url.");
            var path = Path.DirectorySeparatorChar == '\\' ? PathLink : PathLink.Replace('\\', Path.DirectorySeparatorChar);
            var ext = Path.GetExtension(path);
            if (!string.Equals(ext, ".lnk", StringComparison.OrdinalIgnoreCase) && !string.Equals(ext, ".url", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("The shortcut pathname must end with .lnk or .url.");
            return new Shortcut(Path.GetFullPath(path));
        }
    }

    public interface IWshCollection
    {
        /// <summary>
        /// The desktop folder for "Desktop", created if missing as Windows always has one; an empty
        /// string for other names.
        /// </summary>
        object Item(ref object Index);
    }

    internal class SpecialFolderCollection : IWshCollection
    {
        public object Item(ref object Index)
        {
            if (!(Index is string name)) throw new ArgumentException("Special folders are named by a string.");
            if (!string.Equals(name, "Desktop", StringComparison.OrdinalIgnoreCase)) return "";
            return Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory,
                Environment.SpecialFolderOption.DoNotVerify)).FullName;
        }
    }
}
