/*
 * Holds the settings and progress of a find or replace run over a grid or a list of table
 * containers, and decides whether one cell's text matches. MatchText picks one of three modes:
 * regular expression, partial (substring) or exact, with optional case-insensitivity. The
 * regular-expression mode uses SearchExpression, so CompileRegEx must succeed before MatchText is
 * called with IsRegularExpression set. Reset, which the constructor also runs, returns every
 * setting to "none": no action, all columns, no grid and no container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace TabbedControls
{
    public class FindReplaceParameters
    {
        public enum EAction
        {
             None,
             Find,
             Replace,
             ReplaceAll,
             /// <summary>
             /// ReplaceAndFind and FindAndReplaceAll share ReplaceAll's value, so a comparison
             /// cannot tell any of these three apart.
             /// </summary>
             ReplaceAndFind = ReplaceAll,
             FindAndReplaceAll = ReplaceAll

        }
        public EAction Action { get; set; }
        public string FindText { get; set; }
        public string ReplaceText { get; set; }
        /// <summary>
        /// -1 (the value after Reset) means every column; 0 or more limits the search to that
        /// column, as SingleColumn reports.
        /// </summary>
        public int ColumnIndex { get; set; }
        public bool SingleColumn
        {
            get
            {
                return ColumnIndex >= 0;
            }
        }
        public bool IsPartialMatch { get; set; }
        public bool IsCaseInsensitive { get; set; }
        public bool IsRegularExpression { get; set; }
        public Regex SearchExpression { get; set; }
        public TabbedGrid TheGrid { get; set; }
        public bool SingleGrid
        {
            get
            {
                return TheGrid != null;
            }
        }
        public int ContainerListIndex { get; set; }
        // The list of objects containing the tables
        public List<object> ContainerList { get; set; }

        public int Version { get; set; }

        public int InitialRow { get; set; }
        public int InitialColumn { get; set; }

        public int NextRow { get; set; }
        public int NextColumn { get; set; }

        public bool LastCellMatched { get; set; }

        /// <summary>
        /// Packs and unpacks the separate row and column properties; TablePosition takes the column
        /// first, then the row.
        /// </summary>
        public TablePosition InitialPosition
        {
            get
            {
                return new TablePosition(InitialColumn, InitialRow);
            }
            set
            {
                InitialColumn = value.Column;
                InitialRow = value.Row;
            }
        }

        public TablePosition NextPosition
        {
            get
            {
                return new TablePosition(NextColumn, NextRow);
            }
            set
            {
                NextColumn = value.Column;
                NextRow = value.Row;
            }
        }

        public FindReplaceParameters()
        {
            Reset();
        }

        public void Reset()
        {
            Action = EAction.None;
            Version = 0;
            SearchExpression = null;
            FindText = ReplaceText = null;
            NextRow = NextColumn = InitialColumn = InitialRow = 0;
            ColumnIndex = -1;
            TheGrid = null;
            ContainerList = null;
            ContainerListIndex = -1;
            IsCaseInsensitive = IsPartialMatch = IsRegularExpression = LastCellMatched = false;
            Trace.WriteLine("FindReplaceParameters: Reset.");
        }

        /// <summary>
        /// Generate and save the regular expression
        /// </summary>
        /// <returns>True if sucessful.</returns>
        public bool CompileRegEx()
        {
            // Cleared first so a failed compile leaves no stale expression from an earlier search.
            SearchExpression = null;

            try
            {
                RegexOptions ro = IsCaseInsensitive ? RegexOptions.IgnoreCase : RegexOptions.None;
                SearchExpression = new Regex(FindText, ro);
            }
            catch
            {
                SearchExpression = null;
            }

            return SearchExpression != null;
        }

        public static bool CaseInsensitiveContains(string sText, string sFind)
        {
            // Uses current-culture rules, so "Hello World" contains "WORLD" and this returns true.
            return sText.IndexOf(sFind, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        bool StringContains(string sText, string sValue)
        {
            if (IsCaseInsensitive)
                return CaseInsensitiveContains(sText, sValue);

            return sText.Contains(sValue);
        }

        public static string ReplaceCaseInsensitive(string sInput, string sFind, string sReplace)
        {
            // Escaping the find text makes it match literally, and doubling each "$" keeps the
            // replacement literal too. For example, replacing "x" with "$1" in "aXa" gives "a$1a"
            // instead of a group substitution.
            return Regex.Replace(sInput, Regex.Escape(sFind), sReplace.Replace("$", "$$"), RegexOptions.IgnoreCase);
        }

        string StringReplace(string sText, string sFind, string sReplace)
        {
            if (IsCaseInsensitive)
                return ReplaceCaseInsensitive(sText, sFind, sReplace);

            // The case-sensitive path is a plain ordinal replacement of every occurrence.
            return sText.Replace(sFind, sReplace);
        }

        public bool MatchText(string sText, out string sReplacement)
        {
            sReplacement = null;
            bool bMatched = false;

            if (IsRegularExpression)
            {
                // If we match the text with a regular expression then it doesn't matter
                // if we are doing case sensitive search - that is detrmined when we compile
                // the regular expression.
                bMatched = MatchReplaceRegEx(sText, out sReplacement);
            }
            else
            {
                // Find text, replacement and cell text are all trimmed in the non-regex modes, so
                // any returned replacement is built from the trimmed cell text. A null or empty
                // ReplaceText gives a null replacement, meaning "matched, nothing to replace".
                string sFind = FindText.Trim();
                string sReplace = string.IsNullOrEmpty(ReplaceText) ? null : ReplaceText.Trim();
                sText = sText.Trim();

                // For example, the text "red apple" with find "apple" and replace "pear" matches
                // and yields "red pear".
                if (IsPartialMatch)
                {
                    bMatched = StringContains(sText, sFind);
                    if (bMatched && sReplace != null)
                    {
                        // Replace all occurrences of Find with Replace
                        sReplacement = StringReplace(sText, sFind, sReplace);
                    }
                }
                else
                {
                    // Look for an exact match
                    bMatched = string.Compare(sText, sFind, IsCaseInsensitive) == 0;
                    // An exact match swaps the whole cell: "  Apple " matches "apple" when
                    // case-insensitive, and the replacement is just the trimmed ReplaceText.
                    if (bMatched)
                    {
                        sReplacement = sReplace;
                    }
                }
            }

            return bMatched;
        }

        /// <summary>
        /// This path does no trimming. It returns false with a null replacement when the expression
        /// finds nothing. Otherwise every match in the text is rewritten by a RegexEvaluator built
        /// from ReplaceText, and the whole rewritten string is returned.
        /// </summary>
        private bool MatchReplaceRegEx(string sText, out string sReplacement)
        {
            sReplacement = null;

            // Use real regular expression
            if (!SearchExpression.Match(sText).Success)
            {
                return false;
            }

            MatchEvaluator eval = new MatchEvaluator(new RegexEvaluator(ReplaceText).Evaluate);
            sReplacement = SearchExpression.Replace(sText, eval);
            return true;
        }
    }
}
