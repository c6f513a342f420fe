/*
 * Walks a lazily produced sequence of five consecutive integers by hand, through an enumerator
 * kept in a field, and traces each value. Bumper's body runs only as MoveNext is called, so
 * Test(10) traces 10, 11, 12, 13 and 14 in turn.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace DataWallet2
    {
    public class ContinuationTester
        {
        private IEnumerator <int> theEnumr;

        public ContinuationTester( )
            {
            }

        private IEnumerable <int> Bumper( int iStart )
            {
            int iCount = 5;
            for ( int i = 0; i < iCount; i++ )
                {
                yield return (iStart + i);
                }
            }

        public void Test( int iStart )
            {
            var enble = Bumper ( iStart );

            theEnumr = enble.GetEnumerator ( );
            while ( theEnumr.MoveNext ( ) )
                {
                var i = theEnumr.Current;
                Trace.WriteLine ( $"ContinuationTester: next is {i}." );
                }
            }
        }
    }
