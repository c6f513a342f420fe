/*
 * Holds named datasets in a list that can remove the first one with a given name and sort by name.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DataWallet2
    {
    public class NamedDatasetList : List <NamedDataset>
        {
        public NamedDatasetList( ) : base ( )
            {
            }

        public NamedDatasetList( IEnumerable <NamedDataset> enumr ) : base ( enumr )
            {
            }

        public bool RemoveByName( string sName )
            {
            for ( int i = 0; i < Count; i++ )
                {
                // Exact, case-sensitive match. Only the first dataset with that name is removed,
                // even when duplicates exist.
                if ( this [ i ].Name == sName )
                    {
                    RemoveAt ( i );
                    return true;
                    }
                }

            return false;
            }

        /// <summary>
        /// Sorts in place by Name, using string.Compare, which compares culture-sensitively and
        /// places null names first.
        /// </summary>
        public void Sort( )
            {
            Sort ( new Sorter ( ) );
            }

        public class Sorter : IComparer <NamedDataset>
            {
            int IComparer <NamedDataset>.Compare( NamedDataset x, NamedDataset y )
                {
                return string.Compare ( x.Name, y.Name );
                }
            }
        }
    }
