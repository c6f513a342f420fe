/*
 * Supplies case-insensitive comparers for strings and chars, and helpers that fill arrays, convert
 * between arrays and ArrayList, and map enum values to and from names. It also has small Pair and
 * Triple holders. The comparers' members are explicit interface implementations, so they are
 * reached only through the interfaces. Pair and Triple take any values, null included, through
 * their constructors, but their property setters reject null.
 */
namespace ZenraTra.General
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Usable wherever an IEqualityComparer&lt;string&gt; or IComparer&lt;string&gt; is expected,
    /// such as a Dictionary or List.Sort; the members are not callable on the class type directly.
    /// </summary>
    public class StringInsensitiveComparer : IEqualityComparer<string>, IComparer<string>
    {
        // ---------------------------------------------
        bool IEqualityComparer<string>.Equals(string x, string y)
        {
            // Uses the culture-sensitive compare ignoring case: "Abc" equals "aBC", and two nulls
            // are equal.
            return string.Compare(x, y, true) == 0;
        }

        // ---------------------------------------------
        int IEqualityComparer<string>.GetHashCode(string obj)
        {
            // Hashes by length, which a change of case doesn't alter, so "Abc" and "ABC" get the
            // same hash; null gives -1. Every string of one length shares a hash.
            if (obj == null) return -1;

            return obj.Length;
        }

        // ---------------------------------------------
        int IComparer<string>.Compare(string x, string y)
        {
            // null sorts before any string; otherwise the order follows the same case-ignoring
            // compare as the equality test.
            return string.Compare(x, y, true);
        }
    }

    public class CharInsensitiveComparer : IEqualityComparer<char>
    {
        // ---------------------------------------------
        bool IEqualityComparer<char>.Equals(char x, char y)
        {
            // Compares upper-case forms, so 'a' equals 'A'.
            return (char.ToUpper(x) == char.ToUpper(y));
        }

        // ---------------------------------------------
        int IEqualityComparer<char>.GetHashCode(char obj)
        {
            // Hashes the upper-case char code so chars that are equal above hash alike, e.g. 'a'
            // and 'A' both give 65.
            return char.ToUpper(obj);
        }
    }

    public static class GenericHelpers
    {
        // ----------- Generate an array of type T with iCount instances. NOTE type T must have a constructor with no arguments -------- //
        // ----------------- e.g. aIdentities = GenericHelpers.ArrayOf<tIdentity_MsgPack>(8); -------------------------------------------- //
        public static T[] ArrayOf<T>(int iCount) where T : new()
        {
            // Each slot gets its own new T, so the entries share no instance; iCount 0 gives an
            // empty array, and a negative count throws when the array is allocated.
            T[] at = new T[iCount];
            // --------------- It does not seem to like Array.Resize() on the returned array, so do it the mundane way
            for (int c = 0; c < iCount; c++)
            {
                at[c] = new T();
            }

            return at;
        }
        // ---------------------------------------------
        // --------------- Get a T[] from an ArrayList ------------ //
        public static T[] Convert<T>(ArrayList alst)
        {
            T[] at = new T[alst.Count];

            int c = 0;
            // Each element is cast to T; an element of another type throws InvalidCastException
            // and no array is returned.
            foreach (T t in alst)
            {
                at[c++] = t;
            }

            return at;
        }

        // ---------------------------------------------
        // --------------- Get a ArrayList from a T[] ------------ //
        public static ArrayList Convert<T>(T[] atin)
        {
            // Elements are added in array order; value types are boxed into the ArrayList.
            ArrayList al = new ArrayList();

            foreach (T t in atin)
            {
                al.Add(t);
            }

            return al;
        }

        // ---------------------------------------------
        // ------------------- *** Enum helpers ------------------........... *** //

        // --------------- Convert an enum instance to string ------------ //
        // --------------- e.g. string EnumName<BpAddressType>(BpAddressType.Local) => "Local" ------------ //
        public static string EnumName<EnumType>(EnumType et)
        {
            // Returns null when et matches no declared member, e.g. a combined flags value.
            return Enum.GetName(typeof(EnumType), et);
        }

        // ---------------------------------------------
        // --------------- Convert a string to its enum value, iff it exists ------------ //
        // --------------- e.g. BpAddressType EnumFromString<BpAddressType>("local") => BpAddressType.Local ------------ //
        public static EnumType EnumFromString<EnumType>(string sEnum)
        {
            Array aEnums = Enum.GetValues(typeof(EnumType));
            // default(EnumType) is the zero value, returned when no name matches, so an unmatched
            // string looks the same as the member whose value is 0.
            EnumType etRet = default(EnumType);

            // Values come sorted by value from GetValues; the first whose name
            // StandardHelpers.StringsEqual accepts wins.
            foreach (EnumType et in aEnums)
            {
                string sTest = Enum.GetName(typeof(EnumType), et);
                if (StandardHelpers.StringsEqual(sTest, sEnum))
                {
                    etRet = et;
                    break;
                }
            }

            return etRet;
        }
        // ------------------- *** Enum helpers ------------------........... *** //

        // ---------------------------------------------
        // ------------------ Key/Pair Containers ------------------ //

        // ---------------------------------------------
        // ------------------ Key-value pairs used as KVP<string, List<string>> ------------------ //
        public class Pair<L, R>
        {
            // ---------------------------------------------
            // ------------------ Map-like pair ------------------ //
            private L left;
            private R right;

            // ---------------------------------------------
            // ------------------ Empty ctor => default, default ------------------ //
            public Pair()
            {
                // Both sides start at default, null for reference types, a value the setters below
                // refuse.
                this.left = default(L);
                this.right = default(R);
            }

            // ---------------------------------------------
            // ------------------ Init ctor ------------------ //
            public Pair(L l, R r)
            {
                this.left = l;
                this.right = r;
            }

            // ---------------------------------------------
            public L Left
            {
                set
                {
                    // The setter throws ApplicationException on null, though the constructors
                    // accept it; for a value-type L this test is never true.
                    if (value == null)
                        throw new ApplicationException(string.Format("Pair: left assigned null ({0})", GetType().ToString()));

                    this.left = value;
                }
                get { return this.left; }
            }

            // ---------------------------------------------
            public R Right
            {
                set
                {
                    if (value == null)
                        throw new ApplicationException(string.Format("Pair: right assigned null ({0})", GetType().ToString()));

                    this.right = value;
                }
                get { return this.right; }
            }
        } // end of class Pair

        // ---------------------------------------------
        // -------------------- Container list of three left, middle, and right - Triple<string, Thread, int> ---------------------- //
        public class Triple<L, M, R>
        {
            // ---------------------------------------------
            private L left;
            private M middle;
            private R right;

            public Triple()
            {
                // Like Pair, all three slots start at default, null for reference types.
                left = default(L);
                middle = default(M);
                right = default(R);
            }

            public Triple(L l, M m, R r)
            {
                left = l;
                middle = m;
                right = r;
            }

            // ---------------------------------------------
            public L Left
            {
                set
                {
                    // Each setter refuses null with ApplicationException, naming the slot and the
                    // closed generic type.
                    if (value == null)
                        throw new ApplicationException(string.Format("Triple: left assigned null ({0})", GetType().ToString()));

                    left = value;
                }
                get { return left; }
            }

            // ---------------------------------------------
            public M Middle
            {
                set
                {
                    if (value == null)
                        throw new ApplicationException(string.Format("Triple: middle assigned null ({0})", GetType().ToString()));

                    middle = value;
                }
                get { return middle; }
            }

            // ---------------------------------------------
            public R Right
            {
                set
                {
                    if (value == null)
                        throw new ApplicationException(string.Format("Triple: right assigned null ({0})", GetType().ToString()));

                    right = value;
                }
                get { return right; }
            }
        } // end of class Triple

    } // end of class GenericHelpers
}
