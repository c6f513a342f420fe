/*
 * Describes a font as family, size and bold flag, which can be taken from a System.Drawing.Font
 * and turned back into one; a new instance starts as Tahoma 12, not bold.
 */
using System.Drawing;

namespace DataWallet2
{
    public class FontHelper
    {
        public float Size { get; set; } = -1;
        public string Family { get; set; }
        public bool Bold { get; set; }

        public static float DefaultSize => 12f;
        public static string DefaultFamily => "Tahoma";

        public FontHelper()
        {
            Family  = DefaultFamily;
            Size = DefaultSize;
        }

        /// <summary>
        /// Copies only family, size and bold, so italic and underline are lost, and GetFont
        /// rebuilds the font as either Bold or Regular.
        /// </summary>
        public FontHelper(Font fnt) : this()
        {
            Family = fnt.FontFamily.Name;
            Size = fnt.Size;
            Bold = fnt.Bold;
        }

        public Font GetFont()
        {
            return new Font(Family, Size, Bold ? FontStyle.Bold : FontStyle.Regular);
        }

    }
}
