/*
 * Gives each column of tabbed data a type that can validate, compare, format and, for some types,
 * sum its string values. FieldTypeBase holds the shared machinery: a static cache of string
 * TypeConverters used by TryConvert, a process-wide StringSortOverride, and TryFormat wrappers
 * around the abstract Format. FieldType<T> binds a value type, validating by turning the string
 * into T and formatting through IFormattable when T supports it. Each concrete type overrides the
 * typed IsValid with its own parser and builds CompareStrings on it, returning false when either
 * side fails to parse so the caller can choose a fallback. Integer, Number and Span also implement
 * ISummable, which keeps a running double tally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;


namespace TabbedDataHandler {
	/// <summary>
	/// Root of every field type; the converter cache and StringSortOverride are static, so they are
	/// shared by all instances and subclasses in the process.
	/// </summary>
	public abstract class FieldTypeBase {
		//-------------------------------------------------------------------

		static Dictionary<Type, TypeConverter> dictCvtFromString = new Dictionary<Type, TypeConverter>();

        //-------------------------------------------------------------------

        public enum ESortOverride {
            /// <summary>
            /// None leaves each field type's own IgnoreCase in charge; the other two values force
            /// the case handling inside FieldTypeString.StringCompare whatever IgnoreCase the field
            /// reports.
            /// </summary>
            None,
            IgnoreCase,
            CaseSensitive
        }

        //-------------------------------------------------------------------

        static public ESortOverride StringSortOverride{ get; set; } = ESortOverride.None;

        //-------------------------------------------------------------------
        /// <summary>
        /// Return a string for initializing new fields.
        /// </summary>
        public abstract string DefaultString { get; }
        //-------------------------------------------------------------------
        /// <summary>
        /// Return a short (abbreviated) user-friendly displayable strong as the name of this type.
        /// </summary>
        public abstract string ShortName { get; }
        //-------------------------------------------------------------------
        /// <summary>
        /// Return a detailed user-friendly displayable strong as the name of this type.
        /// </summary>
        public abstract string PrettyName { get; }
        //-------------------------------------------------------------------
        /// <summary>
        /// Test the given string against the rules of this field type.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public abstract bool IsValid(string s);
        //-------------------------------------------------------------------
        ///<summary>
        /// All field types must be able to compare themselves to an
        /// incoming stream.
        ///</summary>
        public abstract bool CompareStrings(string sx, string sy, out int iResult);
        //-------------------------------------------------------------------
        public abstract string Format(string sData, string sFmt=null);
        //-------------------------------------------------------------------
        static TypeConverter GetConverter(Type ttTarget, Type ttSource) {

            // TypeDescriptor.GetConverter looks up the converter registered for the target type;
            // the null check covers a lookup that finds none.
            TypeConverter tcnv = TypeDescriptor.GetConverter(ttTarget);
            if (null != tcnv) {
                //
                // Verify that the source will convert to the desired target...
                //
                if (false == tcnv.CanConvertFrom(ttSource)) {
                    // A converter that exists but cannot read from the source type counts as no
                    // converter, so callers see a single null failure.
                    tcnv = null;
                }
            }
            return tcnv;
        }
        //-------------------------------------------------------------------
        static bool GetConverter(Type ttTarget, out TypeConverter tcnv) {
            //
            tcnv = null;            // failure by default.
            //
            if (false == dictCvtFromString.TryGetValue(ttTarget, out tcnv)) {
                //
                // Not stashed in the dictionary, yet..
                //
                tcnv = GetConverter(ttTarget, typeof(string));
                // The result is cached even when it is null, so a type without a usable string
                // converter is looked up only once; later calls find the null entry and return
                // false straight away.
                dictCvtFromString.Add(ttTarget, tcnv);
            }
            //
            return (null != tcnv);
        }
        //-------------------------------------------------------------------
        static public bool TryConvert<T>(string sInput, out T t) {

            // t starts as default(T), so every false return leaves a defined value in the out
            // parameter; null input returns false before any lookup or conversion.
            t = default(T);             // failure by default.
            if (null == sInput)
                return false;

            //
            // Do we have a type convertor for these (input and target) types?
            //
            TypeConverter tcnv;
            //
            // This proved more versatile than a typecast with explicit switch statements.
            // We can pass any enum to this routine, so we check for enumerations and
            // handle them in with string ids and Enum.Parse().
            //
            if (typeof(T).IsEnum) {
                //
                // Get all the enum ids for this type of enum.
                //
                string[] names = Enum.GetNames(typeof(T));
                // iTarg stays -1 unless a name matches exactly; string == is ordinal and
                // case-sensitive, so "red" does not match a member named "Red".
                int iTarg = -1;
                //
                // Find the matching index.
                //
                for (int i = 0; i < names.Length; ++i)
                    if (names[i] == sInput) {
                        iTarg = i;
                        break;
                    }
                if (iTarg < 0)
                    return false;       // no match.
                //
                // Get the corresponding enumeration with that index.
                //
                Array enums = Enum.GetValues(typeof(T));
                // The name's position in GetNames selects the value at the same position in
                // GetValues, which relies on both arrays listing members in the same order.
                t = (T)enums.GetValue(iTarg);
                return true;
            }
            //
            // If it's not an enum, then hope for a typeconverter for this type of data.
            //
            else if (GetConverter(typeof(T), out tcnv)) {
                //
                // Verify that the string converts to our target type.
                //
                if (tcnv.IsValid(sInput)) {
                    // The converter's IsValid screens the string first, so ConvertFromString runs
                    // only on text the converter accepts; the converter was chosen for typeof(T),
                    // which is what the cast to T relies on.
                    t = (T)tcnv.ConvertFromString(sInput);
                    return true;
                }
            }
            // Reached when no converter is found or the converter rejects the string; t is still
            // default(T).
            return false;
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// Use this to distinguish a built-in type from a FieldRegEx type.
        /// (Especially for serialization.)
        /// </summary>
        /// <param name="fldt"></param>
        /// <returns></returns>
        static public bool IsDynamicFieldType(FieldTypeBase fldt) {
            //
            return (fldt is FieldTypeRegEx);
        }
        //-------------------------------------------------------------------
        public FieldTypeBase(Type typ=null) {
            //
            if (null == typ)
                typ = typeof(string);
            //
            SystemType = typ;
        }
        //-------------------------------------------------------------------
        public Type SystemType { get; private set; }
        //-------------------------------------------------------------------
        public virtual bool IgnoreCase { get { return false; } }
        //-------------------------------------------------------------------
        public virtual bool IsFormattable { get { return false; } }
        //-------------------------------------------------------------------
        public virtual bool TryFormat(string sData, string sFmt, out string sOut) {
            //
            sOut = null;
            // Any exception thrown by Format becomes a false result, and sOut stays null in that
            // case.
            bool bResult = false;
            //
            try {
                sOut = Format(sData, sFmt);
                bResult = true;
            }
            catch {
                bResult = false;
            }
            //
            return bResult;
        }
        //-------------------------------------------------------------------
        public virtual bool TryFormatDefault(string sFormat) {
            string sOut;
            // Checks whether a format string works for this type by formatting the type's own
            // DefaultString; the formatted text is thrown away and only success counts.
            return TryFormat(DefaultString, sFormat, out sOut);
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// For fields containing a type of numerical data, override this to supply the number formats.
        /// </summary>
        public virtual bool IsNumericDataType { get { return false; } }
        //-------------------------------------------------------------------
        /// <summary>
        /// For fields that can be summed (e.g., as in an Excel spreadsheet column)
        /// </summary>
        public virtual bool IsSummable { get { return (this is ISummable); } }
        //-------------------------------------------------------------------
        public override string ToString() {
            // Field types shown as text read as their PrettyName.
            return PrettyName;
        }
    }

    //-----------------------------------------------------------------------

    /// <summary>
    /// A generalized base class for all new types of data fields.  Users
    /// should create derived classes (Integer, String, RegEx, etc.)
    /// </summary>
    public abstract class FieldType<T> : FieldTypeBase where T: IComparable<T> {
        //-------------------------------------------------------------------

        public FieldType( ) : base(typeof(T)) {
        }
        //-------------------------------------------------------------------
        public virtual bool IsValid(string s, out T tout) {
            //
            return TryConvert(s, out tout);
        }
        //-------------------------------------------------------------------
        public override bool IsFormattable {
            // default(T) is boxed for the test: for value types such as Int64, double, DateTime,
            // TimeSpan and Guid it is a real value whose IFormattable support shows, while for
            // string it is null, so the test gives false.
            get {
                //
                // Some types cannot be formatted.
                //
                return (default(T) is IFormattable);
            }
        }
        //-------------------------------------------------------------------
        public override bool IsValid(string s) {
            T val;
            // The untyped IsValid throws away the parsed value and calls the typed overload, so a
            // subclass overrides only the typed one to change both.
            return IsValid(s, out val);
        }
        //-------------------------------------------------------------------
        public override string Format(string sData, string sFmt=null) {
            //
            // No formatting by default.
            //
            string sResult = sData;
            //
            T t;
            // sData comes back unchanged when it does not parse, when sFmt is null or empty, or
            // when the value is not IFormattable; for a FieldTypeInteger, "1,234" with "N0" parses
            // to 1234 and is then written out again in the current culture's style.
            if (IsValid(sData, out t)) {
                //
                if (false == string.IsNullOrEmpty(sFmt)) {
                    //
                    IFormattable f = t as IFormattable;
                    if (null != f)
                        sResult = f.ToString(sFmt, System.Globalization.CultureInfo.CurrentCulture);
                }
            }
            //
            return sResult;
        }
    }

    //-----------------------------------------------------------------------

    /// <summary>
    /// Field/Column for all data of integers
    /// </summary>
    public class FieldTypeInteger : FieldType<Int64>, ISummable {
        //-------------------------------------------------------------------

        const string sZero = "0";

        //-------------------------------------------------------------------
        // Deal with styles of putting commas in the integer e.g., "15,264,782"
        //

        static string sGroupSeparator;

        //-------------------------------------------------------------------

        static FieldTypeInteger() {
            //
            // Is there a global separator?
            //
            sGroupSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
        }

        //-------------------------------------------------------------------

        static public bool IsInteger(string sNumr, out Int64 lValue) {
            //
            lValue = 0;
            //
            if (string.IsNullOrEmpty(sNumr)) {
                return false;
            }
            // Every occurrence of the culture's group separator is removed before parsing: with
            // "," as separator, "15,264,782" loses both commas in two passes and becomes
            // "15264782". The separator is read once in the static constructor, so later culture
            // changes do not affect it.
            do {
                //
                // Remove integer separators ("100,000,000")
                //
                int i = sNumr.IndexOf(sGroupSeparator);
                // IndexOf gives -1 once no separator is left, which ends the loop.
                if (i < 0) {
                    break;
                }
                else {
                    int c = sGroupSeparator.Length;
                    sNumr = sNumr.Remove(i, c);
                }
            //
            } while (sNumr.Length > 0);

            // Int64.TryParse leaves lValue at 0 and returns false for decimals, other stray
            // characters or values outside the Int64 range.
            return Int64.TryParse(sNumr, out lValue);
        }

        //-------------------------------------------------------------------

        /// <summary>
        /// Used for right-justifying entries under Excel export.
        /// </summary>
        public override bool IsNumericDataType {
            get {
                return true;
            }
        }

        //-------------------------------------------------------------------

        public override string DefaultString {
            get {
                return sZero;
            }
        }

        //-------------------------------------------------------------------

        public override string ShortName {
            get {
                return "Integer";
            }
        }

        //-------------------------------------------------------------------

        public override string PrettyName {
            get {
                return ShortName;
            }
        }

        //-------------------------------------------------------------------

        public override bool IsValid(string s, out Int64 tout) {
            // Integer validation goes through IsInteger rather than TryConvert, which is how group
            // separators come to be accepted for this type.
            return IsInteger(s, out tout);
        }
        //-------------------------------------------------------------------

        public override bool CompareStrings(string sx, string sy, out int iResult) {
            //
            iResult = 0;
            Int64 x;
            // Returns false with iResult left at 0 as soon as either side fails to parse; ordering
            // invalid cells is left to the caller.
            if (false == IsValid(sx, out x))
                return false;
            //
            Int64 y;
            if (false == IsValid(sy, out y))
                return false;
            //
            iResult = (x < y) ? -1 : (x == y) ? 0 : 1;
            return true;
        }
        //-------------------------------------------------------------------
        #region ISummable
        //-------------------------------------------------------------------

        double ISummable.InitiateTally() {
            // A tally starts at zero; Tally then adds each value that parses as a double and skips
            // any cell that does not.
            return 0D;
        }
        //-------------------------------------------------------------------

        void ISummable.Tally(ref double dblTally, string sData) {
            //
            Int64 l;
            if (false == this.IsValid(sData, out l))
                return;

            dblTally += l;
        }
        //-------------------------------------------------------------------

        string ISummable.FormatTally(double dblTally) {
            // The "E" format gives scientific notation with six decimals, so a tally of 15264782
            // prints as "1.526478E+007" with the current culture's decimal mark.
            return dblTally.ToString("E");
        }

        #endregion
    }

    //-----------------------------------------------------------------------

    /// <summary>
    /// Field/Column for all data of numbers
    /// </summary>
    public class FieldTypeNumber : FieldType<double>, ISummable {
        //-------------------------------------------------------------------

        const string sZero = "0";

        //-------------------------------------------------------------------

        static public bool IsNumeric(string sNumr, out double dValue ) {
            //
            dValue = default(double);
            // Null or empty input is rejected before double.TryParse, which follows the current
            // culture, so the same text can parse to different values depending on the machine's
            // decimal and group marks.
            if (string.IsNullOrEmpty(sNumr)) {
                return false;
            }
            //
            return double.TryParse(sNumr, out dValue);
        }
        //-------------------------------------------------------------------

        /// <summary>
        /// Used for right-justifying entries under Excel export.
        /// </summary>
        public override bool IsNumericDataType {
            get {
                return true;
            }
        }
        //-------------------------------------------------------------------

        public override string DefaultString {
			get {
				return sZero;
			}
		}
        //-------------------------------------------------------------------

        public override string ShortName {
			get {
				return "Number";
			}
		}
        //-------------------------------------------------------------------

        public override string PrettyName {
			get {
				return ShortName;
			}
		}
        //-------------------------------------------------------------------

        public override bool IsValid(string s, out double tout) {
			return IsNumeric(s, out tout);
		}
        //-------------------------------------------------------------------

        public override bool CompareStrings(string sx, string sy, out int iResult) {
            //
            iResult = 0;
            double x;
            // Same rule as the integer type: false with iResult 0 when either side is not a
            // number, otherwise -1, 0 or 1 from the numeric comparison.
            if (false == IsValid(sx, out x))
                return false;
            //
            double y;
            if (false == IsValid(sy, out y))
                return false;
            //
            iResult = ((x < y) ? -1 : (x == y) ? 0 : 1);
            return true;
        }
        //-------------------------------------------------------------------
        #region ISummable
        //-------------------------------------------------------------------

        double ISummable.InitiateTally() {
            // Starts a tally at zero; unparsable cells are later skipped by Tally rather than
            // counted as zero or failing the sum.
            return 0D;
        }
        //-------------------------------------------------------------------

        void ISummable.Tally(ref double dblTally, string sData) {
            //
            double d;
            if (false == this.IsValid(sData, out d))
                return;

            dblTally += d;
        }
        //-------------------------------------------------------------------

        string ISummable.FormatTally(double dblTally) {
            // Also uses scientific notation, so integer and number columns show their totals in
            // the same style.
            return dblTally.ToString("E");
        }

        #endregion
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Field/Column for all data of strings
    /// </summary>
    public class FieldTypeString : FieldType<string> {
        //-------------------------------------------------------------------

        public override string DefaultString {
			get {
				return string.Empty;
			}
		}
        //-------------------------------------------------------------------

        public override string ShortName {
			get {
				return "String";
			}
		}
        //-------------------------------------------------------------------

        public override string PrettyName {
			get {
				return ShortName;
			}
		}
        //-------------------------------------------------------------------

        public override bool IsValid(string s, out string tout) {
            //
            tout = s;
            // Any input, null included, is valid for a plain string, and the typed value is simply
            // the input itself.
            return true;
        }
		//-------------------------------------------------------------------

        public override bool CompareStrings(string sx, string sy, out int iResult) {
            // Always succeeds; it passes this instance's IgnoreCase, so subclasses that override
            // IgnoreCase change the ordering without overriding this method.
            iResult = StringCompare(sx, sy, this.IgnoreCase);
            return true;
        }
        //-------------------------------------------------------------------

        static public int StringCompare(string sx, string sy, bool bCaseIns) {

            // A StringSortOverride other than None wins over the bCaseIns argument; with
            // CaseSensitive set, even a FieldTypeStringNoCase compares "apple" and "Apple" as
            // different.
            switch (FieldTypeBase.StringSortOverride) {
                //
                case ESortOverride.IgnoreCase:
                    bCaseIns = true;
                    break;
                //
                case ESortOverride.CaseSensitive:
                    bCaseIns = false;
                    break;
            }
            //
            StringComparison sc = bCaseIns ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
            //
            return string.Compare(sx, sy, sc);
        }
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// Field/Column for all data of strings
    /// </summary>
    public class FieldTypeStringNoCase : FieldTypeString {
        //-------------------------------------------------------------------

        public override bool IgnoreCase {
            get {
                // Overriding IgnoreCase is what makes the inherited CompareStrings ignore case,
                // unless StringSortOverride says otherwise.
                return true;
            }
        }
        //-------------------------------------------------------------------

        public override string DefaultString {
			get {
				return string.Empty;
			}
		}
        //-------------------------------------------------------------------

        public override string ShortName {
			get {
				return "C.I. String";
			}
		}
        //-------------------------------------------------------------------

        public override string PrettyName {
			get {
				return "Case-Insensitive String";
			}
		}
        //-------------------------------------------------------------------

        public override bool CompareStrings(string sx, string sy, out int iResult) {

			// Only forwards to the base; the case handling comes from the IgnoreCase override
			// above.
			return base.CompareStrings(sx, sy, out iResult);
		}

    }
    //-----------------------------------------------------------------------
    /// <summary>
    /// Field/Column for all data of file paths
    /// </summary>
    public class FieldTypeFilePath : FieldTypeString {
        //-------------------------------------------------------------------

        public override bool IgnoreCase {
            get {
                return true;
            }
        }
        //-------------------------------------------------------------------

        public override string DefaultString {
            get {
                return @"c:\temp";
            }
        }
        //-------------------------------------------------------------------

        public override string ShortName {
            get {
                return "FilePath";
            }
        }
        //-------------------------------------------------------------------

        public override string PrettyName {
            get {
                return "File Path String";
            }
        }
        //-------------------------------------------------------------------

        public override bool IsValid(string s, out string tout) {
            //
            bool bResult = false;
            tout = null;
            try {
                // A value counts as a path only when Path.IsPathRooted accepts it, so a relative
                // path such as "data\file.txt" fails; tout still gets s whenever the call returns,
                // and any exception from the call gives false with tout null.
                bResult = System.IO.Path.IsPathRooted(s);
                //
                tout = s;
            }
            catch {
                bResult = false;
            }
            //
            return bResult;
        }
        //-------------------------------------------------------------------

        public override bool CompareStrings(string sx, string sy, out int iResult) {
            //
            return base.CompareStrings(sx, sy, out iResult);
        }

    }
    //-----------------------------------------------------------------------
    /// <summary>
    /// Field/Column for all data of URLs
    /// </summary>
    public class FieldTypeURL : FieldTypeString {
        //-------------------------------------------------------------------
        static Dictionary<string, string> TLDict = null;
        //-------------------------------------------------------------------

        static FieldTypeURL() {
            // The static constructor fills TLDict once, before the type is first used, so
            // GetBaseDomainName can look up top-level labels.
            BuildTLDictionary();
        }
        //-------------------------------------------------------------------

        static void BuildTLDictionary() {

            try {
                // TLDict is created before the resource is read, so a missing or unreadable
                // resource leaves an empty or partly filled dictionary rather than null; the catch
                // lets the type still work.
                TLDict = new Dictionary<string, string>();

                // The country code table is in the package resource: TLDCountries.csv
                using (System.IO.StreamReader sr = AssemblyHelpers.GetResourceStream("TLDCountries.csv", null)) {

                    string line;
                    int i = 0;
                    // Reading stops at end of stream or at the first empty line, so a blank line
                    // inside the table ends the load there.
                    while ( false == string.IsNullOrEmpty(line = sr.ReadLine()) ) {
                        //
                        i++;
                        // Only the first line is skipped, as the header.
                        if (i == 1)
                            continue;       // skip the table header line "Country,Code".
                        //
                        string[] values = line.Split(new char[] { ',' });
                        // Only lines that split into exactly two comma-separated values are used;
                        // a name that itself contains a comma gives more parts and is skipped.
                        if (2 == values.Length) {
                            // The key is the two characters of the second column that start at
                            // index 1; the first line seen for a key wins and later duplicates are
                            // ignored.
                            string sAbbrev = values[1].Substring(1, 2);
                            string sCountry = values[0];
                            if (false == TLDict.ContainsKey(sAbbrev)) {
                                TLDict.Add(sAbbrev, sCountry);
                            }
                        }
                    }
                }
            }
            catch {
                // not a fatal error.
            }
        }
        //-------------------------------------------------------------------
        public override bool IgnoreCase {
            get {
                return true;
            }
        }
        //-------------------------------------------------------------------

        public override string DefaultString {
			get {
				return string.Empty;
			}
		}
        //-------------------------------------------------------------------

        public override string ShortName {
			get {
				return "URL";
			}
		}
        //-------------------------------------------------------------------

        public override string PrettyName {
			get {
				return "URL";
			}
		}
        //-------------------------------------------------------------------

        public override bool IsValid(string s, out string tout) {
            return IsValidURL(s, out tout);
        }
        //-------------------------------------------------------------------

        static public bool IsValidURL(string s, out string tout) {
            //
            bool bResult = false;
            // tout gets s only when TryCreate gives an absolute http or https URI; anything else,
            // exceptions included, ends as false with tout null.
            tout = null;
            try {
                //
                if (null != TryCreate(s))
                {
                    tout = s;
                    bResult = true;
                }
            }
            catch {
                bResult = false;
            }
            //
            return bResult;
        }
        //-------------------------------------------------------------------

        public override bool CompareStrings(string sx, string sy, out int iResult) {

            // When either side is not an http(s) URL, ordering falls back to the string comparison
            // inherited from FieldTypeString, so valid and invalid URLs can still be sorted
            // together.
            iResult = 0;
            //
            Uri ux = TryCreate(sx);
            Uri uy = TryCreate(sy);
            //
            if (null == ux || null == uy)
            {
                return base.CompareStrings(sx, sy, out iResult);
            }
            //
            // Sort first by base domain name up to top-level qualifier (.com, .edu, .org).
            //
            string Dx = GetBaseDomainName(ux);
            string Dy = GetBaseDomainName(uy);

            //
            bool bResult = base.CompareStrings(Dx, Dy, out iResult);

            if (bResult && (0 != iResult))
                    return true;
            //
            // All those URIs for that base domain name will be sorted
            // in a subhierarchy by their subdomain portions, if any.
            //
            string Ax = ux.Authority;
            // Authority holds the host plus any non-default port, so URLs that tie on base domain
            // are split by the full host, e.g. "a.beta.com" before "news.beta.com".
            string Ay = uy.Authority;
            //
            if (base.CompareStrings(Ax, Ay, out iResult) && 0 != iResult) {
                        return true;
            }

            //
            // Not a valid URL of our kind, do the default compare.
            //
            return base.CompareStrings(sx, sy, out iResult);
        }
        //-------------------------------------------------------------------
        static Uri TryCreate(string s) {

            Uri uri = null;             // failure default.
            //
            // Consider fast failure conditions.
            //
            if (s.Length < 4 || !s.StartsWith("http"))
                return null;

            // Uri.TryCreate must give an absolute URI with an http or https scheme; "httpfoo:bar"
            // passes the prefix test but is rejected here.
            try {
                //
                // www.urlname.com
                //
                if (false == Uri.TryCreate(s, UriKind.Absolute, out uri)
                    || ((uri.Scheme != Uri.UriSchemeHttp) && (uri.Scheme != Uri.UriSchemeHttps))) {
                    //
                    uri = null;
                }
            }
            catch {
                uri = null;
            }

            //
            return uri;
        }
        //-------------------------------------------------------------------
        static string GetBaseDomainName(Uri u) {
        //URL stands for ‘Uniform Resource Locator’, the URL for the Google homepage is http://www.google.com/ .
        //URL’s are made up of a few different parts :
        //Scheme : IE http from http://www.google.com/
        //www.google.com is also the Host, which can be broken down futher into
        //Sub Domain : IE. www from www.google.com
        //Domain: google from www.google.com
        //Top Level Domain: com from www.google.com. Generic TLD’s take up a default of three letters (ie . com, .org, .net), country TLD’s take up a default two letters (ie .uk, .de).
        //
            string[] parts = u.Host.Split(new char[] { '.' });
            // The host is split on dots; a single-label host such as "localhost" gives null, and
            // that null then goes into the base-domain string comparison.
            List<string> parts2 = new List<string>(parts);
            //
            if (parts2.Count < 2)
                return null;
            //
            int iIndex = parts2.Count - 2;  // e.g., [0]www [1]nytimes [2]com
            if (3 <= parts2.Count)
            {
                string sTLG = parts2[parts2.Count - 1];
                if (TLDict.ContainsKey(sTLG))
                    --iIndex;
            }
            //
            return parts2[iIndex];
        }
        //-------------------------------------------------------------------

    }

    //-----------------------------------------------------------------------

    /// <summary>
    /// Field/Column for all data type date
    /// </summary>
    public class FieldTypeDate : FieldType<DateTime> {
        //-------------------------------------------------------------------

        public override string DefaultString {
			get {
                return "1/1/1900";
			}
		}

        //-------------------------------------------------------------------

        public override string ShortName {
			get {
				return "DateTime";
			}
		}
        //-------------------------------------------------------------------

        public override string PrettyName {
			get {
				return "Date/Time";
			}
		}
		//-------------------------------------------------------------------

        public override bool IsValid(string s, out DateTime tout) {
            //
            tout = ZenraTra.General.FileUtilities.DateVoid;  // failure default.
            //
            if (string.IsNullOrEmpty( s )) {
                return false;
            }
            //
            // Strictly speaking, dates should use / forward-slashes.
            // We must ban .data this way, so it doesn't parse "data.iloc"
            // as a DateTime...
            //
            if (s.Contains('.')) {
                // Any dot rejects the string before parsing, so text like "data.iloc" is never
                // read as a date; dot-separated dates and times with fractional seconds are
                // rejected too.
                return false;
            }
            // DateTime.TryParse follows the current culture, so which part is read as the month
            // depends on the machine's settings.
            return DateTime.TryParse(s, out tout);
        }
        //-------------------------------------------------------------------

        public override bool CompareStrings(string sx, string sy, out int iResult) {
            //
            iResult = 0;
            // Both sides must parse as dates, otherwise false with iResult 0; valid values compare
            // chronologically through DateTime.CompareTo.
            DateTime dtm;
            //
            if (false == IsValid(sx, out dtm))
                return false;
            //
            DateTime dty;
            if (false == IsValid(sy, out dty))
                return false;
            //
            iResult = dtm.CompareTo(dty);
            return true;
        }
    }

    //-----------------------------------------------------------------------

    /// <summary>
    /// Field/Column for all data of time spans
    /// </summary>
    public class FieldTypeSpan : FieldType<TimeSpan>, ISummable {
        //-------------------------------------------------------------------
        static System.Text.RegularExpressions.Regex RegExTimeSpan { get; set; } = null;
        //-------------------------------------------------------------------

        static FieldTypeSpan() {

            //
            // Optionally matches at least 1 character between delimiters.
            // Call it once to initialize that regex.
            //
            RegExTimeSpan = new System.Text.RegularExpressions.Regex(@"\s*([0-9]{1,2}\:)*([0-9]{1,2}\:)([0-9]{1,2})(\.[0-9]{1,5})*\s*");

        }
        //-------------------------------------------------------------------

        public override string DefaultString {
			get {
				return "00:00:00";
			}
		}
        //-------------------------------------------------------------------

        public override string ShortName {
			get {
				return "TimeSpan";
			}
		}
        //-------------------------------------------------------------------

        public override string PrettyName {
			get {
				return "Time Span";
			}
		}
        //-=================================================

        public override bool IsValid(string s, out TimeSpan ts) {
            //
            ts = TimeSpan.Zero;
            // The input is trimmed first, so the empty test and the colon test see the text
            // without surrounding whitespace.
            s = s.Trim();
            //
            if (string.IsNullOrEmpty(s))
                return false;
            //
            // Must have at least one colon in it.
            //
            if (false == s.Contains(':'))
                return false;
            //
            var match = RegExTimeSpan.Match(s);
            // The pattern is not anchored and only needs to find a run like "m:s" or "h:m:s"
            // somewhere in s; TimeSpan.TryParse below still makes the final decision.
            if (false == match.Success)
                return false;

            //
            // Fix up an empty first Group by prepending 00:
            //
            if (0 == match.Groups[1].Value.Length ) {
                // Group 1 is empty when only one colon pair matched, as in "5:30"; prefixing "00:"
                // gives "00:5:30", which parses as 5 minutes 30 seconds instead of 5 hours 30
                // minutes. "1:02:03" fills group 1 and is parsed as it stands.
                s = "00:" + s;
            }
            //
            return TimeSpan.TryParse(s, out ts);

        }
        //-------------------------------------------------------------------

        public override bool CompareStrings(string sx, string sy, out int iResult) {
            //
            iResult = 0;
            // Same rule as the other typed comparisons: both spans must parse, then
            // TimeSpan.CompareTo orders them by length.
            TimeSpan tx;
            if (false == IsValid(sx, out tx))
                return false;
            //
            TimeSpan ty;
            if (false == IsValid(sy, out ty))
                return false;
            //
            iResult = tx.CompareTo(ty);
            return true;
        }
        //-------------------------------------------------------------------
        #region ISummable
        double ISummable.InitiateTally() {
            // The span tally counts ticks, so sums stay exact to the tick for ordinary totals.
            return 0D;
        }
        //-------------------------------------------------------------------

        void ISummable.Tally(ref double dblTally, string sData) {
            //
            TimeSpan ts;
            if (false == this.IsValid(sData, out ts))
                return;

            // Each valid span adds its Ticks; cells that fail IsValid are skipped.
            dblTally += ts.Ticks;
        }
        //-------------------------------------------------------------------

        string ISummable.FormatTally(double dblTally) {
            //
            TimeSpan ts = new TimeSpan( Convert.ToInt64( dblTally ) );
            // Convert.ToInt64 rounds the tick total back to a whole number, and TimeSpan.ToString
            // prints it; 1:30:00 plus 0:45:00 shows as "02:15:00".
            return ts.ToString();
        }
        #endregion
    }

    //-----------------------------------------------------------------------

    public class FieldTypeBoolean : FieldType<bool> {
        //-------------------------------------------------------------------
        // A couple kinds of boolean strings pairs we accept for compatibility.
        //
        static Tuple<string, bool>[] pairsAllowed =
        new Tuple<string, bool>[] {
            new Tuple<string, bool>( @"TRUE", true ),
            new Tuple<string, bool>( @"FALSE", false ),
            new Tuple<string, bool>( @"yes", true ),
            new Tuple<string, bool>( @"no", false ),
            new Tuple<string, bool>( @"y", true ),
            new Tuple<string, bool>( @"n", false ),
        };
        //-------------------------------------------------------------------

        public static bool DefaultValue {
			// false serves both as the text behind DefaultString and as the value IsValid hands
			// back on failure.
			get {
				return false;
			}
		}
		//-------------------------------------------------------------------

        public override bool IgnoreCase {
            // bool.TryParse and the lookup table below already ignore case, which matches this
            // flag.
            get {
                //
                // So far we allow Upper, Lower, Initial Caps and ALL CAPS...
                //
                return true;
            }
        }
        //-------------------------------------------------------------------

        public override string ShortName {
			get {
				return "Boolean";
			}
		}
        //-------------------------------------------------------------------

        public override string PrettyName {
			get {
				return ShortName;
			}
		}
        //-------------------------------------------------------------------

        public override string DefaultString {
			get {
				// bool.ToString gives "False" here.
				return DefaultValue.ToString();
			}
		}
        //-------------------------------------------------------------------

        public override bool IsValid(string s, out bool bout) {
            //
            // First, the primary parsing method. (True, False)
            //
            if (bool.TryParse(s, out bout)) {
                // bool.TryParse takes "True" and "False" in any case and ignores surrounding
                // whitespace.
                return true;
            }
            //
            // Next, the allowed pairs scheme (yes, True and no, False)
            //
            foreach (Tuple<string, bool> tup in pairsAllowed)
            {
                // The table is compared ignoring case, so "YES", "Y" and "No" are all accepted.
                if (string.Compare(s, tup.Item1, true) == 0)
                {
                    bout = tup.Item2;
                    return true;
                }
            }
            //
            bout = DefaultValue;
            // On failure bout is reset to DefaultValue, which is false.
            return false;
        }
		//-------------------------------------------------------------------

        public override bool CompareStrings(string sx, string sy, out int iResult) {
            //
            sx = sx.Trim();
            sy = sy.Trim();
            //
            iResult = 0;
            //
            bool bx;
            // Both trimmed sides must parse; then false sorts before true, so "no" against "Y"
            // gives -1.
            if (false == IsValid(sx, out bx))
                return false;
            //
            bool by;
            if (false == IsValid(sy, out by))
                return false;
            //
            iResult = (bx == by) ? 0 : (false == bx) ? -1 : 1;
            return true;
        }

    }
    //-----------------------------------------------------------------------

    public class FieldTypeGuid : FieldType<Guid> {

		public static Guid GuidZero {
			get {
				return Guid.Empty;
			}
		}
        //-------------------------------------------------------------------

        public override bool IgnoreCase {
            get {
                return true;
            }
        }
		//-------------------------------------------------------------------

        public override string ShortName {
			get {
				return "GUID";
			}
		}
        //-------------------------------------------------------------------

        public override string PrettyName {
			get {
				return ShortName;
			}
		}
        //-------------------------------------------------------------------

        public override string DefaultString {
			get {
				return GuidZero.ToString();
			}
		}
        //-------------------------------------------------------------------

        public override bool IsValid(string s, out Guid tout) {
            //
            if (Guid.TryParse(s, out tout)) {
                // Guid.TryParse accepts the standard textual forms with or without hyphens and
                // braces; on failure tout is reset to GuidZero.
                return true;
            }
            //
            tout = GuidZero;
            return false;
        }
        //-------------------------------------------------------------------

        public override bool CompareStrings(string sx, string sy, out int iResult) {
            //
            sx = sx.Trim();
            sy = sy.Trim();
            iResult = 0;
            //
            Guid gx;
            // Ordering comes from Guid.CompareTo on the parsed values, so the letter case or brace
            // style of the text does not matter.
            if (false == IsValid(sx, out gx))
                return false;
            //
            Guid gy;
            if (false == IsValid(sy, out gy))
                return false;
            //
            iResult = gx.CompareTo(gy);
            return true;
        }

    }
}
