// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary), for machines without it.
// IWshShortcut: a shortcut file. Save writes it as plain text, not as a Windows .lnk.

using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string Description { get; set; }
        string TargetPath { get; set; }
        string Arguments { get; set; }
        void Save();
    }

    internal class Shortcut : IWshShortcut
    {
        private readonly string path;

        internal Shortcut(string path) { this.path = path; }

        public string Description { get; set; } = "";
        public string TargetPath { get; set; } = "";
        public string Arguments { get; set; } = "";

        /// <summary>
        /// Writes (or overwrites) the file as key=value lines under a [Shortcut] header. The folder
        /// must exist, as with Windows.
        /// </summary>
        public void Save()
        {
            var text = "[Shortcut]\n"
                + "TargetPath=" + OneLine(TargetPath) + "\n"
                + "Arguments=" + OneLine(Arguments) + "\n"
                + "Description=" + OneLine(Description) + "\n";
            File.WriteAllText(path, text, new UTF8Encoding(false));
        }

        private static string OneLine(string s) => (s ?? "").Replace("\r", " ").Replace("\n", " ");
    }
}
