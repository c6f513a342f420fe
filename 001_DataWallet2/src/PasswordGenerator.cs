/*
 * Generates random passwords from a configurable character set, drawing randomness from a
 * cryptographic generator wrapped as a Random. Password builds a random word, trims or pads it to
 * a randomly chosen length within the bounds, then swaps characters until the result is not one it
 * has already returned. A static dictionary records every password handed out, so the same process
 * never returns one twice. The character set, the length bounds and the forbidden characters are
 * class-wide static state shared by every caller.
 */
using System;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Security.Policy;

namespace DataWallet2
    {
    public class PasswordGenerator
        {
        protected static string sCharSet;
        private static readonly char[] achInvalid;
        protected static StringDictionary dictPasswords;
        protected static Random rnd;
        protected static int ichMin;
        protected static int ichMax;
        /// <summary>
        /// Minimum length accepted by ValidCharSet for a character set.
        /// </summary>
        protected static readonly int cchCharSetMin;

        static PasswordGenerator( )
            {
            sCharSet = "AaBbCcDdEeFfHhIiJjKkLlMmNnOoPpQqRrSsTtUuVvWwXxYyZz0123456789!@#$%^&*()_+{}:<>?";
            achInvalid = new char [ 4 ] { '|', ' ', '"', '\'' };
            dictPasswords = null;
            rnd = null;
            ichMin = 6;
            ichMax = 10;
            cchCharSetMin = 20;
            dictPasswords = new StringDictionary ( );
            rnd = new SecureRandom ( );
            }

        protected PasswordGenerator( )
            {
            }

        private sealed class SecureRandom : Random
            {
            private readonly RandomNumberGenerator _rng = RandomNumberGenerator.Create ( );

            protected override double Sample( )
                {
                byte[] ab = new byte [ 8 ];
                _rng.GetBytes ( ab );
                // Keeps the top 53 of 64 random bits and divides by 2^53. That gives a double in
                // the range from 0 up to but not including 1, with every step representable
                // exactly.
                return ( BitConverter.ToUInt64 ( ab, 0 ) >> 11 ) / (double) ( 1UL << 53 );
                }

            public override int Next( int minValue, int maxValue )
                {
                if ( minValue > maxValue )
                    throw new ArgumentOutOfRangeException ( nameof ( minValue ) );
                // Scales the sample over the span, so the upper bound is excluded. Next(6, 11)
                // yields 6 through 10, and equal bounds always return minValue. Long arithmetic
                // keeps spans wider than int.MaxValue from overflowing.
                return (int) ( minValue + (long) ( Sample ( ) * ( (long) maxValue - minValue ) ) );
                }

            public override int Next( int maxValue )
                {
                if ( maxValue < 0 )
                    throw new ArgumentOutOfRangeException ( nameof ( maxValue ) );
                return (int) ( Sample ( ) * maxValue );
                }

            public override int Next( )
                {
                return Next ( 0, int.MaxValue );
                }

            public override void NextBytes( byte[] buffer )
                {
                _rng.GetBytes ( buffer );
                }
            }

        /// <summary>
        /// True only when the current character set passes ValidCharSet, the minimum is at least 2
        /// and the maximum is at least 4.
        /// </summary>
        public static bool Ready => ValidCharSet(sCharSet) && ichMin >= 2 && ichMax >= 4;

        public static char[] InvalidChars( )
            {
            // A copy is returned, so callers can't change the static list that validation relies
            // on.
            return (char []) achInvalid.Clone ( );
            }

        public static string CharSet
            {
            get => sCharSet;
            set
                {
                // Assigning the current value returns before validation. Any other invalid value
                // throws and leaves the set unchanged.
                if ( sCharSet == value )
                    return;
                if ( !ValidCharSet ( value ) )
                    throw new Exception ( "Invalid password generation character set assigned" );
                sCharSet = value;
                }
            }

        public static int MinChars
            {
            get => ichMin;
            set
                {
                ichMin = value;
                if ( ichMin <= ichMax )
                    return;
                // When the minimum would exceed the maximum, it is lowered to the maximum. Setting
                // MinChars to 12 while the maximum is 10 leaves the minimum at 10.
                ichMin = ichMax;
                }
            }

        public static int MaxChars
            {
            get => ichMax;
            set
                {
                ichMax = value;
                if ( ichMin <= ichMax )
                    return;
                // When the maximum drops below the minimum, the minimum follows it down. With a
                // minimum of 6, setting MaxChars to 4 makes both 4.
                ichMin = ichMax;
                }
            }

        public static bool ValidCharSet( string schset )
            {
            if ( string.IsNullOrEmpty ( schset ) ) return false;
            if ( schset.Length < cchCharSetMin ) return false;
            if ( schset.IndexOfAny ( achInvalid ) >= 0 ) return false;
            // Removes the first character and searches the rest for it, repeating until one
            // character is left. Any repeat makes the set invalid. For example, "abca" fails on
            // the first pass.
            for ( ; schset.Length > 1; )
                {
                char cFirst = schset [ 0 ];
                schset = schset.Remove ( 0, 1 );
                if ( schset.IndexOf ( cFirst, 0, schset.Length ) >= 0 )
                    return false;
                }

            return true;
            }

        public static bool ValidPassword( string spw )
            {
            return spw.IndexOfAny ( achInvalid ) < 0;
            }

        public static string Password( )
            {
            return Password ( MinChars, MaxChars, CharSet );
            }

        private static bool AllCharsOK( string spw, string sCharSet = null )
            {
            if ( sCharSet == null )
                {
                sCharSet = CharSet;
                }

            foreach ( char ch in spw )
                {
                if ( sCharSet.IndexOf ( ch ) < 0 )
                    {
                    return false;
                    }
                }

            return true;
            }

        public static string Password( int ichMin = -1, int ichMax = -1, string sCharSet = null )
            {
            string spw = "";
            if ( ichMin < 0 )
                ichMin = MinChars;
            if ( ichMax < 0 )
                ichMax = MaxChars;
            if ( sCharSet == null )
                sCharSet = CharSet;
            // Negative arguments fall back to the class settings. The minimum must not exceed the
            // maximum, because the target length comes from rnd.Next, which throws
            // ArgumentOutOfRangeException when its lower bound is above its upper bound.
            do
                {
                spw = GenerateRandomWord ( sCharSet );
                // Next excludes its upper bound, so the target length cchTarget falls between
                // ichMin and ichMax.
                int cchTarget = rnd.Next ( ichMin, ichMax + 1 );
                while ( spw.Length > cchTarget )
                    spw = DeleteRandomChar ( spw );
                while ( spw.Length < cchTarget )
                    spw = AddRandomChar ( spw, sCharSet );
                // Each retry drops one random character and appends a new one, so the length stays
                // at cchTarget while the password changes.
                while ( dictPasswords.ContainsKey ( spw ) )
                    spw = AddRandomChar ( DeleteRandomChar ( spw ), sCharSet );
                }
            while ( spw.Length < ichMin || spw.Length > ichMax );

            // Recorded so that no later call in this process can return the same password.
            dictPasswords [ spw ] = spw;
            return spw;
            }

        protected static string GenerateRandomWord( )
            {
            return GenerateRandomWord ( sCharSet );
            }

        protected static string GenerateRandomWord( string sTempCharSet )
            {
            string sWord = "";
            // The starting length comes from the class-wide MinChars and MaxChars, not from
            // Password's arguments, and excludes MaxChars itself. Password then trims or pads the
            // word to its own target length.
            int cchStart = rnd.Next ( MinChars, MaxChars );
            while ( sWord.Length < cchStart )
                {
                int index = rnd.Next ( sTempCharSet.Length );
                char ch = sTempCharSet [ index ];
                sWord += ch.ToString ( );
                }

            return sWord;
            }

        protected static string DeleteRandomChar( string sin )
            {
            if ( sin.Length == 0 )
                return sin;
            int index = rnd.Next ( sin.Length );
            return sin.Remove ( index, 1 );
            }

        protected static string AddRandomChar( string sin, string sCharSetUse )
            {
            var ach = sCharSetUse [ rnd.Next ( sCharSetUse.Length ) ].ToString ( );
            return sin + ach;
            }
        }
    }
