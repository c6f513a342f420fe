using System;
using System.Collections.Generic;


namespace TabbedDataHandler {
    /// <summary>
    /// This pair of objects describes a Field in our base sense of that word (i.e., user
    /// could have several additional fields that are different aspects of the same
    /// basic data value, e.g., a version with commas, with "$" and dot cents (".00"), etc.
    /// </summary>
    public class FieldTypePair : Tuple<TabbedField.EDataType, FieldTypeBase> {
        //-------------------------------------------------------------------

        public FieldTypePair(TabbedField.EDataType edt, FieldTypeBase fld)
            : base( edt, fld ) {
        }
        //-------------------------------------------------------------------

        public TabbedField.EDataType DataType {
            get {
                return this.Item1;
            }
        }
        //-------------------------------------------------------------------

        public FieldTypeBase FieldType {
            get {
                return this.Item2;
            }
        }
        //-------------------------------------------------------------------

        public class Sorter : IComparer<FieldTypePair> {
            //------------------------------------
            bool SortByDataType { get; set; }
            //------------------------------------

            public Sorter(bool bSortByDataType=true) {

                SortByDataType = bSortByDataType;
            }
            //------------------------------------
            int IComparer<FieldTypePair>.Compare(FieldTypePair x, FieldTypePair y) {

                if (false == SortByDataType) {
                    //
                    // Alphabetical by ShortName
                    //
                    return string.Compare(x.FieldType.ShortName, y.FieldType.ShortName, false);
                }
                //
                return (int)x.DataType - (int)y.DataType;
            }
        }
    }
}
