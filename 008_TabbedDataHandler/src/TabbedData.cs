using ZenraTra.General;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.VisualBasic.FileIO;

namespace TabbedDataHandler {
	public class TabbedData : IRowColLimiter {
		/// <summary>
		/// The supported save options for save operations.
		/// </summary>
		[Flags]
		public enum ESaveOptions {
			None = 0,                   // none of the options

			VisibleOnly = (1 << 0),     // visible fields only
			RawNames = (1 << 1),        // raw field names
			Formatted = (1 << 2),       // formatted data
			SuppressHeader = (1 << 3),  // suppress header row (saves only)
			MinimizeQuotes = (1 << 4),  // reduce number of quotes
			SuppressBOM = (1 << 5),     // affects UTF8 output only.
		}

		public static bool HasSaveOption(ESaveOptions esoBase, ESaveOptions esoTest) {
			return (esoBase & esoTest) == esoTest;
		}

		// note per-thread kludge... it works, since nobody else should be in there... but
		// see: https://devblogs.microsoft.com/pfxteam/static-vs-thread-static-vs-task-local/#comment-9894
		// can't do a simple int test... moderately subtle issues
		[System.ThreadStatic]
		protected static int cSerializationDepth;

		public static bool IsSerializationActiveOnThisThread {
			get {
				return (cSerializationDepth > 0);
			}
		}
		public static void ClearSerialization() {
			cSerializationDepth = 0;
		}
		internal static void enterSerialization() {
			++cSerializationDepth;
		}
		internal static void leaveSerialization() {
			// make sure this goes down safely, no matter what
			if (--cSerializationDepth < 0)
				cSerializationDepth = 0;
		}

		/// <summary>
		/// The character that delimits tab-delimited files.
		/// </summary>
		public static char ParseTab {
			get { return '\t'; }
		}
		/// <summary>
		/// The character that is used to enclose fields in CSV (comma-delimited) files.
		/// </summary>
		public static char ParseQuote {
			get { return '"'; }
		}

		/// <summary>
		/// The character that delimits comma-delimited (CSV) files.
		/// </summary>
		public static char ParseComma {
			get { return ','; }
		}

		/// <summary>
		/// A string consisting of a single quote, used by parsing operations.
		/// </summary>
		public static string ParseQuoteString {
			get { return "\""; }
		}

		public static string ParseQuoteStringDoubled {
			get { return "\"\""; }
		}

		/// <summary>
		/// Determine if the supplied string is a numeric value.
		/// </summary>
		/// <param name="s">The string to evaluate.</param>
		/// <param name="dValue">If return is true, the value of the string, otherwise 0.0.</param>
		/// <returns>True if the string is a numeric value, false otherwise.</returns>
		public static bool IsNumeric(string s, out double dValue) {
			return FieldTypeNumber.IsNumeric(s, out dValue);
		}

		/// <summary>
		/// The set of column fields in the data table.
		/// </summary>
		public FieldList Fields { get; set; }
		/// <summary>
		/// the tabbed data records.
		/// </summary>
		public DataGroup Data { get; set; }

		/// <summary>
		/// Revision level of data for the sake of quick-detect assessments.  Bumped upon any change.
		/// </summary>
		[XmlIgnore]
		public int Version { get; protected set; }

		/// <summary>
		/// Counter to support the creation of new field names guaranteed not to conflict with existing ones.
		/// Not really critical for correctness, this is just to support a human-friendly user interface.
		/// </summary>
		public int NewFieldCount { get; set; }

		public TabbedData() {
			Fields = new FieldList();
			Data = new DataGroup();
			Version = 0;
			NewFieldCount = 0;
		}

		public TabbedData(TabbedData tbdCopy, bool bCloneData = true) : this() {
			Fields = FieldList.Clone(tbdCopy.Fields);
			if (bCloneData)
				Data = DataGroup.Clone(tbdCopy.Data);
		}

		protected void ReindexFields() {
			Fields.ReindexFields();
		}

		public class ColSortPair : Tuple<int, bool> {
			public int Column { get { return Item1; } }
			public bool Reversed { get { return Item2; } }
			public ColSortPair(int iCol, bool bRev) : base(iCol, bRev) { }
		}

		protected class DataComparer : IComparer<DataList> {
			public TabbedData Dataset { get; set; }
			public List<ColSortPair> Columns { get; set; }
			public bool IgnoreCase { get; set; }
			public bool HonorType { get; set; }

			public DataComparer(TabbedData tbdt, List<ColSortPair> lstCols, 
				bool bCaseIns = true, bool bHonorType = false) {
				Dataset = tbdt;
				Columns = lstCols;
				IgnoreCase = bCaseIns;
				HonorType = bHonorType;
			}
			/// <summary>
			/// Columns are compared in list order, and the first difference decides; Reversed flips
			/// only that column's result.
			/// </summary>
			int IComparer<DataList>.Compare(DataList x, DataList y) {
				int iRet = 0;
				foreach (ColSortPair p in Columns) {
					iRet = CompareColumn(x, y, p.Column);
					if (iRet != 0) {
						if (p.Reversed)
							iRet *= -1;
						break;
					}
				}
				return iRet;
			}

			private int CompareColumn(DataList x, DataList y, int iCol) {
				TabbedField f = Dataset.Fields[iCol];
				// A missing cell in a short row compares as an empty string.
				string s = (x.Count > iCol) ? x[iCol] : string.Empty;
				string r = (y.Count > iCol) ? y[iCol] : string.Empty;
				if (HonorType) {
					int i = 0;
					// With HonorType, the field's typed compare is used when it succeeds;
					// otherwise, or when it fails, a string compare is used.
					if (f.CompareStrings(s, r, out i))
						return i;
				}
				// A column is case-insensitive if either the sort asks for it or the field itself
				// ignores case.
				bool b = IgnoreCase;
				if (!b)
					b = f.IgnoreCase;
				return FieldTypeString.StringCompare(s, r, b);
			}
		}

		/// <summary>
		/// Sort the rows of the data table by one or more columns.
		/// </summary>
		/// <param name="lstCols">Ordered list of col-sort pairs.</param>
		/// <param name="bCaseIns">True for case in-sensitive compares</param>
		/// <param name="bHonorType">True to base comparisons on individual field data types.</param>
		public void Sort(List<ColSortPair> lstCols, bool bCaseIns = true, bool bHonorType = true) {
			IComparer<DataList> comp = new DataComparer(this, lstCols, bCaseIns, bHonorType);
			Data.Sort(comp);
			Version++;
		}

		/// <summary>
		/// Gather up a complete list of all unique format strings in existing date, number, or integer fields.
		/// </summary>
		/// <param name="edt">The data type to collect.</param>
		/// <returns>A dictionary the unique arguments, sorted in ascending order.</returns>
		public List<string> FormatStringCollection(TabbedField.EDataType edt) {
			Dictionary<string, int> dictFmt = new Dictionary<string, int>();
			foreach (TabbedField f in Fields) {
				if (f.DataType == edt && !string.IsNullOrEmpty(f.FormatString) &&
					!dictFmt.ContainsKey(f.FormatString)) {
					dictFmt.Add(f.FormatString, 0);
				}
			}
			List<string> lstfmt = new List<string>();
			// The dictionary only removes duplicates; the result is sorted as ordinary strings.
			dictFmt.ForEachKey((string k) => lstfmt.Add(k));
			lstfmt.Sort();
			return lstfmt;
		}

		/// <summary>
		/// Test a row index for array bounds.
		/// </summary>
		/// <param name="iRow">Row index tested.</param>
		/// <returns></returns>
		public bool ValidRow(int iRow) {
			return (iRow >= 0) && (iRow < Data.Count);
		}

		/// <summary>
		/// Test a column index for array bounds.
		/// </summary>
		/// <param name="iCol">Column index tested.</param>
		public bool ValidCol(int iCol) {
			return (iCol >= 0) && (iCol < Fields.Count);
		}

		/// <summary>
		/// convenience method for both row and col in-bounds testing.
		/// </summary>
		/// <param name="rc">The (r,c) row-column tested.</param>
		/// <returns>True if r and c are both valid.</returns>
		public bool ValidRowCol(RowCol rc) {
			return ValidRow(rc.Row) && ValidCol(rc.Col);
		}

		/// <summary>
		/// Utility to test for possibly degenerate dataset.
		/// </summary>
		/// <returns>True if no rows or columns contained, false otherwise.</returns>
		public bool IsVoid() {
			return (Fields.Count == 0 || Data.Count == 0);
		}

		public IEnumerable<TDRowCol> EnumerateRow(int iRow) {
			TDRowCol rc = new TDRowCol(this, iRow, 0);
			// Stops at the first column that is out of range, so an invalid row yields nothing.
			while (rc.ValidRowCol(rc)) {
				yield return rc;
				rc.Col++;
			}
		}

		public IEnumerable<TDRowCol> EnumerateColumn(int iCol) {
			TDRowCol rc = new TDRowCol(this, 0, iCol);
			while (rc.ValidRowCol(rc)) {
				yield return rc;
				rc.Row++;
			}
		}

		/// <summary>
		/// The string-friendly indexer for accessing individual table data values by row/col.
		/// </summary>
		/// <param name="rc">Row-Col</param>
		/// <returns>Data value string at the given position.</returns>
		public string this[TDRowCol rc] {
			get {
				// IsValid is checked before the read because rows may be shorter than the field
				// list.
				if (!rc.IsValid())
					throw new ApplicationException("TabbedData indexer out of bounds (get).");
				return Data[rc.Row][rc.Col];
			}
			set {
				if (!rc.IsValid())
					throw new ApplicationException("TabbedData indexer out of bounds (set).");
				Data[rc.Row][rc.Col] = value;
			}
		}

		/// <summary>
		/// Inspect the data in the field headers and data rows and determine if any of it
		/// is unicode.
		/// </summary>
		/// <param name="bCheckFields">If true, consider field names in determination.</param>
		/// <returns>True is any unicode present, false otherwise.</returns>
		public bool UnicodePresent(bool bCheckFields = true) {
			int c = 0;
			if (bCheckFields) {
				foreach (TabbedField f in Fields) {
					if (Helpers.ScanString(f.NameRaw))
						++c;
				}
			}
			foreach (DataList lst in Data) {
				foreach (string s in lst) {
					if (Helpers.ScanString(s))
						++c;
				}
			}
			return (c > 0);
		}

		public void AddIndexColumn() {
			string sName = "Index";
			TabbedField f = new TabbedField(sName, sName, Fields.Count, TabbedField.EDataType.Integer);
			Fields.Add(f);
			int i = 0;
			foreach (DataList lst in Data) {
				// Every row must already match the old field count; a mismatch throws only after
				// the new field has been added.
				if (lst.Count != (Fields.Count - 1))
					throw new ApplicationException("TabbedData: integrity problem during column add");
				++i;
				// Index values start at 1 in the current row order.
				lst.Add(i.ToString());
			}
			++Version;
		}

		/// <summary>
		/// Remove a set of rows from the dataset.
		/// </summary>
		/// <param name="lstRows">A list of rows to remove.</param>
		public void ExciseRows(List<int> lstRows) {
			DataGroup dg = new DataGroup();
			for(int i = 0; i < Data.Count; ++i) {
				// Indices not found in the table are ignored; List.Contains makes this quadratic
				// in the row count.
				if (!lstRows.Contains(i))
					dg.Add(Data[i]);
			}
			Data = dg;
			++Version;
		}

		/// <summary>
		/// Move a set of rows to the top of the dataset.
		/// </summary>
		/// <param name="lstRows">Rows to be moved.</param>
		public void MoveRowsToTop(List<int> lstRows) {
			DataGroup dg = new DataGroup();
			// Rows are moved in the order given; a repeated or out-of-range index duplicates a row
			// or throws.
			foreach (int i in lstRows)
				dg.Add(Data[i]);
			// then everyone else
			for (int i = 0; i < Data.Count; ++i) {
				if (!lstRows.Contains(i))
					dg.Add(Data[i]);
			}
			Data = dg;
			++Version;
		}

		/// <summary>
		/// Move a set of rows to the end of the dataset.
		/// </summary>
		/// <param name="lstRows">Rows to be moved.</param>
		public void MoveRowsToBottom(List<int> lstRows) {
			DataGroup dg = new DataGroup();
			for (int i = 0; i < Data.Count; ++i) {
				if (!lstRows.Contains(i))
					dg.Add(Data[i]);
			}
			// rows at the bottom
			foreach (int i in lstRows)
				dg.Add(Data[i]);

			Data = dg;
			++Version;
		}

		public void MoveRowUp(int iRow) {
			// Row 0 and invalid indices are ignored quietly.
			if (!ValidRow(iRow) || !ValidRow(iRow - 1))
				return;
			DataList dl = Data[iRow];
			Data.RemoveAt(iRow);
			Data.Insert(iRow - 1, dl);
			++Version;
		}
		public void MoveRowDown(int iRow) {
			// Only the row below is checked, so a negative index passes here and throws at the
			// read.
			if (!ValidRow(iRow + 1))
				return;
			DataList dl = Data[iRow];
			Data.RemoveAt(iRow);
			Data.Insert(iRow + 1, dl);
			++Version;
		}

		public void MoveFields(int iColFrom, int iColTo) {
			if (!ValidCol(iColFrom) || !ValidCol(iColTo))
				throw new ApplicationException("TabbedData: invalid column move");
			if (iColFrom != iColTo) {
				FieldList flTmp = new FieldList();
				for (int i = 0; i < Fields.Count; ++i) {
					if (i != iColFrom)
						flTmp.Add(Fields[i]);
				}
				// The insert happens after removal, so iColTo is a position in the reduced list;
				// moving 0 to 2 in A,B,C gives B,C,A.
				flTmp.Insert(iColTo, Fields[iColFrom]);
				flTmp.ReindexFields();
				for (int iRow = 0; iRow < Data.Count; ++iRow) {
					DataList dlOrg = Data[iRow], dlTmp = new DataList();
					// This loop runs over the new list, whose count equals the old one, so every
					// original column except the moved one is copied in order before it is
					// reinserted at the target.
					for (int iCol = 0; iCol < flTmp.Count; ++iCol) {
						if (iCol != iColFrom)
							dlTmp.Add(dlOrg[iCol]);
					}
					dlTmp.Insert(iColTo, dlOrg[iColFrom]);
					Data[iRow] = dlTmp;
				}
				Fields = flTmp;
				++Version;
			}
		}

		public void DeleteField(int iCol) {
			if (!ValidCol(iCol))
				throw new ApplicationException("TabbedData: invalid column delete");
			Fields.RemoveAt(iCol);
			ReindexFields();
			for (int i = 0; i < Data.Count; ++i)
				Data[i].RemoveAt(iCol);
			++Version;
		}

		public bool IsUniqueFieldName(string sName) {
			foreach(TabbedField f in Fields) {
				// A name clashes if it equals either the display or the raw name of any field.
				if (f.Name == sName || f.NameRaw == sName)
					return false;
			}
			return true;
		}
		public string GetUniqueFieldName() {
			string sName;
			do {
				// make it stick
				if (NewFieldCount > (int.MaxValue - 2))
					throw new ApplicationException("TabbedData: can't create unique field name");

				sName = string.Format("New Field {0}", NewFieldCount++);
			} while (!IsUniqueFieldName(sName));
			return sName;
		}

		public void AddField(int iCol, TabbedField.EDataType edt = TabbedField.EDataType.String) {
			bool bAppend = false;
			if (!ValidCol(iCol)) {
				// special hack: iCol at end is allowed to append.
				if (iCol > Fields.Count)
					throw new ApplicationException("TabbedData: invalid column addition");
				else
					bAppend = true;
			}
			string sName = GetUniqueFieldName();
			TabbedField f = new TabbedField(sName, sName, iCol, edt);
			if (bAppend)
				Fields.Add(f);
			else
				Fields.Insert(iCol, f);
			ReindexFields();
			string sBlank = string.Empty;
			for (int i = 0; i < Data.Count; ++i) {
				DataList lst = Data[i];
				if (bAppend)
					lst.Add(sBlank);
				else
					lst.Insert(iCol, sBlank);
			}
			++Version;
		}

		public void FillField(int iCol, string sText) {
			if (!ValidCol(iCol))
				throw new ApplicationException("TabbedData: invalid column fill");
			// FillField and ModifyField leave Version unchanged.
			for (int i = 0; i < Data.Count; ++i)
				Data[i][iCol] = sText;
		}

		public void ModifyField(int iCol, FieldModifier fldmod) {
			if (!ValidCol(iCol))
				throw new ApplicationException("TabbedData: invalid column modify");
			for (int iRow = 0; iRow < Data.Count; ++iRow) {
				DataList lst = Data[iRow];
				string sExt;
				// The modifier decides per cell; a cell is written only when it returns true.
				if (fldmod.Modify(iCol, iRow, lst[iCol], out sExt))
					lst[iCol] = sExt;
			}
		}

		/// <summary>
		/// Get the encoding for output text files.
		/// </summary>
		/// <param name="bUnicode">If true, the output is Unicode (UTF-16), else UTF8 with/without BOM.</param>
		/// <param name="bSuppressBOM">If true and not Unicode, do not include BOM.</param>
		/// <returns></returns>
		protected static System.Text.Encoding GetOutputEncoding(bool bUnicode, bool bSuppressBOM) {
			if (!bUnicode)
				return new System.Text.UTF8Encoding(!bSuppressBOM, true);
			else
				return System.Text.Encoding.Unicode;
		}

		/// <summary>
		/// Given a file name, return a stream writer object that outputs in the specifies encoding.
		/// </summary>
		/// <param name="sfn">The file name to open for writing.</param>
		/// <param name="eso">Options for Ascii/Unicode and BOM on all save operations.</param>
		/// <returns>A formed</returns>
		protected StreamWriter GetOutputStream(string sfn, ESaveOptions eso) {
			// UTF-16 is chosen whenever any field name or cell holds a character that ScanString
			// flags; otherwise UTF-8, with a BOM unless SuppressBOM is set.
			Encoding enc = GetOutputEncoding(UnicodePresent(), HasSaveOption(eso, ESaveOptions.SuppressBOM));
			return new StreamWriter(sfn, false, enc);
		}

		/// <summary>
		/// Given a FileStream, return a StreamWriter that outputs in the specified encoding.
		/// </summary>
		/// <param name="fsCsv">The FileStream of the previously established file to be written.</param>
		/// <param name="eso">Options for Ascii/Unicode and BOM on all save operations.</param>
		/// <returns>A complete output stream.</returns>
		protected StreamWriter GetOutputStream(FileStream fsCsv, ESaveOptions eso) {
			Encoding enc = GetOutputEncoding(UnicodePresent(), HasSaveOption(eso, ESaveOptions.SuppressBOM));
			return new StreamWriter(fsCsv, enc);
		}

		/// <summary>
		/// Utility method to return a zero tabbed data set with cCol columns and cRow rows.
		/// Minimum for cCol and cRow is 1.
		/// </summary>
		/// <param name="cCol">Columns defaulted to be strings (may be subsequently changed).</param>
		/// <param name="cRow">Number of rows to be allocated.</param>
		/// <returns>A void tabular data structure with cCol X cRow cells.</returns>
		public static TabbedData CreateVoidData(int cCol = 1, int cRow = 1) {
			// Counts below 1 are raised to 1; each cell holds its column and row, e.g. "2, 0".
			TabbedData tbd = new TabbedData();
			if (cCol < 1)
				cCol = 1;
			if (cRow < 1)
				cRow = 1;
			for(int i = 0; i < cCol; ++i) {
				string sName = string.Format("Field {0}", i);
				// Every field is given index 0 here and is not reindexed.
				TabbedField fld = new TabbedField(sName, sName, 0, TabbedField.EDataType.String);
				tbd.Fields.Add(fld);
			}
			for (int iRow = 0; iRow < cRow; ++iRow) {
				DataList lst = new DataList();
				for (int iCol = 0; iCol < cCol; ++iCol) {
					lst.Add(string.Format("{0}, {1}", iCol, iRow));
				}
				tbd.Data.Add(lst);
			}
			return tbd;
		}

		/// <summary>
		/// Load the data set from an XML document.
		/// </summary>
		/// <param name="sfn">Name of source file.</param>
		/// <param name="lstFieldDefunct">If null, no parameter, else source field IDs not connected to valid data.</param>
		/// <returns></returns>
		public static TabbedData LoadXML(string sfn, out List<string> lstFieldDefunct) {
			TabbedData t = null;
			// The per-thread depth must be raised before deserializing so code running during
			// deserialization can see IsSerializationActiveOnThisThread. If an exception is
			// thrown, finally lowers the depth again.
			enterSerialization();
			try {
				using (TextReader sr = new StreamReader(sfn))
				using (XmlReader xr = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })) {
					XmlSerializer s = new XmlSerializer(typeof(TabbedData));
					t = (TabbedData)s.Deserialize(xr);
					// Rows are padded or trimmed to the field count before the fields are repaired;
					// types are not rediscovered, so the stored types are kept.
					t.Justify(false);
				}
				t.Fields.RepairAfterLoad(out lstFieldDefunct);
			} finally {
				leaveSerialization();
			}
			return t;
		}
		/// <summary>
		/// Append an XML dataset onto the existing dataset.
		/// </summary>
		/// <param name="sfn">source data file name in XML format.</param>
		public void AppendXML(string sfn, out List<string> lstFieldDefunct) {
			TabbedData tbdIn = LoadXML(sfn, out lstFieldDefunct);
			// Appending matches columns only by count, not by name or type, and rows are added in
			// file order.
			if (tbdIn.Fields.Count != Fields.Count)
				throw new ApplicationException("Appended XML file incompatible with current dataset");
			tbdIn.Data.ForEach((DataList dl) => { Data.Add(dl); });
			++Version;
		}
		/// <summary>
		/// Save this dataset as an XML file.
		/// </summary>
		/// <param name="sfn">destination XML file name.</param>
		/// <param name="eso">Options for Ascii/Unicode and BOM on all save operations.</param>
		public void SaveXML(string sfn, ESaveOptions eso) {
			enterSerialization();
			try {
				// Field type names are refreshed before serializing so the XML carries the current
				// types.
				Fields.RepairFieldTypeNames();
				using (TextWriter sw = GetOutputStream(sfn, eso)) {
					XmlSerializer s = new XmlSerializer(this.GetType());
					s.Serialize(sw, this);
					sw.Flush();
				}
			} finally {
				leaveSerialization();
			}
		}
		public void SaveDelimited(string sfn, char chDelim, ESaveOptions eso) {
			StringBuilder sb = new StringBuilder();
			bool bVizOnly = HasSaveOption(eso, ESaveOptions.VisibleOnly);
			bool bRawNames = HasSaveOption(eso, ESaveOptions.RawNames);
			using (TextWriter sw = GetOutputStream(sfn, eso)) {
				sb.Length = 0;
				if (!HasSaveOption(eso, ESaveOptions.SuppressHeader)) {
					foreach (TabbedField f in Fields) {
						if (bVizOnly && !f.Visible)
							continue;
						if (sb.Length > 0)
							sb.Append(chDelim);
						sb.Append(bRawNames ? f.NameRaw : f.Name);
					}
					sw.WriteLine(sb.ToString());
				}
				foreach (DataList lst in Data) {
					string sOut = FormatRow(lst, chDelim, eso);
					sw.WriteLine(sOut);
				}
				sw.Flush();
			}
		}

		public void SaveCSVFile(string sfn, ESaveOptions eso) {

			using (FileStream fs = new FileStream(sfn, FileMode.Create)) {
				using (StreamWriter sw = GetOutputStream(fs, eso)) {
					foreach (string s in ExportToCSV(eso))
						sw.WriteLine(s);
					sw.Flush();
					sw.Close();
				}
			}
		}

		protected IEnumerable<string> ExportToCSV(ESaveOptions eso) {
			bool bVizOnly = HasSaveOption(eso, ESaveOptions.VisibleOnly);
			bool bRawNames = HasSaveOption(eso, ESaveOptions.RawNames);
			StringBuilder sb = new StringBuilder();
			if (!HasSaveOption(eso, ESaveOptions.SuppressHeader)) {
				foreach (TabbedField f in Fields) {
					if (bVizOnly && !f.Visible)
						continue;
					if (sb.Length > 0)
						sb.Append(ParseComma);
					sb.Append(bRawNames ? f.NameRaw : f.Name);
				}
				yield return sb.ToString();
			}
			foreach (DataList lst in Data) {
				string sOut = FormatRow(lst, ParseComma, eso);
				yield return sOut;
			}
		}

		/// <summary>
		/// Parse out fields from a sLine using a single character as delimiter.
		/// Return a string array containing the fields, including empty ("") fields if appropriate.
		/// Handle fields that are themselves quoted and contain the delimiter in the quoted string.
		/// </summary>
		/// <param name="sLine"></param>
		/// <param name="chDelim"></param>
		/// <returns></returns>
		public static string[] ParseDelimitedLine(string sLine, char chDelim) {
			List<string> stok = new List<string>();
			bool bInQuote = false;
			StringBuilder sb = new StringBuilder();
			// The loop runs one step past the end and treats that position as a delimiter, so the
			// last field is flushed without a separate tail step; an empty line yields one empty
			// field.
			for (int i = 0; i <= sLine.Length; ++i) {
				char c = (i >= sLine.Length) ? chDelim : sLine[i];
				char p = (i >= (sLine.Length - 1)) ? '\0' : sLine[i + 1];
				if (c == ParseQuote) {
					// Inside quotes, a doubled quote is a literal quote character; the extra
					// increment skips its second half.
					if (bInQuote && p == ParseQuote) {
						sb.Append(ParseQuote);
						++i;
					} else {
						bInQuote = !bInQuote;
					}
				} else if (!bInQuote && c == chDelim) {
					// Fields are trimmed only when flushed, so spaces inside quotes are removed
					// too if they sit at the ends of the field.
					stok.Add(sb.ToString().Trim());
					sb.Length = 0;
				} else {
					sb.Append(c);
				}
			}
			return stok.ToArray();
		}

		// VB FileIO
		public static TabbedData OpenDelimited(string sfn, bool bIsFileName, char chDelim, bool bHasHeaderRow = true) {
			return OpenDelimitedVB(sfn, bIsFileName, chDelim, bHasHeaderRow);
		}

		public void AppendDelimited(string sfn, bool bIsFileName, char chDelim, bool bHasHeaderRow = true) {
			AppendDelimitedVB(sfn, bIsFileName, chDelim, bHasHeaderRow);
		}
		protected static TextFieldParser GetTextParser(string sfnOrData, bool bIsFileName = true) {
			TextFieldParser tfp = null;
			if (bIsFileName) {
				tfp = new TextFieldParser(sfnOrData);
			} else {
				tfp = new TextFieldParser(new StringReader(sfnOrData));
			}
			return tfp;
		}
		/// <summary>
		/// Produce a table by parsing a CSV (Excel) file.
		/// </summary>
		/// <param name="sfn"></param>
		/// <param name="bIsFileName"></param>
		/// <param name="chDelim"></param>
		/// <param name="bHasHeaderRow"></param>
		/// <returns></returns>
		protected static TabbedData OpenDelimitedVB(string sfn, bool bIsFileName, char chDelim, bool bHasHeaderRow = true) {
			TabbedData tbd = new TabbedData();
            using (TextFieldParser cf = GetTextParser(sfn, bIsFileName)) {
				string sd = string.Format("{0}", chDelim);
				cf.SetDelimiters(sd);
				cf.HasFieldsEnclosedInQuotes = true;
				int i = 0;
				while (!cf.EndOfData) {
					string[] stok = cf.ReadFields();
					// The first record becomes field names, all typed String until Justify runs
					// discovery.
					if (bHasHeaderRow && i == 0) {
						int j = 0;
						foreach(string s in stok) {
							TabbedField f = new TabbedField(s, s, j++, TabbedField.EDataType.String);
							tbd.Fields.Add(f);
						}
					} else {
						DataList lst = new DataList();
						stok.ForEach((string s) => { lst.Add(s); });
						tbd.Data.Add(lst);
						// With no header row, the first data row's width sets the default field
						// count; later rows are then padded or trimmed by Justify.
						if (i == 0)
							tbd.Fields = FieldList.DefaultFields(lst.Count);
					}
					++i;
				}
			}
			tbd.Justify(true);
			return tbd;
		}

		/// <summary>
		/// Append data to an existing dataset by parsing a CSV (Excel) file.
		/// If field types don't match, debate how to merge.
		/// Addtionally, fields in the source that are not in the destination, and vice versa.
		/// </summary>
		/// <param name="sfn"></param>
		/// <param name="bIsFileName"></param>
		/// <param name="chDelim"></param>
		/// <param name="bHasHeaderRow"></param>
		protected void AppendDelimitedVB(string sfn, bool bIsFileName, char chDelim, bool bHasHeaderRow = true) {
			FieldList fldAppend = null;
			FieldInventory fldinv = new FieldInventory(Fields, false);
			DataGroup dgAppend = new DataGroup();
			using (TextFieldParser cf = GetTextParser(sfn, bIsFileName)) {
				string sd = string.Format("{0}", chDelim);
				cf.SetDelimiters(sd);
				cf.HasFieldsEnclosedInQuotes = true;
				int i = 0;
				while (!cf.EndOfData) {
					string[] stok = cf.ReadFields();
					DataList dl = null;
					// The header row builds a field list for the incoming file and adds any new
					// names to the inventory.
					if (bHasHeaderRow && i == 0) {
						// set up virtual destination
						fldAppend = FieldInventory.ConvertToFieldList(stok);
						fldinv.Append(fldAppend);   // add new fields to this inventory
					} else if (fldAppend != null) {
						// use column name matching
						dl = fldinv.ReorderFields(fldAppend, stok);
					} else {
						dl = new DataList();
						stok.ForEach((string s) => { dl.Add(s); });
					}
					if (dl != null)
						dgAppend.Add(dl);
					++i;
				}
			}
			// apply any changes
			if (fldAppend != null)
				ApplyUpdatedFieldInventory(fldinv);
			Data.AddRange(dgAppend);        // add appended datagroup all at once
			Justify(true);                  // adjust for added fields and types
		}

		/// <summary>
		/// Given a newly configured field inventory (that allows for repeated 
		/// column labels), restructure the data so that it conforms to
		/// the new expectation.  Fields are matched by name, not ordinal
		/// position.
		/// </summary>
		/// <param name="fldinv">The field column label manager.</param>
		protected void ApplyUpdatedFieldInventory(FieldInventory fldinv) {
			// Each old row is mapped from the current Fields to the merged list before Fields is
			// replaced; swapping these steps would map rows against the wrong layout.
			FieldList fldOut = fldinv.GetFieldList(true);
			DataGroup dgOut = new DataGroup();
			foreach(DataList dl in Data) {
				DataList dlOut = fldinv.ReorderFields(Fields, dl);
				dgOut.Add(dlOut);
			}
			Fields = fldOut;
			Data = dgOut;
		}

		/// <summary>
		/// DEPRECATED
		/// Produce a table by parsing a CSV (Excel) file.
		/// </summary>
		/// <param name="sfn"></param>
		/// <param name="bIsFileName"></param>
		/// <param name="chDelim"></param>
		/// <param name="bHasHeaderRow"></param>
		protected void AppendDelimitedVB_OLD(string sfn, bool bIsFileName, char chDelim, bool bHasHeaderRow = true) {
			using (TextFieldParser cf = GetTextParser(sfn, bIsFileName)) {
				string sd = string.Format("{0}", chDelim);
				cf.SetDelimiters(sd);
				cf.HasFieldsEnclosedInQuotes = true;
				int i = 0;
				while (!cf.EndOfData) {
					string[] stok = cf.ReadFields();
					if (!bHasHeaderRow || i > 0) {
						DataList lst = new DataList();
						stok.ForEach((string s) => { lst.Add(s); });
						Data.Add(lst);
					}
					++i;
				}
			}
			Justify(false);
		}

		public string FormatRow(DataList dlst, char chDelim, ESaveOptions eso) {
			bool bVizOnly = HasSaveOption(eso, ESaveOptions.VisibleOnly);
			bool bFormatted = HasSaveOption(eso, ESaveOptions.Formatted);
			bool bMinQuotes = HasSaveOption(eso, ESaveOptions.MinimizeQuotes);
			StringBuilder sb = new StringBuilder();
			int j = 0;
			for (int i = 0; i < Fields.Count; ++i) {
				TabbedField f = Fields[i];
				// The visible-only test must come before the delimiter count so hidden columns
				// leave no empty slots.
				if (!f.Visible && bVizOnly)
					continue;
				if (j++ > 0)
					sb.Append(chDelim);
				// Rows shorter than the field list are written with empty cells rather than
				// failing.
				string s = (dlst.Count > i) ? dlst[i] : string.Empty;
				if (bFormatted)
					s = f.Format(s);

				// Without MinimizeQuotes every field is quoted; with it, only fields holding the
				// delimiter or a quote are quoted.
				bool bQuote = !bMinQuotes;
				bool bQuoteInside = s.Contains(ParseQuote);
				if (!bQuote) {
					bQuote = s.Contains(chDelim) | bQuoteInside;
				}
				// Embedded quotes are always doubled, whether or not the field ends up enclosed,
				// e.g. a"b becomes "a""b".
				if (bQuoteInside) {
					s = s.Replace(ParseQuoteString, ParseQuoteStringDoubled);
				}
				if (bQuote) {
					sb.AppendFormat("{0}{1}{0}", ParseQuote, s);
				} else {
					sb.Append(s);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Utility method to determine pass/fail of datalist compatibility with
		/// this dataset.  Used to pre-check data prior to merges.
		/// </summary>
		/// <param name="dlst">List of values to compare with current data fields.</param>
		/// <returns>True if column types are the same, false if count mismatch or not the same type.</returns>
		public bool VerifyDataList(DataList dlst) {
			if (dlst.Count != Fields.Count)
				return false;
			for (int i = 0; i < Fields.Count; ++i) {
				if (!Fields[i].VerifyFieldData(dlst[i]))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Scan columns and make them invisible if there are no entries for any row.
		/// </summary>
		public void SetVoidFieldsInvisible() {
			for (int i = 0; i < Fields.Count; ++i) {
				if (!IsFieldNonVoid(i))
					Fields[i].Visible = false;
			}
		}

		/// <summary>
		/// Query a given column to determine of data fields are present in any row.
		/// Efficient approach: bail as soon as a non-empty entry is found.
		/// </summary>
		/// <param name="ifld">Column index to test.</param>
		/// <returns>True column has at least one non-blank entry.</returns>
		public bool IsFieldNonVoid(int ifld) {
			if (!ValidCol(ifld))
				throw new ApplicationException("TabbedData: invalid column in IsFieldNonVoid");
			foreach(DataList lst in Data) {
				if (!string.IsNullOrEmpty(lst[ifld]))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Find void fields at the terminal end of the table and delete them
		/// outright.
		/// </summary>
		/// <returns>Returns number of columns kept, or 0 if every column is void (nothing is pruned then).</returns>
		public int PruneVoidFields() {
			// Walks back from the last column to the last one holding any data; i ends at -1 if
			// every column is empty.
			int i = Fields.Count;
			while (i-- > 0) {
				if (IsFieldNonVoid(i))
					break;
			}
			int cPruned = i + 1;
			// When every column is empty nothing is deleted and 0 is returned.
			if (cPruned <= 0)
				return 0;
			int j = Fields.Count;
			// Deletes from the end down to index i+1, so column i, the last with data, survives.
			while (--j > i) {
				DeleteField(j);
			}
			return cPruned;
		}

		/// <summary>
		/// Perform heuristic analysis to try to identify the field data type.
		/// Start with the widest type and work back down only when backfill falls short.
		/// All data in the column must qualify as a given type, and have at least one non-void entry.
		/// </summary>
		/// <param name="ifld">The column index of the field to process.</param>
		/// <returns>The discovered data type.</returns>
		public TabbedField.EDataType DiscoverFieldType(int ifld) {
			if (!ValidCol(ifld))
				throw new ApplicationException("TabbedData: invalid column in DiscoverFieldType");
			// One counter per data type, indexed by the enum's integer value up to DataTypeHigh.
			int cTypes = (int)TabbedField.Inventory.DataTypeHigh + 1;
			TabbedField.EDataType edt = Fields[ifld].DataType;
			int[] cType = new int[cTypes];
			int cVoid = 0;
			foreach(DataList lst in Data) {
				string s = lst[ifld];
				// assess whether the string qualifies as various data types
				if (string.IsNullOrEmpty(s))
					++cVoid;
				// Every type is tried on every cell, empty ones included; StringNoCase is never
				// counted, so it can never be chosen.
				for (int k = 0; k < cTypes; ++k) {
					TabbedField.EDataType edt2 = (TabbedField.EDataType)k;
					if (edt2 != TabbedField.EDataType.StringNoCase && TabbedField.GetFieldType(edt2).IsValid(s)) {
						++cType[k];
					}
				}
			}
			// if everything is void, only keep this field if it is explicitly a string.
			if (cVoid == Data.Count) {
				edt = TabbedField.EDataType.String;
			} else {
				int cNonVoid = Data.Count - cVoid;
				// Types are tried from the highest enum value down, and the first whose count
				// covers all non-empty cells wins. For example, with 10 rows and 2 empty, a type
				// needs at least 8 valid cells.
				int k = cTypes;
				while (k-- > 0) {
					TabbedField.EDataType edt2 = (TabbedField.EDataType)k;
					if (edt2 != TabbedField.EDataType.StringNoCase && cType[k] >= cNonVoid) {
						edt = edt2;
						break;
					}
				}
			}
			return edt;
		}

		/// <summary>
		/// Scan fields and update types based on discovery analysis.
		/// </summary>
		public void DiscoverFieldTypes() {
			for (int i = 0; i < Fields.Count; ++i) {
				Fields[i].ChangeType(DiscoverFieldType(i));
			}
		}

		/// <summary>
		/// Correct any irregularities in the data structure that can result from asynchronous column changes.
		/// </summary>
		/// <param name="bDiscoverFieldTypes">If true, perform expensive discovery of field type assignments.</param>
		public void Justify(bool bDiscoverFieldTypes) {
			// The version is bumped even if nothing changes, so any cached view is treated as
			// stale.
			++Version;
			ReindexFields();
			int ci = Fields.Count;
			// Each row is padded with empty strings or cut from the end to exactly the field
			// count.
			foreach(DataList dl in Data) {
				while(dl.Count < ci)
					dl.Add(string.Empty);
				while (dl.Count > ci)
					dl.RemoveAt(dl.Count - 1);
			}
			if (bDiscoverFieldTypes)
				DiscoverFieldTypes();
		}

		#region IRowColLimiter
		void IRowColLimiter.ColumnLimits(out int iLow, out int iHigh) {
			iLow = 0;
			iHigh = Fields.Count;
		}
		void IRowColLimiter.RowLimits(out int iLow, out int iHigh) {
			iLow = 0;
			iHigh = Data.Count;
		}
		int IRowColLimiter.Version {
			get {
				return this.Version;
			}
		}
		#endregion

		/// <summary>
		/// A special error value indicating that last row comparison had too many issues to deal with
		/// at once.
		/// </summary>
		private const float SimiliarityFailure = float.MinValue;

		/// <summary>
		/// Determine how similar two rows are to each other (scale 0 to 1).
		/// </summary>
		/// <param name="iRowLeft">First row.</param>
		/// <param name="iRowRight">Second row.</param>
		/// <returns>fraction of similarity between the rows</returns>
		public float RowSimilarity(int iRowLeft, int iRowRight) {
			float fRet = SimiliarityFailure;
			if (!ValidRow(iRowLeft) || !ValidRow(iRowRight))
				return fRet;
			int cflds = Fields.Count;

			TDRowCol rcLeft = new TDRowCol(this, iRowLeft, 0);
			TDRowCol rcRight = new TDRowCol(this, iRowRight, 0);

			int i = 0, cMatch = 0;
			for (; i < cflds; ++i) {
				TabbedField f = Fields[i];
				string sLeft = this[rcLeft];
				string sRight = this[rcRight];
				int n;
				// A failed typed compare in any column makes the whole result SimiliarityFailure.
				if (!f.CompareStrings(sLeft, sRight, out n))
					break;
				if (n == 0)
					++cMatch;
				rcLeft.Bump(true);
				rcRight.Bump(true);
			}
			if (i < cflds)
				return SimiliarityFailure;
			// Fraction of columns that compare equal, e.g. 3 of 4 gives 0.75; with no fields this
			// divides by zero and returns NaN.
			fRet = ((float)cMatch) / cflds;

			return fRet;
		}

		public class RowSimilarityComparer {
			/// <summary>
			/// Primary fields used to convert a list of rows into segments of similarity
			/// for the sake of assessing nice-to-group by options.
			/// </summary>
			/// <param name="tbdt"></param>
			/// <param name="iColPrimary"></param>
			public RowSimilarityComparer(TabbedData tbdt, int iColPrimary) {
				Dataset = tbdt;
				PrimaryColumn = iColPrimary;
				if (!Dataset.ValidCol(iColPrimary))
					throw new ApplicationException("RowSimilarityComparer: invalid column");
				// run a sort that mirrors the desired similarity
				ColSortPair pair = new ColSortPair(iColPrimary, false);
				List<ColSortPair> lstCols = new List<ColSortPair>();
				lstCols.Add(pair);
				// The constructor sorts the shared table in place, case-sensitive and by field
				// type, which reorders every row for other users.
				Dataset.Sort(lstCols, false);
			}

			public TabbedData Dataset { get; private set; }
			public int PrimaryColumn { get; private set; }
		}
	}
}
