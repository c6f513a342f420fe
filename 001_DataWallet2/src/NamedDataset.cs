/*
 * Holds one named table of tabbed data together with its display settings, in a form XmlSerializer
 * can write. Identity and IsDirty exist only in memory. The copying constructor builds an
 * independent copy with a fresh identity. ToString marks empty tables, and AreColumnWidthsValid
 * decides whether stored widths may be applied to the table.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TabbedDataHandler;

namespace DataWallet2
    {
    public class NamedDataset
        {
        public string Name
            {
            get;
            set;
            }

        public TabbedData Dataset
            {
            get;
            set;
            }

        public DateTime LastUpdated
            {
            get;
            set;
            }

        public List <int> ColumnWidths
            {
            get;
            set;
            }

        public bool DisableAutoSizing
            {
            get;
            set;
            }

        public bool ReadOnly
            {
            get;
            set;
            }

        /// <summary>
        /// A new Guid is made by every constructor, including the copying one, so a copy never
        /// shares the source's identity. It is not written to XML.
        /// </summary>
        [XmlIgnore]
        public Guid Identity
            {
            get;
            set;
            }

        [XmlIgnore]
        public bool IsDirty
            {
            get;
            set;
            }

        public NamedDataset( )
            {
            IsDirty = false;
            Name = null;
            Dataset = new TabbedData ( );
            LastUpdated = DateTime.Now;
            ColumnWidths = null;
            DisableAutoSizing = false;
            Identity = Guid.NewGuid ( );
            ReadOnly = false;
            }

        public NamedDataset( string sName, TabbedData tbd ) : this ( )
            {
            Name = sName;
            Dataset = tbd;
            }

        public NamedDataset( NamedDataset nd ) : this ( )
            {
            Name = nd.Name;
            // The copy leaves ReadOnly false and IsDirty false, and gets its own Identity, rather
            // than taking the source's values.
            Dataset = new TabbedData ( nd.Dataset, true );
            LastUpdated = nd.LastUpdated;
            DisableAutoSizing = nd.DisableAutoSizing;
            // A source with no widths gives an empty list rather than null. AreColumnWidthsValid
            // still rejects that list unless the table has no fields.
            ColumnWidths = nd.ColumnWidths == null ? new List <int> ( ) : new List <int> ( nd.ColumnWidths );
            }

        public override string ToString( )
            {
            string sRet = Name;
            if ( string.IsNullOrEmpty ( Name ) )
                {
                sRet = "<unknown>";
                }

            // A table counts as void when it has no fields or no rows. For example, a set named
            // "Bank" with columns but no rows shows as "Bank <void>".
            if ( Dataset == null || Dataset.Fields.Count == 0 || Dataset.Data.Count == 0 )
                {
                sRet += " <void>";
                }

            return sRet;
            }

        public bool AreColumnWidthsValid( )
            {
            if ( ColumnWidths == null || Dataset == null || ColumnWidths.Count != Dataset.Fields.Count )
                {
                return false;
                }

            foreach ( int w in ColumnWidths )
                {
                // Widths must lie between 1 and 3000 inclusive, and there must be one for each
                // field, in field order.
                if ( w < 1 || w > 3000 ) return false;
                }

            return true;
            }
        }
    }
