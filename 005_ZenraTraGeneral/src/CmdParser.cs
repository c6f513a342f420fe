/*
 * Splits a string array into options and positional arguments, then checks them against allowed
 * option letters and a maximum argument count. Parse puts every item in one Hashtable: options
 * keyed by their normalized letter as a char, arguments by their zero-based order as an int. Later
 * lookups read that table, and Option also marks the option it finds as legitimate. Each option
 * can split its text after the letter into a head and a tail at the tail marker, and can read the
 * tail as a number or date.
 */
using System;
using System.Collections;

namespace ZenraTra.General
{
    public class CmdParser
    {
        public class CmdLineItem
        {
            /// <summary>
            /// Lets an option use the parser's case rule and tail marker.
            /// </summary>
            internal CmdParser parser = null;
            internal string sItem = null;
            /// <summary>
            /// Position among the non-empty input strings, with options and arguments counted
            /// together; it stays -1 until Parse sets it.
            /// </summary>
            internal int iOrderBase = -1;
            /// <summary>
            /// Options count as legitimate only once LegitimateOptions or Option marks them.
            /// </summary>
            internal bool bLegitimate = false;

            public CmdLineItem(CmdParser parser)
            {
                this.parser = parser;
            }

            public CmdParser Parser { get { return parser; } }
            public string Item { get { return sItem; } }
            public int OrderBase { get { return iOrderBase; } }
            public bool Legitimate { get { return bLegitimate; } }
        }

        public class CmdLineArgument : CmdLineItem
        {
            /// <summary>
            /// Zero-based order among arguments only; this is also the argument's key in Items.
            /// </summary>
            internal int iOrder = -1;
            
            public CmdLineArgument(CmdParser parser) : base (parser) {}

            public int Order { get { return iOrder; } }
        }

        public class CmdLineOption : CmdLineItem
        {
            /// <summary>
            /// The letter right after the signal character, stored normalized, so with case ignored
            /// -x is held as X.
            /// </summary>
            internal char chOpt = '\0';
            /// <summary>
            /// Text after the option letter, or null when there is none; for -o:5 it is :5.
            /// </summary>
            internal string sOpt = null;

            public CmdLineOption(CmdParser parser) : base (parser) {}

            public char Character { get { return chOpt; } }
            public string Option { get { return sOpt; } }
            internal bool HasChar(char ch, bool bTail)
            {
                return IndexOf (ch, bTail) >= 0;
            }
            public bool HasHeadChar(char ch)
            {
                return HasChar(ch, false);
            }
            public bool HasTailChar(char ch)
            {
                return HasChar(ch, true);
            }
            /// <summary>
            /// Normalizes both the part and ch before searching, so with case ignored -fabc gives
            /// HasHeadChar('B') true. Returns -1 when that part is absent.
            /// </summary>
            public int IndexOf(char ch, bool bTail)
            {
                string s = bTail ? Tail() : Head();
                if (s == null) 
                    return -1;
                s = parser.Normalize(s);
                char[] chTemp = new char[] { parser.Normalize(ch) };
                return s.IndexOfAny(chTemp);
            }
            /// <summary>
            /// Text after the first tail marker, so -o:5 gives 5. Returns null when there is no
            /// marker or nothing follows it.
            /// </summary>
            public string Tail()
            {
                int i = TailMark();
                if (i < 0)
                    return null;
                string s = sOpt.Substring(i+1);
                if (s == null || s.Length<1)
                    return null;
                return s;
            }
            internal int TailMark()
            {
                if (sOpt == null)
                    return -1;
                char ch = parser.Normalize (parser.TailMarker);
                return sOpt.IndexOf(ch);
            }

            /// <summary>
            /// Text before the first tail marker, or all of sOpt when there is no marker. For -o:5
            /// the head is empty, and with no text after the letter it is null.
            /// </summary>
            public string Head()
            {
                int i = TailMark();
                if (i < 0)
                {
                    return sOpt;
                }
                else
                    return sOpt.Substring(0, i); 
            }

            /// <summary>
            /// Parses the tail with Convert.ToInt32. When the tail is missing or not numeric, iTail
            /// stays -1 and the result is false.
            /// </summary>
            public bool NumericTail(out int iTail)
            {
                bool b = false;
                iTail = -1;
                string s = Tail();
                if (s == null)
                    return b;
                try {
                    iTail = Convert.ToInt32(s);
                    b = true;
                } catch {}
                return b;
            }
            
            /// <summary>
            /// When the tail is missing or cannot be parsed, dt keeps the current time and false is
            /// returned, so check the result.
            /// </summary>
            public bool DateTimeTail(out DateTime dt)
            {
                bool b = false;
                dt = DateTime.Now;
                string s = Tail();
                if (s == null)
                    return b;
                try {
                    dt = Convert.ToDateTime(s);
                    b = true;
                } catch {}
                return b;
            }
        }

        protected static readonly char chTailMarkerDefault = ':';
        protected static readonly char[] chOptionSignalsDefault = new char[] {'-', '/' };
        
        private string sError = null;
        public string ErrorMessage { get { return sError; } }

        /// <summary>
        /// Boxed char and int keys never compare equal, so option X and argument 88 stay apart even
        /// though 'X' is 88.
        /// </summary>
        protected Hashtable htblItems = new Hashtable();
        protected int cArg = 0;
        protected int cOpt = 0;

        protected char chTailMarker = chTailMarkerDefault;
        public char TailMarker { get { return chTailMarker; }
            set { chTailMarker = value; }}

        protected char[] chOptionSignals = chOptionSignalsDefault;
        public char[] OptionSignals { get { return chOptionSignals; }
            set { chOptionSignals = value; }}

        /// <summary>
        /// Set this before Parse, because stored option letters keep the case chosen at parse time
        /// and later lookups may miss them.
        /// </summary>
        protected bool bIgnoreOptionCase = true;
        public bool IgnoreOptionCase { get { return bIgnoreOptionCase; } set { bIgnoreOptionCase = value; } }

        public int ArgumentCount { get { return cArg; } }
        public int OptionCount { get { return cOpt; } }

        public Hashtable Items { get { return htblItems; } }

        public CmdParser() {}

        protected char Normalize(char ch)
        {
            return bIgnoreOptionCase ? char.ToUpper(ch) : ch;
        }
        protected string Normalize(string s)
        {
            return bIgnoreOptionCase ? s.ToUpper() : s;
        }

        public bool OptionPresent(char ch)
        {
            CmdLineOption cmdOpt = Option(ch);
            return (cmdOpt != null);
        }
        
        public string GetArgument(int i)
        {
            CmdLineArgument cmdArg = Argument(i);
            if (cmdArg == null) return null;
            return cmdArg.sItem;
        }
        public CmdLineOption Option(char ch)
        {
            // Marking here means any option that is queried counts as allowed in later
            // IllegitimateOptions and Valid checks.
            CmdLineOption opt = Items[Normalize(ch)] as CmdLineOption;
            if (opt != null)
                opt.bLegitimate = true;
            return opt;
        }
        
        public CmdLineArgument Argument(int i)
        {
            // The bound counts all items, options included. An index past the arguments but below
            // that total finds no int key and yields null through the cast.
            if (i < 0 || i >= Items.Values.Count)
                return null;

            return Items[i] as CmdLineArgument;
        }
        
        public string ArgumentString(int i)
        {
            CmdLineArgument arg = Argument(i);
            if (arg == null)
                return null;
            return arg.sItem;
        }

        /// <summary>
        /// Clears every option's flag, then marks the letters in sOptChars, so a null or empty
        /// string leaves all options illegitimate.
        /// </summary>
        public void LegitimateOptions(string sOptChars)
        {
            foreach (CmdLineItem item in Items.Values)
            {
                CmdLineOption o = item as CmdLineOption;
                if (o != null)
                    o.bLegitimate = false;
            }

            if (sOptChars == null || sOptChars.Length == 0)
                return;
            foreach (char ch in sOptChars)
            {
                CmdLineOption o = Option(ch);
                if (o != null)
                    o.bLegitimate = true;
            }
        }

        public int IllegitimateOptions()
        {
            int c = 0;
            foreach (CmdLineItem item in Items.Values)
            {
                CmdLineOption o = item as CmdLineOption;
                if (o != null && !o.bLegitimate)
                    c++;
            }
            return c;
        }

        /// <summary>
        /// Checks the argument limit before the options and records the first failure in
        /// ErrorMessage.
        /// </summary>
        public bool Valid(int cMaxArgs)
        {
            if (ArgumentCount > cMaxArgs)
            {
                sError = "too many arguments present";
                return false;
            }
            if (IllegitimateOptions() > 0)
            {
                sError = "unknown options found";
                return false;
            }

            return true;
        }

        /// <summary>
        /// For -v file.txt /o:3 this stores option V at position 0, argument 0 at position 1, and
        /// option O with tail 3 at position 2. Elements of args must be non-null, because Length is
        /// read on each.
        /// </summary>
        public bool Parse(string[] args, string sLegitimateOptions, int cArgsAllowed)
        {
            sError = null;
            cOpt = 0;
            cArg = 0;
            Items.Clear();
            
            int pos = 0;
            foreach (string sArg in args)
            {
                // Skipped strings do not advance pos, so they do not affect OrderBase.
                if (sArg.Length<1)  // Ignore a null string argument
                    continue;
                int index = sArg.IndexOfAny(chOptionSignals);
                if (index == 0)
                {
                    // A lone - or / is dropped but still advances pos. A signal character later in
                    // the string, as in a-b, leaves it an argument.
                    if (sArg.Length > 1)
                    {
                        CmdLineOption cmdOpt = new CmdLineOption(this);
                        cmdOpt.sItem = sArg;
                        cmdOpt.iOrderBase = pos;
                        cmdOpt.chOpt = Normalize(sArg[1]);
                        if (sArg.Length > 2)
                            cmdOpt.sOpt = sArg.Substring(2);
                        // A repeated letter stops parsing with false, and items added before it
                        // stay in the table. With case ignored, -x followed by -X counts as a
                        // repeat.
                        if (Items.Contains(cmdOpt.chOpt))
                        {
                            sError = String.Format("command line contains duplicate option specification: '{0}'", cmdOpt.chOpt);
                            return false;
                        }
                        Items.Add(cmdOpt.chOpt, cmdOpt);
                        cOpt++;
                    }
                }
                else
                {
                    CmdLineArgument cmdArg = new CmdLineArgument(this);
                    cmdArg.sItem = sArg;
                    cmdArg.iOrderBase = pos;
                    // Post-increment gives the first argument order 0 and leaves cArg equal to the
                    // argument total.
                    cmdArg.iOrder = cArg++;
                    Items.Add(cmdArg.iOrder, cmdArg);
                }
                pos++;
            }
            // Resets any marks set by earlier Option calls, so only letters in sLegitimateOptions
            // end up legitimate.
            LegitimateOptions(sLegitimateOptions);
            return Valid(cArgsAllowed);
        }
    }
}
