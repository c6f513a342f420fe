/*
 * Extension helpers for null checks, array casting, callback loops over sequences, enumerators and
 * dictionaries, last-element access, counting, in-place list rotation and string reversal. The
 * generic ForEach and ForEachNonNull call ThrowIfNull first, and RotateFirst and RotateLast repeat
 * the single-step rotations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GenUtil = ZenraTra.General;

namespace ZenraTra.General
{
    static public class LinqHelpers
    {
        static public void ThrowIfNull<T>(this T arg, string sParamName) 
        {
            // For a non-nullable value type T the comparison is always false, so only reference or
            // nullable arguments can throw.
            if (arg == null)
                throw new ArgumentNullException(sParamName);
        }

        static public T [] Convert<T>(this Array ar)
        {
            // OfType drops both null elements and elements that are not of type T, so a length
            // mismatch means at least one element was dropped. Multi-dimensional arrays are
            // flattened in row-major order.
            var lst = ar.OfType<T>().Select(s => s);
            var ax = lst.ToArray();
            if (ax.Length != ar.Length)
                throw new ApplicationException("Array conversion failed (some element unconvertible)");

            return (ax);
        }

        static public void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            ThrowIfNull(source, "source");
            ThrowIfNull(action, "action");

            foreach (var item in source)
                action(item);

        }

        static public void ForEachNonNull<T>(this IEnumerable<T> source, Action<T> action)
        {
            ThrowIfNull(source, "source");
            ThrowIfNull(action, "action");

            foreach (var item in source)
            {
                if (item == null)
                    continue;

                action(item);
            }

        }

        static public void ForEach<T>(this IEnumerable enumable, Action<T> action)
        {
            foreach (var item in enumable)
            {
                // This overload has no null checks, and an element that cannot be cast to T throws
                // InvalidCastException.
                T tx = (T)item;
                action(tx);
            }
        }

        static public void ForEach<T>(this IEnumerator enumable, Action<T> action)
        {
            // Rewinds first so the whole sequence is walked even if the enumerator was partly
            // consumed. Enumerators that do not support Reset throw NotSupportedException here.
            enumable.Reset();
 
            while (enumable.MoveNext())
            {
                T tx = (T)enumable.Current;
                action(tx);
            }
        }

        static public T GetLast<T>(this List<T> lst)
        {
            // Returns default(T) for an empty list, so with value types an empty list and a stored
            // default value look the same.
            if (lst.Count < 1)
                return default(T);
            else
                return lst[lst.Count - 1];
        }

        static public void RemoveLast<T>(this List<T> lst)
        {
            if (lst.Count < 1)
                return;

            lst.RemoveAt(lst.Count - 1);
        }

        static public int Tally<T>(this IEnumerable<T> iet, Predicate<T> test)
        {
            int iTally = 0;

            foreach (var item in iet)
            {
                if( test(item))
                    ++iTally;
            }

            return (iTally);
        }

        static public void ForEachKey<K, V>(this Dictionary<K, V> dict, Action<K> action)
        {
            foreach (K k in dict.Keys)
                action(k);
        }

        static public void ForEachValue<K, V>(this Dictionary<K, V> dict, Action<V> action)
        {
            foreach (V v in dict.Values)
                action(v);
        }
        static public void ForEachPair<K, V>(this Dictionary<K, V> dict, Action<K, V> action)
        {
            foreach (KeyValuePair<K, V> kvp in dict)
                action(kvp.Key, kvp.Value);
        }

        /// <summary>
        /// Evaluation is lazy: the predicate runs only as the result is enumerated, and changing
        /// the dictionary during that enumeration makes it throw.
        /// </summary>
        static public IEnumerable<KeyValuePair<K, V>> FindAll<K, V>(this Dictionary<K, V> dict, Predicate<KeyValuePair<K, V>> pred)
        {
            foreach (KeyValuePair<K, V> kvp in dict)
            {
                if (pred(kvp))
                      yield return kvp;
            }
        }

        static public bool RotateFirst<T>(this List<T> lstt, T t) where T:IComparable<T>
        {
            // The Contains check keeps the loop below from running forever. The list rotates left
            // until t leads, so [a b c d] with t = c takes two steps and gives [c d a b]. When t
            // occurs more than once, its first occurrence ends up at the front.
            if (!lstt.Contains(t))
                return false;

            while (!t.Equals(lstt[0]))
            {
                RotateLeft(lstt);
            }

            return true;
        }
        static public bool RotateLast<T>(this List<T> lstt, T t) where T : IComparable<T>
        {
            if (!lstt.Contains(t))
                return false;

            // Rotates right until the last occurrence of t sits at the end of the list.
            while (!t.Equals(lstt[lstt.Count - 1]))
            {
                RotateRight(lstt);
            }

            return true;
        }
        
        static public void RotateLeft<T>(this List<T> lstt)
        {
            if (lstt.Count < 2)
                return;

            //lstt = [0 1 2 3]
            T ft = lstt[0];
            lstt.RemoveAt(0);
            //lstt=[1 2 3]
            lstt.Add(ft);
            //lstt=[1 2 3 0]
        }

        static public void RotateRight<T>(this List<T> lstt)
        {
            if (lstt.Count < 2)
                return;

            //lstt = [0 1 2 3]
            T ft = lstt[lstt.Count - 1];
            lstt.RemoveAt(lstt.Count - 1);
            //lstt = [0 1 2]
            lstt.Insert(0, ft);
            //lstt = [3 0 1 2]
        }

        static public string Reverse(this string s)
        {
            if ( string.IsNullOrEmpty(s) )
                return string.Empty;

            StringBuilder sb = new StringBuilder();
            int iStr = s.Length;
            // The pre-decrement walks indexes Length-1 down to 0, copying UTF-16 chars one at a
            // time.
            while (!((--iStr) < 0))
            {
                sb.Append(s[iStr]);
            }
            return (sb.ToString());
        }
    }
}
