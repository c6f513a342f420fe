using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

using ZenraTra.General;

namespace TabbedDataHandler
{
    /// <summary>
    /// A TabbedField object describes an output column, displayed for the user and represented to the program.
    /// </summary>
    [Serializable()]
    public class TabbedField 
    {
        /// <summary>
        /// Shared by every TabbedField; replacing the dynamic pattern fields changes how every
        /// existing field resolves its type.
        /// </summary>
        public static FieldTypeInventory Inventory { get;private set;} = new FieldTypeInventory(); // all defined types

        // we identify the field type by subclassing from generic FieldTypeBase.
        // All info we need, other than argument to format, flows through the subclasses.
        // The data type test: _edt == Type.Value or GetFieldType(_edt).FieldType == type... however you want to handle it.

        protected static FieldTypeList OrderedFieldTypes = Inventory.GetTypeList(); // order exactly consistently with enum EDataType

        /// <summary>
        /// list of field types. Most are static overrides of common values, but some take parameters, so have to be dynamic
        /// </summary>
        public static PatternFieldsList CurrentDynamicFields
        {
            get => Inventory.GetPatternList(); 
            // The ordered list is rebuilt after new pattern fields are applied, otherwise lookups
            // by EDataType would keep using the old list.
            set { Inventory.ApplyPatternFields(value); OrderedFieldTypes = Inventory.GetTypeList(); }
        }

        /// <summary>
        /// direct way to get the associated data type class given the DataType property of this TabbedField
        /// </summary>
        /// <param name="edt"></param>
        /// <returns></returns>
        public static FieldTypeBase GetFieldType(EDataType edt) => OrderedFieldTypes[(int)edt].FieldType;

        /// <summary>
        /// Linear search by short name; returns null when no type matches, so callers must check
        /// the result.
        /// </summary>
        public static FieldTypeBase GetFieldType(string sFieldName)
        {
            foreach( FieldTypePair ftp in OrderedFieldTypes)
            {
                if (ftp.Item2.ShortName == sFieldName)
                    return ftp.Item2;
            }
            return null;
        }

        /// <summary>
        /// enumerate names, which are assigned as numbers in the same order defined by the enum.
        /// </summary>
        public enum EDataType { String = 0, StringNoCase, Number, Integer,  FilePath, TimeSpan, DateTime, Boolean, Guid, URL, Max};

        public static IEnumerable< EDataType > EnumDataTypes() 
        { 
            // The bound is inclusive and comes from the inventory, not from EDataType.Max, so
            // dynamic types past the named values are also yielded.
            for( int idt = 0; idt <= (int)Inventory.DataTypeHigh; idt++ )
                yield return (EDataType)idt;
        }

        /// <summary>
        /// determines how the columns may be ordered... this is saved in the file that loads.
        /// </summary>
        /// 
        public class FieldComparer : IComparer<TabbedField>
        {
            public enum EMode { NameRaw = 0, NamePretty = 1, Index = 2 };
            public EMode SortMode { get; private set; }

            public FieldComparer(EMode emd)
            {
                SortMode = emd;
            }

            /// <summary>
            /// NameRaw and NamePretty compare names with the culture-sensitive string.Compare;
            /// Index mode leaves sx null and falls through to an index difference.
            /// </summary>
            int IComparer<TabbedField>.Compare(TabbedField x, TabbedField y)
            {
                int iResult = int.MaxValue;

                string sx = null, sy = null;
                switch (SortMode)
                {
                    case EMode.NameRaw:
                        sx = x.NameRaw; sy = y.NameRaw;
                        break;
                    case EMode.NamePretty:
                        sx = x.Name; sy = y.Name;
                        break;
                }

                // A field with a null name in a name mode also falls back to comparing Index, so a
                // list can mix both orders.
                if (null != sx)
                    iResult = string.Compare(sx, sy);
                else
                {
                    // Subtraction is safe for ordinary column indexes; Index defaults to -1 for
                    // fields that were never placed.
                    iResult = x.Index - y.Index;
                }
                return iResult;
            }
        }

        // data representing a tabbed TabbedField: - formerly ColHeader
        public string NameRaw { get; set; }
        public string Name { get; set; }
        public int Index { get; set; }
        public bool Visible { get; set; }
        public int FieldWidth { get; set; }

        public string FormatString { get; set; }

        /// <summary>
        /// active instance of the type definition that this field holds
        /// </summary>
        public FieldTypeBase Base { get => GetFieldType(DataType); }

        /// <summary>
        /// The following 3 data members and functions must always agree with TabbedData. When the column is added:
        ///     Fields.AppendNamedTypedField();
        /// </summary>
        ///
        private const int iFieldWidthDefault = 80;

        private EDataType _edt;
        /// <summary>
        /// Function which assigns the data type of the column.
        /// It is "poorly designed" so will work the same in serialze / deserialize; never assign directly.
        /// </summary>
        [XmlIgnore]
        public EDataType DataType // edt type of this field
        {
            get => _edt;
            set
            {
                if (_edt == value) return;
                // Setting the same value is always allowed, so the default constructor can assign
                // String without serialization running.
                if (!TabbedData.IsSerializationActiveOnThisThread )
                {
                    throw new ApplicationException("TabbedField: attempt to change data type outside of serialization");
                }
                _edt = value;
            }
        }

        /// <summary>
        /// Data type as an integer.
        /// Required to use both static / dynamic type definitions, which are handled differently yet
        /// may have the same ordinal.
        /// </summary>
        public int BaseDataType { get => (int)_edt; set => _edt = (EDataType)value; }


        string sLoadSaveFieldTypeName;
        /// <summary>
        /// XmlSerializable uses this field to identify the field type during load/save. Only handled during serialization.
        /// </summary>
        public string FieldTypeName { get => sLoadSaveFieldTypeName; set => sLoadSaveFieldTypeName = value; }

        /// <summary>
        /// This is a legacy idea... the only field that ever could be an index column was the first field anyway.
        /// Using it is probably a sign that we are doing something wrong.
        /// The index column is always written to the first column in the data file. This is required for the data to remain
        /// compatible with 3rd party applications that require it - other loaders ignore what they are given.
        /// These apps all want a number, whose value is the unique row index.
        /// </summary>
        public bool IsIndexColumn { get; set; }

        // constructors

        // use serialization constructor to create default with column type = string
        public TabbedField()
        {
            // Starts every field as a visible String column, width 80, no format and index -1,
            // until a caller or the serializer fills it in.
            Name = NameRaw = null;
            Index = -1;
            Visible = true;
            FieldWidth = iFieldWidthDefault;
            IsIndexColumn = false;
            DataType = EDataType.String;
            FormatString = null;
        }

        public TabbedField(string sRaw, string sName, int idx, EDataType edt = EDataType.String) : this()
        {
            Name = sName;
            NameRaw = sRaw;
            // Sets _edt directly because the DataType setter would throw outside serialization.
            _edt = edt;

            // When only one name is given it fills the other; if both are empty, both stay null or
            // empty.
            if (string.IsNullOrEmpty(Name))
                Name = NameRaw;
            else if (string.IsNullOrEmpty(NameRaw))
                NameRaw = Name;
            Index = idx;
        }

        public TabbedField(TabbedField tbfld) : this()
        {
            NameRaw = tbfld.NameRaw;
            Name = tbfld.Name;
            // Copies the type through _edt for the same reason.
            _edt = tbfld.DataType;
            Visible = tbfld.Visible;
            FieldWidth = tbfld.FieldWidth;
            FormatString = tbfld.FormatString;
            IsIndexColumn = tbfld.IsIndexColumn;
            Index = tbfld.Index;
        }

        /// <summary>
        /// change the indicated type. This method takes case to handle the important formatting bits
        /// </summary>
        /// <param name="edt"></param>
        public void ChangeType( EDataType edt )
        {
            if( edt != _edt )
            {
                _edt = edt;
                // Clears the format because a format written for the old type may not apply to the
                // new one.
                FormatString = null;
            }
        }

        public bool IsSummable
        {
            get => Base.IsSummable;
        }

        public bool IsFormattable
        {
            get => Base.IsFormattable;
        }

        public string DefaultString { get => Base.DefaultString; }

        public bool VerifyFieldData( string sData ) => Base.IsValid(sData);

        public string Format(string sData)
        {
            // With no format the data is returned unchanged; a failed format also returns the
            // original text.
            if (string.IsNullOrEmpty(FormatString)) return sData;
            string sOut;

            if (!TryFormat(sData, FormatString, out sOut)) sOut = sData;
            return sOut;
        }

        public bool TryFormat( string sData, string sFormat, out string sOut )
        {
            if (string.IsNullOrEmpty(sFormat))
            {
                sOut = sData;
                return false;
            }
            // Formattable types use their own formatting; others go through string.Format with the
            // data as argument {0}, e.g. "[{0}]" on "7" gives "[7]".
            if (IsFormattable) 
                return Base.TryFormat(sData, sFormat, out sOut);

            bool bResult = false;
            try
            {
                sOut = string.Format(sFormat, sData);
                bResult = true;
            }
            catch
            {
                bResult = false;
                sOut = sData;
            }
            return bResult;
        }
        
        public bool TryFormatDefault( string sFormat ) => Base.TryFormatDefault(sFormat);
        
        public bool IgnoreCase { get => Base.IgnoreCase; } 
        
        public bool CompareStrings( string sx, string sy, out int iResult ) 
        { 
            return Base.CompareStrings(sx, sy, out iResult);
        }

        public override string ToString()
        {
            // The type name comes from the inventory, so a dynamic type shows its registered name,
            // not an enum name.
            string s = Inventory.GetFieldTypeName(DataType);
            return string.Format("{0}: '{1}', {2} ({3})", Index, NameRaw, Name, s);
        }
    }
}
