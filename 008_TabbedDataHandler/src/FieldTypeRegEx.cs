/*
 * Defines field types whose validity is set by regular expressions, together with the settings
 * that describe them. FieldTypeRegEx keeps pattern texts and compiles them on first access to
 * Expressions, dropping any pattern that fails to compile; a string is valid when any compiled
 * pattern matches it. RegExFieldDynamic takes its names, patterns, default text and case rule from
 * a RegExFieldParameters object. PatternFieldsList gathers these parameter objects, deep-clones
 * them, and saves or loads them as XML from files or an embedded resource, with the thread culture
 * set to invariant while the serializer runs.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.IO;
using System.Threading;
using System.Globalization;
 


namespace TabbedDataHandler {
    public abstract class FieldTypeRegEx : FieldType<string> {

        public List<Regex> Expressions {
            get {
                // Patterns are compiled once, on first read, and cached; since lstReCompiled is
                // then non-null, later edits to the TextExpressions list are not recompiled.
                if (null == this.lstReCompiled)
                    CompileAll();
                return lstReCompiled;
            }
        }
        List<Regex> lstReCompiled = null;
        //-------------------------------------------------------------------
        private void CompileAll() {
            //
            List<Regex> lstResult = new List<Regex>();
            //
            foreach (string sTxt in TextExpressions)
            {
                //
                Regex re = TryCompileRegEx(sTxt);
                // A pattern that fails to compile is dropped without notice, so Expressions can
                // hold fewer entries than TextExpressions.
                if (null != re)
                {
                    //
                    lstResult.Add(re);
                }
            }
            //
            lstReCompiled = lstResult;
        }
        //-------------------------------------------------------------------

        private Regex TryCompileRegEx(string sText) {
            //
            Regex reResult = null;
            //
            try {
                // IgnoreCase is read when the pattern is compiled; for RegExFieldDynamic it comes
                // from the parameters object.
                reResult = new Regex(sText, IgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
            }
            catch (Exception) {
                reResult = null;
            }
            //
            return reResult;
        }
        //-------------------------------------------------------------------
        
        public List<string> TextExpressions{ get; private set;}
        //-------------------------------------------------------------------

        protected FieldTypeRegEx(string sExpression) {

            List<string> lstExpr = new List<string>();
            lstExpr.Add(sExpression);
            //
            TextExpressions = lstExpr;
        }
        //-------------------------------------------------------------------

        protected FieldTypeRegEx(List<string> lstExpr) {
            //
            if (null == lstExpr) {
                // A null list becomes empty, so Expressions is empty and IsValid returns false for
                // every input.
                lstExpr = new List<string>();
            }
            TextExpressions = lstExpr;
        }
        //-------------------------------------------------------------------

        public override bool IsValid(string s) {

            // The first matching pattern ends the search; Match is not anchored, so a pattern must
            // use ^ and $ itself to require the whole string.
            foreach (Regex re in this.Expressions) {

                var result = re.Match(s);
                if (result.Success)
                    return true;
            }
            //
            return false;
        }
        //-------------------------------------------------------------------

        public override bool CompareStrings(string sx, string sy, out int iResult) {

            // Compares case-sensitively with the current culture, ignoring both IgnoreCase and
            // StringSortOverride.
            iResult = string.Compare(sx, sy, false);
            return true;
        }
    }
    //-----------------------------------------------------------------------

    public class RegExFieldDynamic : FieldTypeRegEx {

        static public RegExFieldDynamic Generate(RegExFieldParameters rxparam) {
            return new RegExFieldDynamic(rxparam);
        }
        //----------------------------

        public RegExFieldDynamic(RegExFieldParameters rxparam)
            : base(rxparam.Expressions) {
            //
            Parameters = rxparam;
            //
            if (string.IsNullOrEmpty(Parameters.ShortName)) {
                // A short name is required; the check runs after the base constructor has already
                // stored the patterns.
                throw new ApplicationException("RegExFieldDynamic: missing name");
            }
        }
        //-------------------------------------------------------------------

        public RegExFieldParameters Parameters { get; private set; }

        //----------------------------------------------

        public override bool IgnoreCase {
            get {
                return Parameters.IgnoreCase;
            }
        }
        //-------------------------------------------

        public override string ShortName {
            get {
                //
                // e.g., "RomanNumeral"
                //
                return Parameters.ShortName;
            }
        }

        public override string PrettyName {
            get {
                //
                // e.g., "Upper-Case Roman Numeral"
                //
                return Parameters.PrettyName;
            }
        }

        public override string DefaultString {
            get {
                //
                return Parameters.DefaultString;
            }
        }
        //-------------------------------------------
    }
    //-----------------------------------------------------------------------

    /// <summary>
    /// This sort of parameters object can be serialized/deserialized and
    /// passed between processes and/or stored between runs.
    /// </summary>
    public class RegExFieldParameters : ICloneable {
        //-------------------------------------------      
        public RegExFieldParameters() {
        }
        //----------------------------------------
        public RegExFieldParameters(string sName, List<string> lstExpr
            , string sPrettyName = null
            , string sDefault = null
            , bool bIgnoreCase = false) {
            //
            ShortName = sName;
            // The caller's list is stored as given, not copied, so later changes to that list show
            // through this object.
            Expressions = lstExpr;
            //
            PrettyName = sPrettyName;
            // An empty or missing pretty name falls back to ShortName, so the display name is
            // never blank when ShortName is set.
            if (string.IsNullOrEmpty(PrettyName))
                PrettyName = ShortName;
            //
            DefaultString = sDefault;
            IgnoreCase = bIgnoreCase;
        }

        /// <summary>
        /// Wraps a single pattern in a one-element list and forwards to the main constructor.
        /// </summary>
        public RegExFieldParameters(string sName, string sExpr
            , string sPrettyName = null
            , string sDefault = null
            , bool bIgnoreCase = false) : this(sName, new List<string>(new string[]{ sExpr }),
                sPrettyName, sDefault, bIgnoreCase) {
        }

        /// <summary>
        /// Public setters and the parameterless constructor are what let XmlSerializer rebuild
        /// these objects from XML.
        /// </summary>
        public List<string> Expressions { get; set; }
        //-------------------------------------------

        public string ShortName { get; set; }
        public string PrettyName { get; set; }
        public string DefaultString { get; set; }
        //-------------------------------------------

        public bool IgnoreCase { get; set; }
        //-------------------------------------------

        public RegExFieldDynamic GetField() {
            // Each call builds a new field instance; its compiled patterns are cached per
            // instance.
            return new RegExFieldDynamic(this);
        }
        //-------------------------------------------

        object ICloneable.Clone() {
            // MemberwiseClone copies the names, default text and flag; Expressions then gets a new
            // list, so editing the clone's patterns leaves the original untouched.
            RegExFieldParameters fldP = (RegExFieldParameters)this.MemberwiseClone();
            fldP.Expressions = new List<string>();
            foreach (string s in Expressions){
                fldP.Expressions.Add(s);
            }
            return fldP;
        }

        public RegExFieldParameters Clone() {
            return (RegExFieldParameters)((ICloneable)this).Clone();
        }
        //-------------------------------------------

        public override string ToString() {
            return string.Format("{0}, {1}", ShortName, PrettyName);
        }
    }

    //-----------------------------------------------------------------------

    public class PatternFieldsList : List<RegExFieldParameters>, ICloneable {

        /// <summary>
        /// Each entry is cloned too, so the new list shares no parameter objects or pattern lists
        /// with this one.
        /// </summary>
        object ICloneable.Clone() {
            //
            // Build a new list with all new field objects
            // which contain cloned (new) expressions.
            //
            PatternFieldsList pfsNew = new PatternFieldsList();
            //
            foreach (var pF in this) {
                //
                pfsNew.Add(pF.Clone());
            }
            return pfsNew;
        }
        //-------------------------------------------

        public RegExFieldParameters Find(string sName) {
            // Matches ShortName exactly and case-sensitively; returns null when no entry matches.
            return base.Find((rx) => {return rx.ShortName == sName; });
        }
        //-------------------------------------------

        public PatternFieldsList Clone() {
            //
            return (PatternFieldsList)((ICloneable)this).Clone();
        }
        //-------------------------------------------

        public bool SaveAsXml(string sfn, out string sMsg) {
            //
            bool bResult = false;
            sMsg = null;
            TextWriter wtr = null;
            // The caller's culture is saved so that finally can restore it whatever happens.
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            //
            try {
                //
                // Delete old copies.
                //
                if (File.Exists(sfn)) {
                    File.Delete(sfn);
                }
                wtr = new StreamWriter(sfn);
                //
                //
                // Serializing under the invariant culture keeps the XML the same on every machine;
                // the thread's culture is restored in finally, even if serialization throws.
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                //
                XmlSerializer ser = new XmlSerializer(this.GetType());
                //
                ser.Serialize(wtr, this);
                //
                bResult = true;
            }
            catch (Exception e) {
                // Any failure, from the delete through serialization, ends as false with the
                // exception message in sMsg.
                sMsg = e.Message;
                bResult = false;
            }
            finally {
                Thread.CurrentThread.CurrentCulture = currentCulture;
                if (null != wtr)
                    wtr.Close();
            }
            //
            return bResult;
        }
        //-------------------------------------------

        static public PatternFieldsList ReadXmlList(Stream strm, out string sMsg) {

            // This overload closes the stream in finally in every case, so callers must not use it
            // afterwards.
            sMsg = null;            // no message back.
            PatternFieldsList pflResult = null;
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;

            try {

                XmlSerializer ser = new XmlSerializer(typeof(PatternFieldsList));

                // Reads under the invariant culture to mirror how the file was written; the
                // culture is restored in finally, even if deserializing fails.
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                //
                pflResult = (PatternFieldsList)ser.Deserialize(strm);
                //
            }
            catch (Exception e) {
                // A failed read returns null with the message in sMsg.
                sMsg = e.Message;
                pflResult = null;
            }
            finally {
                Thread.CurrentThread.CurrentCulture = currentCulture;
                strm.Close();
            }
            //
            return pflResult;
        }
        //-------------------------------------------

        static public PatternFieldsList ReadXmlList(string sfn, out string sMsg) {
            //
            PatternFieldsList pflResult = null;
            //
            try {
                // FileMode.Open needs an existing file; a missing file throws in the FileStream
                // constructor and is caught here with its message.
                pflResult = ReadXmlList(new FileStream( sfn, FileMode.Open), out sMsg);
            }
            catch (Exception e) {
                sMsg = e.Message;
                pflResult = null;
            }
            //
            return pflResult;
        }
        //-------------------------------------------

        static public PatternFieldsList LoadPatternResources(out string sMsg, string sResName="DefaultPatternList.xml") {

            PatternFieldsList pfl = null;
            sMsg = null;
            //
            try {
                //
                // Stream associated with the Assembly "Resource".
                //
                ZenraTra.General.ResHelper rh = new ZenraTra.General.ResHelper(System.Reflection.Assembly.GetExecutingAssembly(), "TabbedDataHandler");
                // The resource stream goes to ReadXmlList, which closes it; any exception along
                // the way gives null with its message in sMsg.
                Stream strm = rh.GetResourceStream(sResName);
                //
                pfl = ReadXmlList(strm, out sMsg);
            }
            catch (Exception exc) {
                sMsg = exc.Message;
                pfl = null;
            }
            return pfl;
        }
        
    }
}
