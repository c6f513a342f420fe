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
        /// The folder for a name; an empty string for a name it does not know. The desktop folder is
        /// created if missing, as Windows always has one.
        /// </summary>
        object Item(ref object Index);
    }

    internal class SpecialFolderCollection : IWshCollection
    {
        public object Item(ref object Index)
        {
            if (!(Index is string name)) throw new ArgumentException("Special folders are named by a string.");
            switch (name.ToLowerInvariant())
            {
                case "desktop": return Directory.CreateDirectory(Folder(Environment.SpecialFolder.DesktopDirectory)).FullName;
                case "allusersdesktop": return Folder(Environment.SpecialFolder.CommonDesktopDirectory);
                case "allusersstartmenu": return Folder(Environment.SpecialFolder.CommonStartMenu);
                case "allusersprograms": return Folder(Environment.SpecialFolder.CommonPrograms);
                case "allusersstartup": return Folder(Environment.SpecialFolder.CommonStartup);
                case "favorites": return Folder(Environment.SpecialFolder.Favorites);
                case "fonts": return Folder(Environment.SpecialFolder.Fonts);
                case "mydocuments": return Folder(Environment.SpecialFolder.MyDocuments);
                case "nethood": return Folder(Environment.SpecialFolder.NetworkShortcuts);
                case "printhood": return Folder(Environment.SpecialFolder.PrinterShortcuts);
                case "programs": return Folder(Environment.SpecialFolder.Programs);
                case "recent": return Folder(Environment.SpecialFolder.Recent);
                case "sendto": return Folder(Environment.SpecialFolder.SendTo);
                case "startmenu": return Folder(Environment.SpecialFolder.StartMenu);
                case "startup": return Folder(Environment.SpecialFolder.Startup);
                case "templates": return Folder(Environment.SpecialFolder.Templates);
                default: return "";
            }
        }

        private static string Folder(Environment.SpecialFolder folder) =>
            Environment.GetFolderPath(folder, Environment.SpecialFolderOption.DoNotVerify);
    }
}
