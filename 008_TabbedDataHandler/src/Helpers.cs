/*
 * Scans strings with a check that can be replaced, by default a test for wide characters.
 */
namespace TabbedDataHandler
{
    /// <summary>
    /// static helper functions
    /// </summary>
    public static class Helpers
    {
        public delegate bool ScanDelegate(string s);

        public static bool ContainsUnicode(string s)
        {
            // Any character above 255, beyond Latin-1, counts. An empty string gives false.
            foreach (char ch in s)
                if (ch > 255)
                    return true;
            return false;
        }

        public static bool ScanString(string s, ScanDelegate sd = null)
        {
            if (sd == null)
                sd = new ScanDelegate(ContainsUnicode);
            return sd(s);
        }
    }
}
