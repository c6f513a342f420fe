using System;
using TabbedDataHandler;

namespace TabbedControls
{
	/// <summary>
	/// Class that augments the TabbedField class to allow it to translate
	/// between actual data values and grid column indexes (which might be
	/// hidden).
	/// </summary>
	public class FieldItem : TabbedField
	{
		/// <summary>
		/// If this field doesn't have a class, set the GridColumnValue to this value
		/// </summary>
		public const int Ungridded = Int32.MinValue;

		public int GridColumn { get; private set;}
		public int GridDisplayColumn { get; private set; }

		/// <summary>
		/// The base is built from a new TabbedField copied from tbfldBase rather than from
		/// tbfldBase itself.
		/// </summary>
		public FieldItem(
				TabbedField tbfldBase,
				int iCol,
				int iDisplayCol) : base(new TabbedField(tbfldBase))
		{
			GridColumn = iCol ;
			GridDisplayColumn = iDisplayCol ;
			return ;
		}
		public FieldItem(FieldItem fld) : base(new TabbedField(fld))
		{
			GridDisplayColumn = fld.GridDisplayColumn;
			GridColumn        = fld.GridColumn;
		}

		/// <summary>
		/// Both grid columns default to Ungridded, giving a field that lives only in the data.
		/// </summary>
		public static FieldItem Create(string sName, EDataType edt, int iCol = Ungridded, int iDisplayCol = Ungridded)
		{
			return new FieldItem(new TabbedField(sName, sName, -1, edt), iCol, iDisplayCol);
		}
}
}
