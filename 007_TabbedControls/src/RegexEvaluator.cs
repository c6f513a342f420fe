/*
 * Wraps a replacement pattern so each regex match is expanded through Match.Result, e.g. "$1"
 * yields the first group's text.
 */
using System.Text.RegularExpressions;

namespace TabbedControls
{
    public class RegexEvaluator
    {
        public string ReplacementExpression { get; set; }
        public RegexEvaluator(string sReplExpr) { ReplacementExpression = sReplExpr; }
        public string Evaluate(Match mtch) 
        {
            return mtch.Result(ReplacementExpression);
        }
    }
}
