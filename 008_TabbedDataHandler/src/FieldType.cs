/*
 * Keeps a registry of field types keyed by short name, each paired with an EDataType value, plus
 * list helpers for rows of tabbed text. FieldTypeInventory fills itself with the built-in types on
 * construction and tracks the highest data type value in use. Each regex-based dynamic type added
 * later is numbered one above that value. Lookups go either by short name through the dictionary
 * or by data type through a linear scan of its values. ApplyPatternFields rebuilds the registry
 * from a pattern list, and GetPatternList returns the parameters of the dynamic types currently
 * held; DataList and DataGroup hold one row and a set of rows, with clone helpers that copy the
 * lists.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace TabbedDataHandler
{
/**************************************************************** FieldTypeInventory ***/
public class FieldTypeInventory : Dictionary<string, FieldTypePair>
{
    /// <summary>
    /// Highest data type value handed out so far; Initialize resets it and each Add raises it, and
    /// it is the base from which dynamic types are numbered.
    /// </summary>
    private TabbedField.EDataType edtHigh;
    public TabbedField.EDataType DataTypeHigh {get{return edtHigh;}}

/**************************************************** FieldTypeInventory.Constructor ***/
public FieldTypeInventory ()
{
    Initialize();
}
/******************************************************* FieldTypeInventory.Initialize ***/
private void Initialize ()
{
    // Clearing first lets ApplyPatternFields call this again without keeping old entries; the
    // dictionary key is each type's ShortName, not its data type.
    Clear();
    edtHigh = TabbedField.EDataType.String;

    Add (TabbedField.EDataType.String     , new FieldTypeString());
    Add (TabbedField.EDataType.StringNoCase, new FieldTypeStringNoCase());
    Add (TabbedField.EDataType.Number     , new FieldTypeNumber());
    Add (TabbedField.EDataType.Integer    , new FieldTypeInteger());
    Add (TabbedField.EDataType.FilePath   , new FieldTypeFilePath());
    Add (TabbedField.EDataType.TimeSpan   , new FieldTypeSpan());
    Add (TabbedField.EDataType.DateTime   , new FieldTypeDate());
    Add (TabbedField.EDataType.Boolean    , new FieldTypeBoolean());
    Add (TabbedField.EDataType.URL        , new FieldTypeURL());
    Add (TabbedField.EDataType.Guid       , new FieldTypeGuid());

    // Requires URL to be the largest of the built-in values registered above, so dynamic types are
    // numbered from URL + 1.
    if (edtHigh != TabbedField.EDataType.URL)
        throw new ApplicationException ("FieldInventory: " +
                "invalid field data type after initialization");

    // Verify the EDataType enum is fully populated
    Array aedt = Enum.GetValues (typeof(TabbedField.EDataType));
    // Collects every declared enum value, then strikes off each one that has a registered pair,
    // leaving those with no field type.
    List<TabbedField.EDataType> lst = new List<TabbedField.EDataType>();
    foreach (TabbedField.EDataType edt in aedt) lst.Add (edt);
    foreach (FieldTypePair pr in Values) lst.Remove (pr.DataType);

    if ((lst.Count != 1) && (lst[9] != TabbedField.EDataType.Max))
        throw new ApplicationException ("FieldTypeInventory: " +
               "missing or malformed field type pair");
} // Initialize

/***************************************************** FieldTypeInventory.Is(Dynamic) ***/
public bool IsDynamicDataType (int idt)
{
// The int is cast without a range check, so any value is accepted and tested only against Max.
return IsDynamicDataType ((TabbedField.EDataType) idt);
} // IsDynamicDataType int

public bool IsDynamicDataType (TabbedField.EDataType edt)
{
return (int)edt >= (int)TabbedField.EDataType.Max;
} // IsDynamicDataType EDataType
/******************************************* FieldTypeInventory indexer (by DataType) ***/
public FieldTypePair this [TabbedField.EDataType edt]
{get  {return Values.FirstOrDefault (x => x.DataType == edt);}}

/****************************************** FieldTypeInventory indexer (by int value) ***/
public FieldTypePair this [int idt]
{get{return this [(TabbedField.EDataType) idt];}}
/******************************************** FieldTypeInventory.IsNumericDataType ******/
public bool IsNumericDataType (TabbedField.EDataType edt)
{
    // The data type indexer scans Values linearly and yields null when no pair has that data type,
    // so an unknown type returns false.
    FieldTypePair pr = this [edt];
    if (pr == null) return false;

    return ((pr.DataType == TabbedField.EDataType.Integer) ||
            (pr.DataType == TabbedField.EDataType.Number));
} // IsNumericDataType
/******************************************** FieldTypeInventory.IsStringDataType *******/
public bool IsStringDataType (TabbedField.EDataType edt)
{
    FieldTypePair pr = this [edt];
    if (pr == null) return false;

    // The test is on the runtime type of the field type object, so any type deriving from
    // FieldType<string> counts, whatever its data type value.
    return (pr.FieldType is FieldType<string>);
} // IsStringDataType
/********************************************* FieldTypeInventory.GetFieldDataType ******/
public bool GetFieldDataType (string sFieldName, out TabbedField.EDataType edt)
{
    edt = TabbedField.EDataType.String;                         // Hopefully never used;

    // Guarded by ContainsKey because the inherited string indexer throws for a missing key; on
    // false the out value stays String.
    if (ContainsKey (sFieldName))
    {
        edt = this[sFieldName].DataType;
        return true;
    }

    return false;
} // GetFieldDataType
/******************************************* FieldTypeInventory.GetFieldTypeName ********/
public string GetFieldTypeName (TabbedField.EDataType edt)
{
    // Linear scan by data type; returns null when no pair matches.
    foreach (FieldTypePair fldtypepr in Values)
        if (fldtypepr.DataType == edt)
            return fldtypepr.FieldType.ShortName;

    return null;
} // GetFieldTypeName
/********************************************************** FieldTypeInventory.Add ******/
private void Add (TabbedField.EDataType edt, FieldTypeBase fldtype)
{
    // Indexer assignment, so a second type with the same ShortName replaces the first instead of
    // throwing.
    this[fldtype.ShortName] = new FieldTypePair (edt, fldtype);
    if (edt > edtHigh) edtHigh = edt;
} // Add (Private)
/*********************************************************** FieldTypeInventory.Add ******/
public void Add (RegExFieldDynamic rxfld)
{
    // Duplicate names are rejected here; unlike the private Add, this one never overwrites an
    // entry.
    if (this.ContainsKey (rxfld.ShortName))
        throw new ApplicationException ("FieldTypeInventory: " +
            "duplicate field type name");

    // Pre-increment: the new type gets one above the current highest, for example URL + 1 after a
    // fresh Initialize, and edtHigh moves to that value.
    FieldTypePair ftp = new FieldTypePair (++edtHigh, rxfld);
    base.Add (rxfld.ShortName, ftp);
} // FieldTypeInventory.Add
/**********************************************************************************/
public FieldTypeList GetTypeList ()
{
    FieldTypeList tl = new FieldTypeList();
    foreach (FieldTypePair ftp in Values) tl.Add (ftp);
    // Called with no argument, so FieldTypeList.Sort passes true to its comparer.
    tl.Sort();
    return tl;
} // GetTypeList
/********************************************* FieldTypeInventory.GetPatternList ********/
public PatternFieldsList GetPatternList ()
{
    PatternFieldsList pl = new PatternFieldsList();
    foreach (FieldTypePair fpr in Values)
    {
        // Only dynamic regex types carry parameters; built-in types are skipped.
        RegExFieldDynamic dyn = fpr.FieldType as RegExFieldDynamic;
        if (dyn != null)
            pl.Add (dyn.Parameters);
    }

    return pl;
} // GetPatternList
/********************************************* FieldTypeInventory.ApplyPatternFields ****/
public void ApplyPatternFields (PatternFieldsList pflst)
{
    // Remove dynamic fields and reinitialize
    foreach (RegExFieldParameters rxp in GetPatternList())
        Remove (rxp.ShortName);

    // Initialize clears everything and resets edtHigh, so the new dynamic types are numbered again
    // from just above the built-in types, in the order of pflst.
    Initialize();
    
    // Repopulate with new dynamic fields
    foreach (RegExFieldParameters rxp in pflst)
    {
        RegExFieldDynamic rxfld = new RegExFieldDynamic (rxp);
        Add (rxfld);
    } // foreach pattern
} // ApplyPatternFields
} // class FieldTypeInventory

/********************************************************************* FieldTypeList ***/
public class FieldTypeList : List<FieldTypePair>
{
/**************************************************************** FieldTypeList.Sort ***/
public void Sort (bool bSortByDataType = true)
{
    // The flag goes straight to the FieldTypePair.Sorter comparer, which decides the order.
    FieldTypePair.Sorter srt = new FieldTypePair.Sorter(bSortByDataType);
    Sort (srt);
} // Sort
} // FieldTypeList

/************************************************************************** DataList ***/
public class DataList : List<string>
{
/******************************************************* DataList.Clone ***************/
public static DataList Clone (DataList dlIn)
{
DataList dlOut = new DataList(); 
// Copies the string references into a new list, so later adds or removes on either list do not
// affect the other.
dlOut.AddRange (dlIn);
return dlOut;
} // DataList.Clone
/*************************************************** DataList.Constructors ************/
public DataList() : base()
{} 
public DataList (DataList dl) : base (dl)
{}
public DataList (string[] asFld) : base (asFld)
{}
/// <summary>
/// Builds a row of cEmpty empty strings; a count of zero or less gives an empty list.
/// </summary>
public DataList (int cEmpty)
{
while (cEmpty-- > 0) Add (string.Empty);
} // DataList constructor -- empty list
} // DataList

/************************************************************************ DataGroup ***/
public class DataGroup : List<DataList>
{
/******************************************************** DataGroup.Clone *************/
public static DataGroup Clone (DataGroup dgIn)
{
DataGroup dgOut = new DataGroup();
// Each row is cloned too, so the result shares no DataList with the input.
foreach (DataList dl in dgIn) dgOut.Add (DataList.Clone (dl));
return dgOut;
} // DataGroup.Clone
/**************************************************** DataGroup.Constructor ***********/
public DataGroup() : base ()
{} // DataGroup Constructor
} // Class DataGroup

/********************************************************************* FieldModifier ***/
// The following is the skeleton class definition of a field modifier class. Any field
// modifier class must be derived from this one.
public abstract class FieldModifier
{
protected FieldModifier ()
{}
/// <summary>
/// Implementations receive the column and row indexes with the current text and hand back the
/// replacement text through sTextNew.
/// </summary>
public abstract bool Modify (int iCol, int iRow, string sText, out string sTextNew);
} // class FieldModifier

/**********************************************************************************/
} // namespace TabbedDataHandler
