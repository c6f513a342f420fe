using System;
using System.Collections.Generic;
using System.Linq;
using TabbedDataHandler;
using System.Windows.Forms;

namespace TabbedControls
{
	/// <summary>
	/// Maintains the mapping between actual data values and
	/// grid columns.
	/// </summary>
	public class FieldMap : List<FieldItem>
	{
		public FieldMap(TabbedDataGridView view)
		{
			Load(view);
			return;
		}
		public FieldMap()
		{
			return;
		}

		/// <summary>
		/// Builds one item per grid column, then orders them by display position, so list order
		/// follows what the user sees, not the grid's column order.
		/// </summary>
		private void Load(TabbedDataGridView view)
		{
			// Walk our view's columns and create a FieldItem for each one
			for(int iCol = 0; iCol < view.Columns.Count; iCol++)
			{
				DataGridViewColumn col = view.Columns[iCol];
				// Create the TabbedField to be added. Either use it or generate on
				TabbedField tbfld = (col.Tag as TabbedField);
				if (tbfld == null)
				{
					// It doesn't exist, so create on from scratch
					string sName = col.Name ;
					// Columns without a TabbedField in their Tag become string fields named after
					// the column.
					tbfld = new TabbedField(sName, sName, -1, TabbedField.EDataType.String);
				}
				else
				{
					// Reset the name in case it was changed
					tbfld.Name = col.Name;
				}
				FieldItem fi = new FieldItem(tbfld, col.Index, col.DisplayIndex);
				Add(fi);
			}
			SortItems();
		}
		public FieldList ConvertToFieldList()
		{
			FieldList lst = new FieldList();
			foreach(FieldItem fld in this)
			{
				lst.Add(fld);
			}
			return lst;
		}
		/// <summary>
		/// Converts the actual grid row into a DataList, for saving
		/// </summary>
		/// <param name="view"></param>
		/// <param name="iRow"></param>
		/// <returns></returns>
		public DataList ConvertRowToDataList(TabbedDataGridView view, int iRow)
		{
			// Entry i is the grid column holding field i, or FieldItem.Ungridded for ungridded fields,
			// which are left unset in the result.
			int[] aiMap = GetFieldTransformMap(null);
			DataList dl = new DataList(Count);
			// Convert the data to a datalist
			DataGridViewRow row = view.Rows[iRow];
			for(int iField = 0; iField < aiMap.Length; iField++)
			{
				if(aiMap[iField] != FieldItem.Ungridded)
				{
					object oData = row.Cells[aiMap[iField]].Value;
					string sData = (oData == null ? string.Empty : oData.ToString());
					dl[iField] = sData;
				}
			}
			return dl;
		}
		/// <summary>
		/// aiMap is indexed by dlRow's positions, so a DataList longer than this map throws.
		/// </summary>
		public void UpdateRowFromDataList(TabbedDataGridView view, int iRow, DataList dlRow)
		{
			int[] aiMap = GetFieldTransformMap();
			DataGridViewRow row = view.Rows[iRow];
			for (int iData = 0; iData < dlRow.Count; iData++)
			{
				int iCol = aiMap[iData];
				if (iCol != FieldItem.Ungridded)
				{
					row.Cells[iCol].Value = dlRow[iData];
				}
			}
		}
		/// <summary>
		/// transforms the field map into something appropriate for the datagridview
		/// </summary>
		/// <returns></returns>
		protected int[] GetFieldTransformMap(FieldList lstfld = null)
		{
			int[] aiMap = new int[Count];
			// Convert into a list of data struct internal indexes that we can use to create our records with
			for (int i = 0; i < Count; i++)
			{
				FieldItem fld = this[i];
				// Add the field if we're creating such an object
				if (lstfld != null)
				{
					TabbedField tbfld = new TabbedField(fld) ;
					tbfld.Index = i;
					lstfld.Add(tbfld);
				}
				// Store the data
				aiMap[i] = fld.GridColumn;
			}
			return aiMap ;
		}

		/// <summary>
		/// Transforms the underlying DataGridView into something appropriate. bFieldsOnly
		/// means just return the fields and no data. bSelectedRowsOnly means return only
		/// the fields with data. if bFieldsOnly and bSelectedRowsOnly are both false, then
		/// we return all the rows.
		/// </summary>
		/// <param name="view"></param>
		/// <param name="bFieldsOnly"></param>
		/// <param name="bSelectedRowsOnly"></param>
		/// <returns></returns>
		public TabbedData Transform(TabbedDataGridView view, bool bFieldsOnly, bool bSelectedRowsOnly = false)
		{
			// Do the translation
			TabbedData tbd = new TabbedData();
			FieldList lstfld = new FieldList() ;

			int[] aiMap = GetFieldTransformMap(lstfld) ;
			tbd.Fields = lstfld;

			// With no fields, no rows are read and Data is emptied, so the result has neither
			// fields nor rows.
			if ((false == bFieldsOnly) && (aiMap.Length > 0))
			{
				if (bSelectedRowsOnly)
				{
					for (int iRow = 0; iRow < view.SelectedRows.Count; iRow++)
					{
						// Selected rows at or past ActiveRowCount are skipped.
						if (view.SelectedRows[iRow].Index < view.ActiveRowCount())
						{
							int iViewRow = view.SelectedRows[iRow].Index;
							RemapRow(view, aiMap, iViewRow, tbd);
						}
					}
				}
				else
				{
					for (int iViewRow = 0; iViewRow < view.ActiveRowCount(); iViewRow++)
					{
						RemapRow(view, aiMap, iViewRow, tbd);
					}
				}
			}

			if (aiMap.Length < 1)
			{
				tbd.Data.Clear();
			}
			return tbd;
		}
		/// <summary>
		/// Appends one row in field order; ungridded fields and null cells both become empty
		/// strings.
		/// </summary>
		private void RemapRow(TabbedDataGridView view, int[] aiMap, int iRow, TabbedData tbd)
		{
			DataList dl = new DataList();

			foreach (int iCol in aiMap)
			{
				// Get the view's value
				string sData = null;
				if (iCol == FieldItem.Ungridded)
				{
					// Our internal columns that don't have a display
					sData = string.Empty;
				}
				else
				{
					object oData = view[iCol, iRow].Value;
					sData = (oData == null ? string.Empty : oData.ToString());

				}
				// Set the value in the resultant struct
				dl.Add(sData);
			}
			// Update the data
			tbd.Data.Add(dl);

		}
		/// <summary>
		/// Renumbers Index after sorting so each field's Index equals its position in display
		/// order.
		/// </summary>
		protected void SortItems()
		{
			Sort(new ItemComparer());
			// Update the index to the new positions
			int iNewIndex = 0;
			foreach (FieldItem fld in this)
			{
				fld.Index = iNewIndex++;
			}
		}
		/// <summary>
		/// True only when display columns run 0, 1, 2, … without gaps in list order; an empty map
		/// counts as sorted.
		/// </summary>
		protected bool AreItemsSorted()
		{
			int iPrevDisplayColumn = 0;
			foreach (FieldItem fld in this)
			{
				if (fld.GridDisplayColumn != iPrevDisplayColumn)
				{
					return false;
				}
				iPrevDisplayColumn++;
			}
			return true;
		}
		protected class ItemComparer : IComparer<FieldItem>
		{
			int IComparer<FieldItem>.Compare(FieldItem x, FieldItem y)
			{
				// Subtraction is used as the comparison; Ungridded (Int32.MinValue) values can
				// overflow it.
				return (x.GridDisplayColumn - y.GridDisplayColumn ) ;
			}
		}
	}
}
