using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

using TabbedDataHandler;

namespace TabbedControls
{
    /// <summary>
    /// Derived from DataColumn, supplementation of info from TabbedField
    /// </summary>
    public class TabbedDataTableColumn : System.Data.DataColumn
    {
        /// <summary>
        /// Holds a private copy of the field made in the constructor, so later edits to the
        /// caller's TabbedField do not reach this column.
        /// </summary>
        public TabbedField FieldBase { get; private set; }
        public TabbedDataTableColumn(TabbedField tbfld) : base()
        {
            this.FieldBase = new TabbedField(tbfld);
            // The column name comes from the field name, so two fields with the same name make
            // Columns.Add throw a DuplicateNameException.
            this.ColumnName = this.FieldBase.Name;
        }
    }
    /// <summary>
    /// Derived from DataTable, conversions/supplementions 
    /// </summary>
    public class TabbedDataTable : System.Data.DataTable
    {
        public delegate void TableChanged();

        /// <summary>
        /// Track changes (adds, deletes, modifies) after load (initialize to 0)
        /// </summary>
        public int ChangeCount { get; private set; }

        /// <summary>
        /// Source Tabbed Data Handler that seeded this table (optional)
        /// </summary>
        public TabbedData Source { get; set; }

        /// <summary>
        /// Starts with an empty handler so TableChangedEvent can be raised without a null check
        /// even when no one has subscribed.
        /// </summary>
        public event TableChanged TableChangedEvent = new TableChanged(() => { });
        public TabbedDataTable(TabbedData tbdata) : base()
        {
            // ChangeCount is still 0 here, so this raises no event; it only sets the starting
            // count.
            ResetChanges();

            this.Source = tbdata;
            Load();
        }
        /// <summary>
        /// Use data from Source to fill this DataTable
        /// NOTE: intended (required?) to be invoked immediately after c'tor
        /// Acounts for changes to the table after population
        /// </summary>
        protected void Load()
        {
            // Columns are added in Source.Fields order, and each row's values are matched to them
            // by position.
            Source.Fields.ForEach(fld => { Columns.Add(new TabbedDataTableColumn(fld)); });

            foreach (DataList dl in Source.Data)
            {
                List<object> lstobj = new List<object>();
                dl.ForEach(s => { lstobj.Add(s); });
                object[] vals = lstobj.ToArray();
                // A DataList with more values than there are columns makes Rows.Add throw; with
                // fewer values, the remaining columns take their defaults.
                Rows.Add(vals);     // only way that DataTable arrives populated
            }
            // Marks the loaded rows as unchanged before the handlers are hooked, so the initial
            // population never raises ChangeCount.
            AcceptChanges();
            // Must run after the rows are added; hooking earlier would count every loaded row as a
            // change.
            HookChanges();
        }
        /// <summary>
        /// Get the TabbedField that corresponds to the given column index
        /// </summary>
        /// <param name="iCol"></param>
        /// <returns></returns>
        public TabbedField GetFieldFromColumn(int iCol)
        {
            // An out-of-range index returns null rather than throwing, and so does a column that
            // was not made from a TabbedField.
            if ((iCol < 0) || (iCol >= Columns.Count))
                return null;

            TabbedDataTableColumn tbc = Columns[iCol] as TabbedDataTableColumn;
            return tbc == null ? null : tbc.FieldBase;
        }
        public void ResetChanges() 
        { 
            if(ChangeCount != 0)
            {
                ChangeCount = 0;
                // Raised only when the count actually changes, so resetting a table that is
                // already clean stays silent.
                TableChangedEvent();
            }
        }
        /// <summary>
        /// One user edit can raise several of the hooked events (for example ColumnChanged and
        /// RowChanged), so ChangeCount counts events rather than distinct edits.
        /// </summary>
        protected void BumpChanges() 
        {
            ++ChangeCount;
            TableChangedEvent();
        }
        /// <summary>
        /// Connect handlers to track changes
        /// </summary>
        private void HookChanges()
        {
            this.RowChanged += TabbedDataTable_RowChanged;
            this.RowDeleted += TabbedDataTable_RowDeleted;
            this.TableNewRow += TabbedDataTable_TableNewRow;
            this.TableCleared += TabbedDataTable_TableCleared;
            this.ColumnChanged += TabbedDataTable_ColumnChanged;
            this.Columns.CollectionChanged += Columns_CollectionChanged;
        }

        private void Columns_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            BumpChanges();
        }

        private void TabbedDataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            BumpChanges();
        }
        private void TabbedDataTable_TableCleared(object sender, DataTableClearEventArgs e)
        {
            BumpChanges();
        }
        private void TabbedDataTable_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            BumpChanges();
        }
        private void TabbedDataTable_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            BumpChanges();
        }
        private void TabbedDataTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            BumpChanges();
        }
        public TabbedData Extract()
        {
            return ExtractFromDataTable(this);
        }
        /// <summary>
        /// Pull out data and structure the DataTable for use by the rest of the app
        /// </summary>
        /// <param name="dtbl"></param>
        /// <returns></returns>
        public static TabbedData ExtractFromDataTable(DataTable dtbl)
        {
            TabbedData tbd = new TabbedData();
            int index = 0;

            // pull out the fields
            foreach (DataColumn dtc in dtbl.Columns)
            {
                TabbedDataTableColumn tbc = dtc as TabbedDataTableColumn;
                // Columns added after loading are plain DataColumns; they get a field of type
                // String that uses the column name for both of its name arguments.
                TabbedField fld = tbc != null ? new TabbedField(tbc.FieldBase) : new TabbedField(dtc.ColumnName, 
                    dtc.ColumnName, 0, TabbedField.EDataType.String);
                // Indexes are renumbered from 0 in the table's current column order, which
                // replaces any index carried over from the source field.
                fld.Index = index++;
                tbd.Fields.Add(fld);
            }

            // then data
            foreach (DataRow dr in dtbl.Rows)
            {
                object[] rowvals = dr.ItemArray;		// convert to strings

                // ItemArray always has one value per column, so this check only guards against
                // Fields and Columns getting out of step.
                if (rowvals.Length != tbd.Fields.Count)
                    throw new ApplicationException("TabbedDataTable.Extract: invalid row");

                DataList dl = new DataList();
                foreach (object o in rowvals)
                {
                    // DBNull.ToString() gives an empty string, so null cells come out as empty
                    // values.
                    string val = o.ToString();
                    dl.Add(val);
                }
                tbd.Data.Add(dl);
            }
            tbd.Justify(true);

            return tbd;
        }
    }
}
