/*
 * Holds an ordered, serializable list of column definitions for tabbed data. It builds default or
 * deep-copied lists, finds fields by name and renumbers them. After an XML load, it turns each
 * stored type name back into a data type, and before a save it does the reverse. Both conversions
 * look types up in the shared TabbedField.Inventory.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TabbedDataHandler
{
    /// <summary>
    /// this is a serializable list of TabbedField objects.
    /// </summary>
    [Serializable()]
    public class FieldList : List<TabbedField>
    {
        public static FieldList DefaultFields(int cFields)
        {
            FieldList fields = new FieldList();
            // A count of zero or less yields an empty list.
            for( int iCol = 0; iCol < cFields; iCol++ )
            {
                // Names and indexes come out as 0, 1, 2 and so on, e.g. three fields get "Field
                // 0", "Field 1" and "Field 2".
                TabbedField fld = DefaultField(iCol);
                fields.Add(fld);
            }
            return fields;
        }

        protected static TabbedField DefaultField ( int iField )
        {
            string sName = string.Format("Field {0}", iField);
            // The same text serves as both raw and display name, and the type defaults to String.
            return new TabbedField(sName, sName, iField);
        }

        public static FieldList Clone(FieldList fldlst)
        {
            FieldList fldlstOut = new FieldList();

            foreach( TabbedField tfIn in fldlst)
            {
                // Makes a separate object per field, so edits to the clone leave the source list
                // untouched.
                TabbedField tfOut = new TabbedField(tfIn);
                fldlstOut.Add(tfOut);
            }
            return fldlstOut;
        }

        public FieldList(IEnumerable<TabbedField> enumFld) : base(enumFld) { }

        public FieldList() { }

        /// <summary>
        /// Returns the first field whose display or raw name matches, or null when none does.
        /// </summary>
        public TabbedField this[string sFldName] => Find(f => (f.Name == sFldName || f.NameRaw == sFldName));
        
        public void ReindexFields()
        {
            // Makes each Index equal its list position, so they stay in step after inserts,
            // removals or sorts.
            for (int i = 0; i < Count; i++)
                this[i].Index = i;
        }

        public void RepairFieldTypeNames()
        {
            foreach (TabbedField fld in this)
            {
                fld.FieldTypeName = TabbedField.Inventory.GetFieldTypeName(fld.DataType);
                // Throws on the first field with no registered name, after the fields before it
                // have already been updated.
                if (string.IsNullOrEmpty(fld.FieldTypeName))
                    throw new ApplicationException("FieldList: missing field type name");
            }
        }

        public int RepairAfterLoad( out List<string> lstFieldDefunct )
        {
            lstFieldDefunct = new List<string>();
            int cDefunct = 0;
            foreach (TabbedField fld in this)
            {
                if (string.IsNullOrEmpty(fld.FieldTypeName))
                    fld.FieldTypeName = TabbedField.EDataType.String.ToString();

                // A name the inventory does not know is counted and recorded. Repeated unknown
                // names are recorded each time, and the field falls back to String.
                if (!TabbedField.Inventory.GetFieldDataType(fld.FieldTypeName, out TabbedField.EDataType edt))
                {
                    cDefunct++;
                    lstFieldDefunct.Add(fld.FieldTypeName);
                    edt = TabbedField.EDataType.String;
                }
                // The DataType setter throws unless serialization is active on this thread,
                // whenever the type actually changes.
                fld.DataType = edt;
            }
            return cDefunct;
        }
    }
}
