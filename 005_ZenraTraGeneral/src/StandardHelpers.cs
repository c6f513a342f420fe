/*
 * Small string helpers: case-insensitive equality, splitting PascalCase names into words, and a
 * Contains overload that takes a StringComparison.
 */
using System;
using System.Linq;
using System.Text;
using ZenraTra.General;

namespace ZenraTra.General
{
    static public class StandardHelpers
    {
        static public bool StringsEqual(string sa, string sb)
        {
            // Ignores case using the current culture; two nulls compare equal.
            return (string.Compare(sa, sb, true) == 0);
        }

        static public string SplitPascalCase(string sName, bool bSplitAllCaps = false)
        {
            StringBuilder sb = new StringBuilder();
            bool bCap = false;
            foreach (char c in sName)
            {
                // By default a space goes only before the first capital of each run, so
                // "SplitPascalCase" becomes "Split Pascal Case" and "HTMLParser" stays whole. With
                // bSplitAllCaps, every capital after the first gets a space.
                if (char.IsUpper(c))
                {
                    if (sb.Length > 0 && (bSplitAllCaps || !bCap))
                        sb.Append(' ');
                    bCap = true;
                }
                else
                    bCap = false;
                sb.Append(c);
            }

            return (sb.ToString());
        }
        static public bool Contains(this string source, string toCheck, StringComparison comp)
        {
            // An empty toCheck is found at index 0, so the method returns true.
            return source.IndexOf(toCheck, comp) >= 0;
        }

    }

}
