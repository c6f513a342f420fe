using System;
using System.Collections.Generic;
using System.Linq;

namespace TabbedDataHandler {
    /// <summary>
    /// Holds a map of all known fields (key value is the name of the field).
    /// </summary>
    public class FieldInventory : Dictionary<string, TabbedField> {

        //-------------------------------------------------------------------

        protected int iFieldIndexFirst = 0;

        protected int iFieldIndexNext = 0;

        //-------------------------------------------------------------------

        /// <summary>
        /// Constructor.
        /// </summary>
        public FieldInventory(FieldList fldlst, bool bKeyIsPrettyName = false) {

            // Append runs before GetFieldIndexRanges, so the ranges are recomputed from the
            // indices Append just assigned; with an empty list the next index stays 0 and the
            // first ends as int.MaxValue.
            Append(fldlst);
            GetFieldIndexRanges();
        }
        //-------------------------------------------------------------------
        public int FieldCount( ) {
            return Count;
        }
        //-------------------------------------------------------------------
        public bool Append(string sFieldName) {
            TabbedField fldTB = new TabbedField(sFieldName, sFieldName, -1, TabbedField.EDataType.String);
            return Append(fldTB);
        }
        //-------------------------------------------------------------------
        static public FieldList ConvertToFieldList(IEnumerable<string> enumFieldNames) {

            FieldList lstFLDS = new FieldList();
            foreach (string s in enumFieldNames) {
                //
                // Create a new Field
                //
                lstFLDS.Add(new TabbedField(s, s, -1, TabbedField.EDataType.String));
            }
            //
            // Synch up field indices.
            //
            lstFLDS.ReindexFields();
            return lstFLDS;
        }
        //-------------------------------------------------------------------
        public bool Append(IEnumerable<string> enumFieldNames) {
            //
            // Convert names to fields.
            //
            FieldList lstFLD = ConvertToFieldList(enumFieldNames);
            return Append(lstFLD);
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// Add anything not already known.
        /// </summary>
        /// <param name="fldlst"></param>
        /// <returns></returns>
        public bool Append(FieldList fldlst) {

            fldlst.ForEach( (c)=> { Append(c); } );
            return true;
        }
        //-------------------------------------------------------------------
        protected bool Append(TabbedField tbfld) {
            //
            // Always key off the Name, not the PrettyName
            //
            string sKey = FieldKey(tbfld);
            // A duplicate name is ignored and returns false; the first definition of that name
            // wins.
            if (ContainsKey(sKey))
                return false;
            //
            // Add it to ours with a brand new index.
            // and increment the "next index" variable.
            //
            tbfld = new TabbedField(tbfld);
            // Each new field gets the next free index, so indices follow the order of first
            // addition and a field already present keeps its old index.
            tbfld.Index = iFieldIndexNext++;
            //
            base.Add(sKey, tbfld);
            return true;
        }
        //-------------------------------------------------------------------
        public DataList ReorderFields(FieldList fldlst, DataList dl) {
            return ReorderFields(fldlst, dl as IEnumerable<string>);
        }
        //-------------------------------------------------------------------
        public DataList ReorderFields(FieldList fldlst, IEnumerable<string> enumData ) {

            DataList dlResult = new DataList(FieldCount());
            int i = 0;

            foreach (string s in enumData) {

                // Data values are paired with fldlst by position, so fldlst must have at least as
                // many entries as enumData, or the indexer throws.
                TabbedField tf = fldlst[i++];
                //
                // Map all incoming data into their new (final) positions
                // according to the global FieldInventory.
                //
                string sKey = FieldKey(tf);
                TabbedField tsave;
                // An incoming field name not in the inventory stops the whole reorder with an
                // exception instead of dropping the value.
                if (false == TryGetValue(sKey, out tsave))
                    throw new ApplicationException(string.Format("FieldInventory: unable to reorder fields; unknown field '{0}'", sKey));

                // Each value goes to the slot given by the inventory's index, e.g. an incoming
                // column 0 whose inventory index is 3 lands in dlResult[3]; slots with no incoming
                // value keep whatever DataList(FieldCount()) starts them with.
                dlResult[tsave.Index] = s;
            }

            return dlResult;
        }
        //-------------------------------------------------------------------
        protected string FieldKey(TabbedField tbfld) {

            string sKey = tbfld.Name;
            // Null or empty names are rejected, so every key in the dictionary is non-empty.
            if (string.IsNullOrEmpty(sKey))
                throw new ApplicationException("FieldInventory: empty key");

            return sKey;
        }
        //-------------------------------------------------------------------
        public FieldList GetFieldList(bool bReindex=true) {

            FieldList flist = new FieldList( Values );
            //
            // flist is currently sorted the by order of addition to the inventory,
            // not their actual "Index" value.
            //
            if (bReindex) {
                // Reindexing overwrites the stored Index values of the returned fields; pass false
                // to keep the inventory's indices and only sort by them.
                flist.ReindexFields();           // sorts on .Index property.
            }
            else {
                TabbedField.FieldComparer fc = new TabbedField.FieldComparer(TabbedField.FieldComparer.EMode.Index);
                flist.Sort(fc);
            }
            //
            return flist;
        }
        //-------------------------------------------------------------------
        protected void GetFieldIndexRanges() {
            //
            //
            iFieldIndexNext = 0;
            iFieldIndexFirst = int.MaxValue;
            //
            foreach (TabbedField f in Values) {
                //
                int i = f.Index;
                //
                if ((i + 1) > iFieldIndexNext)
                    iFieldIndexNext = i + 1;
                //
                if (i < iFieldIndexFirst)
                    iFieldIndexFirst = i;
            }
        }
        //-------------------------------------------------------------------
    }
}
