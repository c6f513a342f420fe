using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel; // ListSortDirection
using TabbedDataHandler;

namespace TabbedControls
	{
	/*
	 * Custom DataGridView
	 * 
	 * This is meant to be a non-visible grid control that manipulates and allows editing of
	 *	the custom tabbed data format.  TabbedData can only load files, here the data becomes
	 *	editable using a DataGridView control.  However, it is not DataBound.  It's just a
	 *	regular DataGridView control that utilizes the features to translate tabbed data
	 *	into DataGridView items.
	 *	
	 *	As TabbedData is a loaded format, columns and rows are appended in time.  This is a
	 *	more efficient approach than having to overhaul the content as a whole.  TabbedData
	 *	also allows the user to exclude entire fields from TabbedData, yet leave it around as
	 *	a display field, allowing the user to pick what is important to them.  As this is
	 *	simply a non-visible control to provide the viewport, it doesn't need to be the
	 *	master host of calling operations.  In fact, an application can call multiple instances
	 *	of this view, all bound to the same TabbedData either caused by default DataBinding to
	 *	the DataGridView products, or by TabbedExplorer controls.
	 *	
	 *	Many types of operations outside of TabbedData manipulation can take place in the
	 *	DataGridView grid, however these specific operations focus on the columns and rows,
	 *	not the contents of the cells themselves.  Some operations might be to hilight a cell
	 *	or maybe replace cell contents to the contents of another cell.  Maybe this grid is not
	 *	bound and simply copies TabbedData for this purpose.  Maybe this grid is bound, and
	 *	supports both behaviors, such that a copy of TabbedData is provided in one TabControl
	 *	page, and a way to change the contents of that TabbedData (switching back to another
	 *	TabControl page associated with the TabbedData file).  It's up to the application to
	 *	decide.
	 *	
	 *	The NUMBER one piece of wisdom about this class is this:
	 *	
	 *		Manipulating the grid controls, is NOT meant to change TabbedData
	 *	
	 *	A trigger of an event might change the grid, the grid code might handle the event, and
	 *	it might even change TabbedData as an indirect result of the GUI change (such as a cell
	 *	content change, but TabbedData doesn't handle the "event directly".  Positive operations
	 *	in this code directly involve handling contents of Cell values.  Negative operations are
	 *	things like hilighting or selecting the cell, copying/pasting values directly between
	 *	cells, cells obtaining contents from the cell "behind" it, data grid verification, and
	 *	maybe some contents verification.
	 *	
	 *	Hilighting vs. bumping changes.  Many operations that alter the grid cause the grid
	 *	to be in an invalid state.  However, as cell contents which might alter the grid caused
	 *	by a global problem might have caused one-time changes.  Let's say two cells become
	 *	invalid.  Clicking the cell, editing the contents, edits first cell, edits second cell,
	 *	the NEXT click or cell edit must consider the grid state.  But, the operation doesn't
	 *	alter the grid state, it simply hilights (by setting the c2[i].Style = Style1 where 
	 *	this operation must restore the contents).
	 *	
	 *	If the hilighting caused the change (say) because the hilighting operation was preformed
	 *	on the row and the row automatic sorting re-ordered the rows, then this might constitute
	 *	a change and should BumpChanges() in order to keep the change sequence activity intuitive.
	 *	
	 *	In code that actually changes cell data, BumpChanges() should be called.  This
	 *	operation should be an exception to this policy, but maybe it isn't.
	 *	
	 *	After the NotStarted, Flowing, Completed state changes, it should be assumed the column
	 *	headers are reset.  This really should be the host class, but who knows if the host class
	 *	is using TabbedExplorer, TabControl, or something else.
	 *	
	 *	Many methods here are public for use, but the boolean logic should be considered so that
	 *	if these operations are not allowed (such as the actual source of TabbedData is protected),
	 *	then an appearant noop, or exception be thrown.  A good example is changing the sequence
	 *	of the columns makes no sense in a protected are, but since some functions might
	 *	inadvertently trigger and event handler that notifies this change, well shouldn't this
	 *	TabControl be the one to validate the action and register the change?
	 *	
	 *	Copy and Paste operations to and from this control.  Here we must alleviate some
	 *	dependency with the underlying TabbedData to properly handle operations internally vs.
	 *	operations arising outside this control or other controls.  Internally, from this control,
	 *	the control can use either protection levels.  When outside controls interact -- either
	 *	with selected cells, rows, or columns -- they can be used as source as well as targets.
	 *	This control isn't the host that consumes TabbedData for itself to function -- the host
	 *	is.  Hence, this control is not responsible for validating the sanity of its external
	 *	interface.  That host is.
	 *	
	 *	It's a clean line, and a clear policy, but requires lots of methods to support the
	 *	effort in a clean and managable way.
	 */
	public class TabbedDataGridView : DataGridView
		{
		// Delegates and events.

		public delegate void DataChanged();
		public event DataChanged DataChangedEvent = delegate { };

		public delegate void StructureChanged();
		public event StructureChanged StructureChangedEvent = delegate { };

		// Fields.

		protected int ChangeCount = 0;
		protected bool bEventsAreHooked = false;
		protected string sCellEditOriginal;
		protected bool bSyncingReadOnly = false;

		// Color ranges and styles -- user configurable.

		public static bool SortByFieldType { get; set; } = true;
		public static Color VerificationWarningColor { get; set; } = Color.Yellow;
		public static Color VerificationErrorColor { get; set; } = Color.LightPink;
		public static Color UserBackgroundColor { get; set; } = Color.AliceBlue;
		public static Color UserForegroundColor { get; set; } = Color.Black;
		public static Color UserHeaderForeColor { get; set; } = Color.Black;
		public static Color UserHeaderBackColor { get; set; } = Color.AliceBlue;
		public static Color UserSelectionForeColor { get; set; } = Color.White;
		public static Color UserSelectionBackColor { get; set; } = Color.Blue;
		protected DataGridViewCellStyle StyleNormal { get; set; }
		protected DataGridViewCellStyle StyleWarning { get; set; }
		protected DataGridViewCellStyle StyleError { get; set; }

		// Save grid font when editing, to restore when not editing.

		protected Font SavedGridFont { get; set; }

		// Copy & Paste DataGridView definitions.

		public enum ERangeCopyPaste
			{
			Cell,
			Row,
			Column,

			};

		// User selectable colors.

		public enum EUserColor
			{
			Foreground,
			Background,
			HeaderForeColor,
			HeaderBackColor,
			Warning,
			Error,
			SelectionForeground,
			SelectionBackground,
			};

		// Copy & Paste DataGridView capabilities.

		static private bool AllowCopyPasteLastRow
			{
			get { return false; } // Default value in DataGridOptions is 'false'.
			}

		// Report if this grid has ever changed.

		public bool HasChanged
			{
			get { return ChangeCount > 0; }
			}

		// Report on the current value of the GridChangeCount.  Should be unused.

		public int CurrentChangeCount
			{
			get { return ChangeCount; }
			}

		// Visual flag that grid changes and verify operations are to be suspended, if
		//	the grid is in the process of automatically sorting as the result of a user
		//	click on a column to change the sequence.  Bumping changes causes a recursive
		//	call into the sort, such that the resort is in process and fields are
		//	verified and colored, before the sort completes.  Maybe a QC for columns or
		//	grids that are not gigantic.

		public bool SortingActive { get; set; } = false;

		protected List<int> SortColumnHistory = new List<int>();

		// Constructor.

		public TabbedDataGridView()
			{
			Clear();
			}

		// I have found DataGridView to be a very hungrey resource.  The default is
		//	AutoSort = true, and as the contents might update often, it can be handy
		//	to keep this on as-is.  But, operations on the grid an slow down VERY
		//	noticably.  Sometimes, the service is often temporary, and as such,
		//	these allowances can be shut down for the time.  Once the grid is read-only
		//	to the point that new rows or deleted rows can no longer be created,
		//	the AutoSizeColumnsMode takes priority.

		public void SyncReadOnlyAllowances()
			{
			// Raised while the allowances change, so the row add and remove handlers skip the
			// placeholder row that AllowUserToAddRows adds or drops.
			bSyncingReadOnly = true;

			AllowUserToAddRows = !ReadOnly;
			AllowUserToDeleteRows = !ReadOnly;
			AllowUserToOrderColumns = !ReadOnly;

			bSyncingReadOnly = false;
			}

		// Change ReadOnly status.  This might affect AutoSort operations and more.

		public new bool ReadOnly
			{
			get { return base.ReadOnly; }
			set
				{
				// Setting the same value does nothing, so the allowances are resynced only when
				// ReadOnly really changes.
				if (value == base.ReadOnly)
					return;

				// Assign and adjust.

				base.ReadOnly = value;
				SyncReadOnlyAllowances();
				}
			}

		/******
		******/

		#region Change Control and Events

		// Raise event if event hosting is active.

		protected void RaiseDataChangedEvent()
			{
			// Both events are gated by HookEvents. A grid that was never hooked still counts
			// changes but raises nothing.
			if (!bEventsAreHooked)
				return;

			DataChangedEvent();
			}

		// Raise structure change event, if event hosting is active.

		protected void RaiseStructureChangedEvent()
			{
			if (!bEventsAreHooked)
				return;

			StructureChangedEvent();
			}

		// Reset change manager after a save or reset.

		public void ResetChanges()
			{
			// DataChangedEvent is raised only when there was something to reset, so listeners see
			// the clean state once.
			if (ChangeCount != 0)
				{
				ChangeCount = 0;
				RaiseDataChangedEvent();
				}

			sCellEditOriginal = null;
			}

		// A notation that the grid has changed, after a save, the changes are reset,
		//	cancelling out the dirty state.  There are no un-do operations here either.

		public void BumpChanges(bool bStructureChanged)
			{
			// The count only rises until ResetChanges, so HasChanged stays true after any change
			// until then.
			ChangeCount++;

			RaiseDataChangedEvent();

			if (bStructureChanged)
				RaiseStructureChangedEvent();
			}
		#endregion

		/******
		******/

		/******
		******/

		#region DataGridView Load and Clear

		// Clear the data grid and other tie-ins.

		public void Clear()
			{
			this.Rows.Clear();
			this.Columns.Clear();

			// PERMIT setting a cell in read-write to generate rows or columns
			//	until the user explicitely sets ReadOnly (to protect TabbedData
			//	from inadvertent changes).

			ReadOnly = false;

			// Reset
			
			DataError -= GridDataError;
			SortingActive = false;

			// Reset styles.

			RefreshStyles();

			// Runs after the rows and columns are cleared, so the bumps those clears raise are
			// discarded.
			ResetChanges();
			}
		#endregion

		#region DataGridView Operations
		/******
		******/

		// Get total cell count for the grid.

		public int CellCount()
			{
			return ActiveRowCount() * this.ColumnCount;
			}	

		// Decode cell contents as a string, suppressing the possibility of
		//	a 'null' or missing data item (which returns '' - an empty string).

		public string GetSafeStringValue(int iCol, int iRow)
			{
			return GetSafeStringValue(this[iCol, iRow]);
			}

		// Decode the cell structure as a safe string, meaning we don't want
		//	to allow the cell to return a null -- although mathematically
		//	we might as well.

		public string GetSafeStringValue(DataGridViewCell cell)
			{
			return GetSafeStringValue(cell.Value);
			}

		// Decode object stats, except we don't know what the object is, nor
		//	do we want to rely on it being a string.  This might be numbers, money,
		//	dates, or string.

		public string GetSafeStringValue(object oValue)
			{
			return oValue != null ? oValue.ToString() : string.Empty;
			}
		
		// Put a string value into a location.  The location is a cell.

		public void SetStringValue(int iCol, int iRow, string s)
			{
			SetStringValue(this[iCol, iRow], s);
			}

		// Put a string expression into an object, specifically a cell.  At
		//	present, all incoming values are treated as string expressions,
		//	and we'll learn how to convert these strings (such as 'numeric') into
		//	native objects, at later time.

		public void SetStringValue(DataGridViewCell cell, string s)
			{
			cell.Value = s;
			}

		// Indexing.  Add an indexing column and hide it from reachability.
		//	Return true if a new column is added.

		static string IndexColumnName
			{
			get { return "Index"; }
			}

		public bool AddIndexColumn(int iCol = 0)
			{
			if (this.ReadOnly)
				return false;

			if (HasIndexColumn())
				return false;

			// Confirm range.

			if (iCol < 0 || iCol >= ColumnCount)
				throw new ApplicationException("TabbedDataGridView: AddIndexColumn: invalid column");

			// Create index field.

			TabbedField tfx = new TabbedField(IndexColumnName, IndexColumnName, iCol,
				TabbedField.EDataType.Integer);
			tfx.IsIndexColumn = true;

			// Configure column.

			DataGridViewTextBoxColumn tbc = new DataGridViewTextBoxColumn();
			tbc.Name = tfx.Name;
			tbc.Tag = tfx;

			// Add column, set data.

			AddColumnsUnsized(() => this.Columns.Insert(iCol, tbc));

			performReindex(iCol);

			// Done.

			return true;
			}

		// Perform reindex operation, setting indexes to column=1..n.  Adjust actual columns
		//	from the last row upward, setting them incrementally higher (to 1).

		private void performReindex(int iCol)
			{
			int iRows = ActiveRowCount();

			// Rows are numbered from 1, so row 0 holds "1" and row n-1 holds n. The placeholder
			// row is not numbered.
			for (int ir = iRows - 1; ir >= 0; ir--)
				{
				this[iCol, ir].Value = (ir + 1).ToString();
				}

			this.Refresh();
			// Renumbering counts as structural, so the host hears about it even when only the
			// values moved.
			BumpChanges(true);
			}

		// Reindex the Index column, if it exists.  If there is no such animal,
		//	please do not add one or return false.

		public bool ReindexIndexColumn()
			{
			DataGridViewColumn dgc = IndexColumn();

			if (dgc == null)
				return false;

			// The column is found by its tag, so the right one is renumbered after the user drags
			// it to a new place.
			performReindex(dgc.Index);

			return true;
			}

		// The indexing column might be moved around, this gives us a reference.

		public DataGridViewColumn IndexColumn()
			{
			foreach (DataGridViewColumn dgc in Columns)
				{
				TabbedField tfx = dgc.Tag as TabbedField;

				if (tfx != null)
					{
					if (tfx.IsIndexColumn)
						return dgc;
					}
				}

			return null;
			}

		// THE APPLICATION will want to have an Index column in a DataGridView, that
		//	is hidden from TabbedData.  No reachability is given for that column, so
		//	we give a way to STATE this position here.

		public bool HasIndexColumn()
			{
			return IndexColumn() != null;
			}
		#endregion

		#region DataGridView Column Fill
		/******
		******/

		// Duplicate the contents of one cell in a column (at a certain row), to
		//	all cells of that column.

		public void FillColumn(int iCol, int iRow)
			{
			if (this.ReadOnly)
				return;

			if (iRow < 0 || iRow >= ActiveRowCount())
				throw new ApplicationException("TabbedDataGridView: FillColumn: invalid row");

			if (iCol < 0 || iCol >= ColumnCount)
				throw new ApplicationException("TabbedDataGridView: FillColumn: invalid column");

			// Get cell data.

			string s = GetSafeStringValue(iCol, iRow);

			// Vector call.

			FillColumn(iCol, s);
			}

		// Duplicate a string in a cell of a column to all cells of that column.

		public void FillColumn(int iCol, string sText)
			{
			if (this.ReadOnly)
				return;

			if (iCol < 0 || iCol >= ColumnCount)
				throw new ApplicationException("TabbedDataGridView: FillColumn: invalid column");

			// Null becomes empty so every cell gets a real value.
			if (String.IsNullOrEmpty(sText))
				sText = string.Empty;

			int iRows = ActiveRowCount();

			for (int ir = 0; ir < iRows; ir++)
				{
				this[iCol, ir].Value = sText;
				}

			this.Refresh();
			BumpChanges(false);
			}
		#endregion

		#region Column Widths
		// get the widths of columns currently in the grid.  The widths are indexed by the
		//	column position.  When adding new columns, we will use widths of columns by the
		//	same column name in the main TabbedData class.  Login, PID, PicNumber, or whater.
		//	Only columns in the current grid are returned.

		public List<int> GetColumnWidths()
			{
			List<int> lstWidth = new List<int>();

			for (int ic = 0; ic < this.ColumnCount; ic++)
				{
				int iWidth = Columns[ic].Width;
				lstWidth.Add(iWidth);
				}

			return lstWidth;
			}

		// Set the current column widths.

		public void SetColumnWidths(List<int> lstWidths)
			{
			// Widths are applied only when the list length matches the column count exactly;
			// otherwise nothing changes.
			if (lstWidths.Count != this.Columns.Count)
				return;

			// Auto-size is switched off first, or AllCells mode would override the widths set
			// below.
			ToggleDisableAutoSize(true);

			int ic1 = lstWidths.Count;

			while (--ic1 >= 0)
				{
				Columns[ic1].Width = lstWidths[ic1];
				}
			}
		#endregion

		#region DataGridView Style Management
		/******
		******/

		// Refresh styles.

		public void RefreshStyles()
			{
			// Prepare member variables for save/restore; the font made by the last refresh is
			//	released first.

			SavedGridFont?.Dispose();
			SavedGridFont = new Font(Font, FontStyle.Regular);

			// Wire selected colors.

			DefaultCellStyle.BackColor = UserBackgroundColor;
			DefaultCellStyle.ForeColor = UserForegroundColor;
			DefaultCellStyle.SelectionBackColor = UserSelectionBackColor;
			DefaultCellStyle.SelectionForeColor = UserSelectionForeColor;

			// Craft styles for background coloring of cells that require special attention, but
			//	Don't Change the user selected 'NORMAL' value.

			DataGridViewCellStyle style0 = DefaultCellStyle;

			// Wire header styles.

			this.EnableHeadersVisualStyles = false;
			this.ColumnHeadersDefaultCellStyle.BackColor = UserHeaderBackColor;
			this.ColumnHeadersDefaultCellStyle.ForeColor = UserHeaderForeColor;

			// Refresh local normal value.

			StyleNormal = style0;

			// Craft customizable new cell styles (clones).

			StyleWarning = style0.Clone();
			StyleWarning.BackColor = VerificationWarningColor;

			StyleError = style0.Clone();
			StyleError.BackColor = VerificationErrorColor;
			}

		// The user should only select the KnownColor (like 'white') or whatever -- and these
		//	operations does the actual change for the style controls.

		public static void SetUserKnownColor(EUserColor euclr, KnownColor kclr)
			{
			Color clr = Color.FromKnownColor(kclr);

			switch (euclr)
				{
				default:
					break;

				case EUserColor.Foreground:
					UserForegroundColor = clr;
					break;

				case EUserColor.Background:
					UserBackgroundColor = clr;
					break;

				case EUserColor.HeaderBackColor:
					UserHeaderBackColor = clr;
					break;

				case EUserColor.HeaderForeColor:
					UserHeaderForeColor = clr;
					break;

				case EUserColor.Error:
					VerificationErrorColor = clr;
					break;

				case EUserColor.Warning:
					VerificationWarningColor = clr;
					break;

				case EUserColor.SelectionForeground:
					UserSelectionForeColor = clr;
					break;

				case EUserColor.SelectionBackground:
					UserSelectionBackColor = clr;
					break;
				}
			}

		public void SetUserColor(EUserColor euclr, KnownColor kclr)
			{
			SetUserKnownColor(euclr, kclr);
			// The colour setters are static and shared by every grid, but only this grid restyles
			// and redraws. Other grids pick up the change on their next RefreshStyles.
			RefreshStyles();

			// Redraw.

			this.Invalidate();
			}
		#endregion

		#region DataGridView Load, Compatible, and Append
		/******
		******/

		// Load a typed TabbedData object.  This form preserves the column data type
		//	handling to be inherited into the DataGridView column.  This also is required
		//	on DataGridViews where specific types are intended to be placed into the cells
		//	and gain functionality decoding the DateTime, currency, or other item.

		public void LoadTyped(TabbedData tbd)
			{
			Clear();

			foreach (TabbedField tf in tbd.Fields)
				{
				DataGridViewTextBoxColumn dgc = new DataGridViewTextBoxColumn();

				// The column's value type comes from the field, so cells hold typed values and get
				// typed editing.
				dgc.ValueType = tf.Base.SystemType;

				// Name the column, tag it as such.

				dgc.Name = tf.Name;
				dgc.HeaderText = tf.Name;
				dgc.Tag = tf;

				// Add column.

				AddColumnsUnsized(() => Columns.Add(dgc));
				}

			// Hook into DataErrorValueType.ArgumentException -- suddenly taking place in AppendData
			//	although previously working perfectly.  We need to prevent hard exceptions from
			//	occurring during loading data into the DataGridView object as formatted text.

			DataError += GridDataError;

			// Add data and finish.

			AppendData(tbd);
			// Loading is not a user change. The bumps raised by column and row adds during the
			// load are wiped out here.
			ResetChanges();
			}

		// Error in attempting to store data into a DataGridView cell, specifically as a typed value.

		private void GridDataError(object sender, DataGridViewDataErrorEventArgs e)
			{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("Data entry error, row {0}, column {1}", e.RowIndex, e.ColumnIndex);

			MessageBox.Show(this, sb.ToString(), "Cell Data Error");

			CancelEdit();

			e.Cancel = true;
			}

		// Load a loose tabbed data class.  Once loaded this class can append additional
		//	matching tabbed data objects.

		public void Load(TabbedData tbd)
			{
			Clear();

			foreach (TabbedField tf in tbd.Fields)
				{
				int iIndex = 0;
				AddColumnsUnsized(() => iIndex = this.Columns.Add(tf.Name, tf.Name));
				Columns[iIndex].Tag = tf;
				}

			AppendData(tbd);
			ResetChanges();
			}

		// Compatibility TabbedData and TabbedDataGridView objects have columns that match.

		public bool IsCompatible(TabbedData tbd)
			{
			// Only the field count is compared, not names or types. Two tables with the same
			// number of differing columns count as compatible.
			return tbd.Fields.Count == Columns.Count;
			}

		// Compatibiilty between tabbed data objects.

		public bool IsCompatible(TabbedDataGridView view)
			{
			// Only the column counts are compared.
			return ColumnCount == view.ColumnCount;
			}

		// Append data to a current tabbed data grid.

		public void AppendData(TabbedData tbd)
			{
			if (!IsCompatible(tbd))
				throw new ApplicationException("TabbedDataGridView: attempt to append incompatible fields");

			bool bFirst = false;

			foreach (DataList dl in tbd.Data)
				{
				if (!bFirst)
					{
					bFirst = true;

					// Validate that the column count and all items in the DataList are identical.

					if (dl.Count != tbd.Fields.Count || dl.Count != this.ColumnCount
						|| this.ColumnCount < 1)
						{
						throw new ApplicationException("TabbedDataGridView: attempt to append incompatible rows");
						}
					}

				// Transform DataList into row and add it.
				// Remember that Cells[] maps to Column[] attached to the DataGridView.
				//	We cannot guarantee the order of the .Server versus the Database,
				//	so we want this to be tracked correctly, built on an index.

				Rows.Add(dl.ToArray());
				}

			// Rows added as plain values need the current colours reapplied before validation
			// colours the bad cells.
			RefreshStyles();
			BumpChanges(true);

			// Validation runs after the bump, so any colouring stays outside the change count.
			ValidateGrid();
			}

		// Append a grid whose columns match (column count and headings... content
		//	type might differ).

		public void AppendView(TabbedDataGridView view)
			{
			if (!IsCompatible(view))
				throw new ApplicationException("TabbedDataGridView: attempt to append incompatible view grid");

			// ActiveRowCount is read on the source view, so its placeholder row is never copied.
			for (int ir = 0; ir < view.ActiveRowCount(); ir++)
				{
				// Values are copied as text. A typed target column converts them through the grid,
				// and failures go to DataError.
				Rows.Add(view.ExtractRow(ir).ToArray());
				}

			BumpChanges(true);

			ValidateGrid();
			}
		#endregion

		#region Copy & Paste, and Move
		/******
		******/

		/***
		Copy & Paste, Move Cells, Rows and Columns
		***/

		private void TabbedDataGridView_KeyDown(object sender, KeyEventArgs e)
			{
			// Correct sanity.

			if (CurrentCell == null)
				return;

			// Get current cell coordinates.

			int iRow = CurrentCell.RowIndex;
			int iCol = CurrentCell.ColumnIndex;

			// Keys are handled only when the current cell is inside the committed rows, never on
			// the placeholder row.
			if (!ValidCopyPasteTarget(ERangeCopyPaste.Cell, iCol, iRow))
				return;

			// Kill out operation; V and X paste and cut only with the Control key, so typed
			//	letters reach the cell.

			if (this.ReadOnly || !e.Control)
				return;

			DataList dlx = null;

			// Simulate editing.

			switch (e.KeyCode)
				{
				case Keys.V:
					dlx = GetClipboardDataList();
					break;

				case Keys.X:
					{
					// Copy cell contents...

					List<string> lst = CopyCellData(ERangeCopyPaste.Cell, iCol, iRow);

					if (lst != null)
						{
						// Cell range always yields exactly one item, so this is the single-cell
						// case.
						if (lst.Count == 1)
							{
							// Send data list to clipboard; an empty cell clears it, as SetText
							//	takes no empty text.

							if (String.IsNullOrEmpty(lst[0]))
								Clipboard.Clear();
							else
								Clipboard.SetText(lst[0]);

							// And clear the cell contents that we just copied, by pasting a zero-length
							//	string to the cell, indicating to delete the content.

							dlx = new DataList(1);
							}
						}
					}
					break;
				}

			// A single-item paste is needed. A multi-item clipboard is split into several items
			// and is not pasted by key.
			if (dlx != null && dlx.Count == 1)
				{
				// Proxy paste...

				PasteCellData(ERangeCopyPaste.Cell, iCol, iRow, dlx);

				// Handled!

				e.Handled = true;

				// Simulate cell edit...

				InitiateCellEdit(iCol, iRow);
				}
			}

		private void InitiateCellEdit(int iCol, int iRow)
			{
			this.Focus();

			DataGridViewCell cell;
			CurrentCell = cell = this[iCol, iRow];

			cell.Selected = true;

			// On the placeholder row the cell is marked dirty first, so the grid creates a real
			// row for the edit.
			if (iRow == EditingRow())
				NotifyCurrentCellDirty(true);

			BeginEdit(true);
			}

		// Copy & Paste.
		//	Remember that multi-line columns of data is mandatory for Windows, such as data
		//	that has returns between rows.  DataList consists of strings, one per line.

		public static DataList GetClipboardDataList()
			{
			if (!Clipboard.ContainsText())
				return null;

			// Convert clipboard contents to a DataList class.

			string s = Clipboard.GetText().Replace("\r\n", "\n");
			// A line end closing the text (as other programs copy a value) adds no item.
			if (s.EndsWith("\n"))
				s = s.Substring(0, s.Length - 1);
			// The text is split both ways and the split with more pieces wins. A multi-line column
			// paste becomes one item per line and a single tab-separated row becomes one item per
			// field.
			string[] das = s.Split('\n');
			string[] tas = s.Split('\t');

			// The Cell paste path uses only the first item, so extra items are ignored there.
			return new DataList(das.Length > tas.Length ? das : tas);
			}

		// If this true for a specific operation class:
		//	- to & from is within existing rows & columns, BUT
		//		- if Row, must be < ActiveRowCount
		//	- if Cell, to & from is within edit disabled area, TO CHANGE likewise
		// Here, is the "GET" cell, a disabled API?  GetDisabledCellValues() and SetDisabledCellValues()
		//	Would encompass CopyCell, much like they are today.

		private bool ValidCopyPasteTarget(ERangeCopyPaste ecr, int iCol, int iRow)
			{
			// Rows are checked against LastValidCopyPasteRow, so with the placeholder present it
			// is excluded. Columns are checked against the full column count.
			bool bValidRow = iRow >= 0 && iRow <= LastValidCopyPasteRow();
			bool bValidColumn = iCol >= 0 && iCol < ColumnCount;

			bool bValid = false;

			switch (ecr)
				{
				case ERangeCopyPaste.Cell:
					bValid = bValidRow && bValidColumn;
					break;

				case ERangeCopyPaste.Row:
					bValid = bValidRow;
					break;

				case ERangeCopyPaste.Column:
					bValid = bValidColumn;
					break;
				}

			return bValid;
			}

		// Copy & Paste.  This routine is a REPLACE operation only.  More than one item in
		//	the DataList is not permitted.  The order of DataList items are sequential by
		//	position extending forward ether by column (going down the cells) or row (going
		//	right).

		public void PasteCellData(ERangeCopyPaste ecr, int iCol, int iRow, DataList dlCells)
			{
			// Validate to/from operation.

			if (!ValidCopyPasteTarget(ecr, iCol, iRow))
				return;

			// Kill out operation.

			if (this.ReadOnly)
				return;

			// Pasting data to equal or more cells than clipboard -> ok
			// Pasting data to fewer cells than clipboard -> copy work area until we hit the edge.

			if (dlCells.Count < 1)
				return;

			// Replace the next N cells where 'next' happens to be along the row to last row,
			//	then jump to next first column of next row.

			int iRowNext = -1;
			int iColNext = -1;

			switch (ecr)
				{
				case ERangeCopyPaste.Cell:
					SetStringValue(iCol, iRow, dlCells[0]);

					ValidateField(iRow, iCol);

					iRowNext = iRow;
					iColNext = iCol;
					break;

				case ERangeCopyPaste.Column:
					// A Column paste always starts at row 0 and ignores iRow apart from the
					// validity check.
					for (int ir = 0; ir < ActiveRowCount(); ir++)
						{
						if (ir >= dlCells.Count)
							break;

						SetStringValue(iCol, ir, dlCells[ir]);
						}

					ValidateColumn(iCol);

					iRowNext = 0;
					iColNext = iCol;
					break;

				case ERangeCopyPaste.Row:
					// Set columns data from DataList items...

					for (int iv = 0; iv < ColumnCount; iv++)
						{
						if (iv >= dlCells.Count)
							break;

						SetStringValue(iv, iRow, dlCells[iv]);
						}

					ValidateRow(iRow);

					iRowNext = iRow;
					iColNext = 0;
					break;
				}

			// Synchronize cell selection & position...

			if (iRowNext >= 0 && iColNext >= 0)
				{
				DataGridViewCell cell;
				CurrentCell = cell = this[iColNext, iRowNext];

				// Marks the moved-to cell dirty so the grid treats it as edited; with events
				// hooked this also bumps the change count.
				NotifyCurrentCellDirty(true);
				}

			// Note a change in the grid.

			BumpChanges(false);
			}

		// Get cell data from the indicated location.  If zero data is indicated, or
		//	the position of the row is out of bounds, return 'null'.  The caller will
		//	need to either construct an empty row, or respond to the situation that the
		//	target for some reason has no data & currently does not exist.

		public List<string> CopyCellData(ERangeCopyPaste ecr, int iCol, int iRow)
			{
			// Validate that CopyCell is reasonable operation...

			if (!ValidCopyPasteTarget(ecr, iCol, iRow))
				return null;

			// Obtain cell(s)' data.

			List<string> lst = new List<string>();

			switch (ecr)
				{
				case ERangeCopyPaste.Cell:
					lst.Add(GetSafeStringValue(iCol, iRow));
					break;

				case ERangeCopyPaste.Row:
					// iCol is reused as the loop index; the column passed in only selects which
					// row is copied.
					for (iCol = 0; iCol < ColumnCount; iCol++)
						{
						lst.Add(GetSafeStringValue(iCol, iRow));
						}
					break;

				case ERangeCopyPaste.Column:
					// iRow is reused as the loop index; every active row of the column is copied.
					for (iRow = 0; iRow < ActiveRowCount(); iRow++)
						{
						lst.Add(GetSafeStringValue(iCol, iRow));
						}
					break;
				}

			return lst;
			}
		#endregion

		#region Extract
		/******
		******/

		/***
		Extractions:
		
			TabbedData Extract()
			
			Create a copy of the local grid data as a managed TabbedData object.  This copy
				action might only copy data available to the active columns, or might save
				disabled columns as defined, but hidden in the grid).
				
			Extraction just creates a copy of the current contents of the grid.  The alterations
				to the grid such as hadilighting, that really don't alter the 'save state', don't
				affect the grid.
		***/
		
		// Extract data back to the TabbedData object.  This is the total available TabbedData
		//	item, and is not the List class used to rapidly append object to the TabbedData base
		//	at the end in Append().

		public TabbedData Extract(bool bFieldsOnly = false, bool bSelectedRowsOnly = false)
			{
			// Blow away any current edit in process.

			this.EndEdit();

			// Construct handler.

			FieldMap fm = new FieldMap(this);

			return fm.Transform(this, bFieldsOnly, bSelectedRowsOnly);
			}
		#endregion

		#region Cell Color, Validation, and Selection
		/******
		******/

		private void SetCellStyleIf (DataGridViewCell cell, DataGridViewCellStyle styleOK,
			DataGridViewCellStyle styleBad, bool bOK)
			{
			DataGridViewCellStyle style = bOK ? styleOK : styleBad;

			// Only BackColor and ForeColor are copied into the cell's own style. This keeps font
			// and alignment, and the shared StyleNormal, StyleWarning and StyleError objects are
			// never assigned to a cell.
			if (cell.Style != style)
				{
				cell.Style.BackColor = style.BackColor;
				cell.Style.ForeColor = style.ForeColor;
				}
			}

		// Get the raw value of active rows.  This pretty much includes all rows, but the row that
		//	AllowUserToAddRows, where the row effectively doesn't exist but you can click on it
		//	and enter new data for that row.  As that row is not yet committed to the grid, we
		//	are supposed to ignore that one row as an addon.  But then, the master list doesn't get
		//	to display.  So, we're at an impasse.  We can "ignore" that "one row" by checking
		//	the raw index and comparing it with EditingRow() and we skip that sandboxed row.

		public int ActiveRowCount()
			{
			if (Rows.Count <= 0)
				return 0;

			// With AllowUserToAddRows on, the last row is the uncommitted new-row placeholder and
			// is left out. With 5 rows shown plus the placeholder, Rows.Count is 6 and this
			// returns 5.
			return Rows.Count - (AllowUserToAddRows ? 1 : 0);
			}

		// If there is a row being edited ("sandboxed"), get the row position of that list item.

		public int EditingRow()
			{
			if (!AllowUserToAddRows)
				return -1;

			// The placeholder row is always last; -1 means there is none.
			return Rows.Count - 1;
			}

		// Identify the index of the last validated Copy & Paste row.

		public int LastValidCopyPasteRow()
			{
			// Blank row at bottom...
			// 	1	R0			DataGridView[1,0] -> Cells[1] of R0
			//	2	R1			DataGridView[1,1] -> Cells[1] of R1
			// 22	R2 (new)	DataGridView[1,2] -> None (SandBox)

			return (AllowCopyPasteLastRow ? RowCount : ActiveRowCount()) - 1;
			}

		// Create a new row as one might if one were needed to do so.

		public DataGridViewRow CreateEmptyRow()
			{
			// Create a blank, empty row StringCollection object, clone on R0.

			DataGridViewRow dgvrx = (DataGridViewRow)Rows[0].Clone();

			// Set column value...

			for (int iCol = 0; iCol < ColumnCount; iCol++)
				{
				// A cloned row holds no cell values, so each one is set explicitly to an empty
				// string.
				dgvrx.Cells[iCol].Value = string.Empty;
				}

			// Return result...

			return dgvrx;
			}

		// Validate row & check if it's within the bounds of the LISTED rows, not including the
		//	"phantom row" which must be ignored.

		public bool IsValidRow(int iRow)
			{
			return iRow >= 0 && iRow < ActiveRowCount();
			}

		// Validate columns.

		public bool IsValidColumn(int iCol)
			{
			return iCol >= 0 && iCol < ColumnCount;
			}

		// Joint valid row && coulumn.

		public bool IsValidColumnRow(int iCol, int iRow)
			{
			return IsValidColumn(iCol) && IsValidRow(iRow);
			}

		// Cell transform.

		public bool IsValidColumnRow(TablePosition tp)
			{
			return IsValidColumnRow(tp.Column, tp.Row);
			}

		// Add a new cell in the indicated position.

		public void InsertRow(int iRow)
			{
			DataGridViewRow dgvrx = CreateEmptyRow();

			// Unlike the private overload, this one does not check ReadOnly.
			Rows.Insert(iRow, dgvrx);
			}

		// Data list.

		private void InsertRow(int iRow, DataList dl)
			{
			// Kill out operation.

			if (this.ReadOnly)
				return;

			// Insert row...

			Rows.Insert(iRow, dl.ToArray());
			}

		// Move a row from one position to another (no wrap, so moving up row 0 is a noop).

		public bool MoveRow(int iRowFrom, int iRowTo)
			{
			// Validate operation; a read-only grid moves nothing, as the insert below would not
			//	put the removed row back.

			if (this.ReadOnly || !IsValidRow(iRowFrom) || !IsValidRow(iRowTo) || iRowFrom == iRowTo)
				return false;

			// Move row...

			DataList dl = ExtractRow(iRowFrom);

			// The row is removed before the insert, so iRowTo is read against the shortened list.
			// Moving row 1 to row 3 puts it where the old row 4 stood.
			Rows.RemoveAt(iRowFrom);
			// Only the cell text is carried over. The row's style, tag and error text are not, and
			// the validation colours are not reapplied.
			InsertRow(iRowTo, dl);

			return true;
			}

		// Validate the entire grid for colorizing the cells with bad contents.  Report the cell
		//	count of bad cells.

		public int ValidateGrid()
			{
			int iRowCount = ActiveRowCount();

			int iErrorCount = 0;

			for (int ir = 0; ir < iRowCount; ir++)
				{
				for (int ic = 0; ic < ColumnCount; ic++)
					{
					if (!ValidateField(ir, ic))
						iErrorCount++;
					}
				}

			return iErrorCount;
			}

		// Validate a cell row for correct contents, including that all items in the row
		//	fall within the name of the column to be validated.

		public bool ValidateRow(int iRow)
			{
			bool bValid = true;

			for (int ic = 0; ic < ColumnCount; ic++)
				{
				if (!ValidateField(iRow, ic))
					bValid = false;
				}

			return bValid;
			}

		// Validate a column.

		public bool ValidateColumn(int iCol)
			{
			bool bValid = true;

			int iRowCount = ActiveRowCount();

			for (int ir = 0; ir < iRowCount; ir++)
				{
				if (!ValidateField(ir, iCol))
					bValid = false;
				}

			return bValid;
			}

		// Validate the content of a cell, and even if this means just a blank is okay
		//	for an otherwise custom cell, you must set the custom rule in the Column.Tag
		//	for automatic validation, to work.

		public bool ValidateField(int iRow, int iCol)
			{
			// All validation is colorization, this operates at a grid level, so there
			//	is no event involved and therefore no ChangeCounter bump.

			DataGridViewCell cell = this[iCol, iRow];

			string s = GetSafeStringValue(cell);

			TabbedField tf = Columns[iCol].Tag as TabbedField;

			// A column without a TabbedField tag, such as one added outside Load or LoadTyped,
			// always passes validation.
			bool bOkay = tf == null || tf.VerifyFieldData(s);

			// Only the normal and error styles are applied here; StyleWarning is built but not
			// used by validation.
			SetCellStyleIf(cell, StyleNormal, StyleError, bOkay);

			return bOkay;
			}

		// Select a count of rows.

		public int SelectedRowCount()
			{
			return Rows.GetRowCount(DataGridViewElementStates.Selected);
			}

		// Accumulate rows selection at this time, as a list of integers.

		public List<int> GetSelectedRows()
			{
			// Counted on SelectedRows itself: Mono leaves the new row out of it, though its
			//	selected state is counted by SelectedRowCount.
			int cRows = SelectedRows.Count;

			List<int> lstRows = new List<int>();

			if (cRows > 0)
				{
				for (int ix = 0; ix < cRows; ix++)
					{
					// SelectedRows holds only whole-row selections. The uncommitted new row is left
					// out, as it can be neither removed nor moved.
					if (SelectedRows[ix].IsNewRow)
						continue;

					int iRow = SelectedRows[ix].Index;

					lstRows.Add(iRow);
					}
				}

			return lstRows;
			}

		// If no rows are active, select all the rows, else invert
		//	the rows being difference in content.

		public void InvertRowSelection()
			{
			// Accumulate current active row selection...

			List<int> lstSelected = GetSelectedRows();

			if (lstSelected.Count == 0)
				{
				// With nothing selected this selects every cell; otherwise selection is inverted
				// row by row.
				this.SelectAll();
				}
			else
				{
				int iRowCount = ActiveRowCount();

				for (int ir = 0; ir < iRowCount; ir++)
					{
					bool b = !lstSelected.Contains(ir);

					Rows[ir].Selected = b;
					}
				}
			}

		// Delete rows selected.  In response, the displayed list is adjusted (fewer rows), the
		//	TabbedData object (Extract()) will have fewer rows, and the .Server (Tallies, et. al.)
		//	will shrink.  Even Append cannot bring them back in their original state.  Even
		//	if you want to permit Undo() functionality, you must impliment that as a feature.
		//	Similarly, the DataGridView control permits "un-do" in some stupid way.

		public int DeleteSelectedRows()
			{
			if (ReadOnly)
				return 0;

			List<int> lst = GetSelectedRows();

			// Removing from the highest index down keeps the lower indexes valid. Removing row 2
			// before row 5 would shift the old row 5 to 4.
			lst.Sort();
			lst.Reverse();

			// Each removal raises RowsRemoved, so with events hooked every deleted row bumps the
			// change count.
			foreach (int ir in lst)
				Rows.RemoveAt(ir);

			return lst.Count;
			}
		#endregion

		#region Row Extraction
		/******
		******/

		// Extract a row into a string list object.

		private DataList ExtractRow(int iRow)
			{
			// Extract the correct list of strings from the indicated row.

			DataList lst = new DataList(ColumnCount);

			for (int ic = 0; ic < ColumnCount; ic++)
				{
				lst[ic] = GetSafeStringValue(ic, iRow);
				}

			return lst;
			}

		// Extract a range of row data into a new group...

		private DataGroup ExtractGroup(List<int> lstrows)
			{
			DataGroup grp = new DataGroup();

			foreach (int ir in lstrows)
				grp.Add(ExtractRow(ir));

			return grp;
			}

		// Move the selected rows to the top or bottom of the list.

		public void MoveSelectedRows(bool bToTop)
			{
			// Kill out operation.

			if (this.ReadOnly)
				return;

			List<int> lstSelected = GetSelectedRows();

			if (lstSelected.Count < 1)
				return;

			// This is a money-back guarantee that additional selections are preserved,
			//	as work is performed in a temporary list and the selections are
			//	reselected and then replaced periodically.

			// Accumulate the content to be moved.

			DataGroup grp = ExtractGroup(lstSelected);

			// Remove the list -- sort in reverse index order, so they delete safely.

			lstSelected.Sort();
			lstSelected.Reverse();

			foreach (int ir in lstSelected)
				{
				Rows.RemoveAt(ir);
				}

			// Now reinsert at the end or appropriate end, preserving
			//	content.

			if (bToTop)
				{
				foreach (DataList dlx in grp)
					{
					// Each insert at 0 pushes the previous one down, so moved rows end up at the
					// top in reverse of grp's order.
					InsertRow(0, dlx);
					}
				}
			else
				{
				// Computed once after the removals. Every row is inserted at this same index, so
				// each one lands above the previous and the moved rows end up in reverse order.
				int ir = ActiveRowCount();

				foreach (DataList dlx in grp)
					{
					// InsertRow with a DataList does nothing when ReadOnly; the check at the top
					// of this method already stops that case.
					InsertRow(ir, dlx);
					}
				}
			}
		#endregion

		#region DataGridView Methods and Events
		/******
		******/

		// Notify Current Cell dirty change without entering into edit
		//	mode itself.

		public override void NotifyCurrentCellDirty(bool dirty)
			{
			base.NotifyCurrentCellDirty(dirty);
			}

		// Sort, overriden to carefully deal with the event coordination to flag
		//	changes.

		public override void Sort(DataGridViewColumn dataGridViewColumn,
			ListSortDirection direction)
			{
			// Block out events during sorting...

			SortingActive = true;

			// Mono's Sort(column, direction) compares the cells as text and never raises SortCompare,
			// so there the rows are sorted with the same comparison, and the sorted column and
			// direction that header clicks toggle on are put back.
			if (Type.GetType("Mono.Runtime") != null)
				{
				base.Sort((System.Collections.IComparer)RowComparer(dataGridViewColumn.Index, direction));

				var bfPrivate = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
				SortOrder eOrder = (direction == ListSortDirection.Ascending) ? SortOrder.Ascending : SortOrder.Descending;
				typeof(DataGridView).GetField("sortedColumn", bfPrivate).SetValue(this, dataGridViewColumn);
				typeof(DataGridView).GetField("sortOrder", bfPrivate).SetValue(this, eOrder);
				dataGridViewColumn.HeaderCell.SortGlyphDirection = eOrder;
				}
			else
				base.Sort(dataGridViewColumn, direction);

			// Bump changes...

			BumpChanges(true);

			// Unblock events for editing...

			SortingActive = false;
			}

		// Hook on/off -- Many events people really don't need, so it's best to
		//	use NotifyChange() to cause data validation operations.

		public void HookEvents()
			{
			if (bEventsAreHooked)
				return;

			// Hook in the kitchen sink...

			bEventsAreHooked = true;

			this.CellValueChanged += TabbedDataGridView_CellValueChanged;
			this.CellBeginEdit += TabbedDataGridView_CellBeginEdit;
			this.CellEndEdit += TabbedDataGridView_CellEndEdit;

			this.ColumnAdded += TabbedDataGridView_ColumnAdded;
			this.ColumnRemoved += TabbedDataGridView_ColumnRemoved;

			this.RowsAdded += TabbedDataGridView_RowsAdded;
			this.RowsRemoved += TabbedDataGridView_RowsRemoved;

			// Special attention to sort, because it automatically resorts everything, not
			//	just a "sort sheet" display.

            this.SortCompare += TabbedDataGridView_SortCompare;

			this.ColumnDisplayIndexChanged += TabbedDataGridView_ColumnDisplayIndexChanged;
			this.Columns.CollectionChanged += Columns_CollectionChanged;
			this.CurrentCellDirtyStateChanged += TabbedDataGridView_CurrentCellDirtyStateChanged;
			this.KeyDown += TabbedDataGridView_KeyDown;
			}

		// Generic change monitor.

		private void TabbedDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
			{
			BumpChanges(false);
			}

		// UNHOOK EVENTS...

		public void UnhookEvents()
			{
			if (!bEventsAreHooked)
				return;

			bEventsAreHooked = false;

			this.CellValueChanged -= TabbedDataGridView_CellValueChanged;
			this.CellBeginEdit -= TabbedDataGridView_CellBeginEdit;
			this.CellEndEdit -= TabbedDataGridView_CellEndEdit;

			this.ColumnAdded -= TabbedDataGridView_ColumnAdded;
			this.ColumnRemoved -= TabbedDataGridView_ColumnRemoved;

			this.RowsAdded -= TabbedDataGridView_RowsAdded;
			this.RowsRemoved -= TabbedDataGridView_RowsRemoved;

			this.SortCompare -= TabbedDataGridView_SortCompare;

			this.ColumnDisplayIndexChanged -= TabbedDataGridView_ColumnDisplayIndexChanged;
			this.Columns.CollectionChanged -= Columns_CollectionChanged;
			this.CurrentCellDirtyStateChanged -= TabbedDataGridView_CurrentCellDirtyStateChanged;
			this.KeyDown -= TabbedDataGridView_KeyDown;
			}
		#endregion

		#region DataGridView Find Columns In Order
		/* ******
		Get the columns in their display order.
		****** */

		public DataGridViewColumn[] EnumerateColumnsInOrder()
			{
			DataGridViewColumn[] dgvcSorted = new DataGridViewColumn[this.Columns.Count];

			foreach (DataGridViewColumn dgvc in Columns)
				{
				// DisplayIndex runs from 0 to Count-1 without gaps, so each slot is filled exactly
				// once.
				dgvcSorted[dgvc.DisplayIndex] = dgvc;
				}

			return dgvcSorted;
			}
		#endregion

		#region AutoSizeColumnMode Management
		/* ******
		Sensitive to the state of the AutoSize option, usually
		the behavior is suspended when a resize is in actual
		progress.
		****** */

		// Report if operating in auto-sizing.

		public bool IsColumnAutoSizeActive()
			{
			return this.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.AllCells;
			}

		// Toggle automatic width adjustment feature.

		public void ToggleDisableAutoSize(bool bDisable)
			{
			if (bDisable)
				{
				// Set fixed column feature, adjust heights too.

				this.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
				this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
				}
			else
				{
				// Enable autoresize columns to max width, and allow height adjust.

				this.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
				this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
				}
			}

		// Mono's DataGridView sizes an added column before its rows hold a cell for it, so columns
		// are added with column auto-sizing off and the mode is put back afterwards.

		public void AddColumnsUnsized(Action actAdd)
			{
			DataGridViewAutoSizeColumnsMode eMode = this.AutoSizeColumnsMode;
			this.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
			try { actAdd(); }
			finally { this.AutoSizeColumnsMode = eMode; }
			}
		#endregion

		#region DataGridView Events
		/******
		******/

        // Sort compare, override default sorting behavior.

        private void TabbedDataGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
			{
			int iResult;

			// Returning false leaves e.Handled false, so the grid falls back to its own comparison
			// for columns without a TabbedField tag or when typed sorting is off.
			bool bHandled = CompareCellsUsingHistory(e.Column.Index,
				e.RowIndex1, e.RowIndex2, out iResult);

			if (bHandled)
				e.SortResult = iResult;

			e.Handled = bHandled;
			}

        // Column collection changed, forget the sort history.

        private void Columns_CollectionChanged(object sender, CollectionChangeEventArgs e)
			{
			// Adding, removing or replacing columns changes column indexes, so stored indexes
			// would point at the wrong columns.
			SortColumnHistory.Clear();
			}

		// History of columns.

		private void RecordSortColumnHistory(int iCol)
			{
			// SortColumnHistory is most recent first and holds no duplicates. The clicked column
			// goes to the front and earlier columns act as tie-breakers.
			if (SortColumnHistory.Count == 0)
				SortColumnHistory.Add(iCol);

			// Already the most recently sorted column, no shift...

			else if (SortColumnHistory[0] != iCol)
				{
				// Maintain unique column history.  We are guaranteed
				//	SortColumnHistory has at least one entry.

				while (SortColumnHistory.Contains(iCol))
					SortColumnHistory.Remove(iCol);

				// Temporal shift...

				SortColumnHistory.Insert(0, iCol);
				}

			// We want a last-in-first-out history of columns... and a limit of X of how
			//	far we'll go in sorting.

			while (SortColumnHistory.Count >= 5)
				SortColumnHistory.RemoveAt(SortColumnHistory.Count - 1);
			}

		// Use the column sort history for compostive sorting, as the DataGridView control
		//	doesn't by default.  Override with a SortResult type of operation and if this
		//	operation is successful -- meaning, it's one of our columns -- then return
		//	iff the column had been the first clicked column.

		private bool CompareCellsUsingHistory(int iCol, int iRowLeft, int iRowRight,
			out int iResult)
			{
			iResult = 0;

			if (!SortByFieldType) // Testing
				return false;

			// Not one of ours, ignore...

			if (!(Columns[iCol].Tag is TabbedField))
				return false;

			// Record the columns...

			RecordSortColumnHistory(iCol); 

			// Perform a compositive sort, as well as the single-field sort...

			bool bRet = false;

			// The first column with a non-zero result decides the order. Any column whose compare
			// is not handled stops the loop, and that false is reported, so the grid uses its
			// default comparison for the whole pair.
			foreach (int iColumn in SortColumnHistory)
				{
				bRet = CompareCells(iColumn, iRowLeft, iRowRight, out iResult);

				if (!bRet)
					break;

				if (iResult != 0)
					break;
				}

			// Report the 'ok' on the latest processed column...

			return bRet;
			}

		// Row order for Sort under Mono: the SortCompare logic, else the cells' text. Mono sorts
		//	its row list in place, where a row's index no longer finds its cells, so the order is
		//	worked out first and the comparer only looks up each row's rank in it.

		private IComparer<DataGridViewRow> RowComparer(int iCol, ListSortDirection direction)
			{
			List<DataGridViewRow> lstRows = new List<DataGridViewRow>();

			foreach (DataGridViewRow dgvr in Rows)
				if (!dgvr.IsNewRow)
					lstRows.Add(dgvr);

			lstRows.Sort((dgvr0, dgvr1) =>
				{
				if (!CompareCellsUsingHistory(iCol, dgvr0.Index, dgvr1.Index, out int iResult))
					iResult = string.Compare(GetSafeStringValue(iCol, dgvr0.Index), GetSafeStringValue(iCol, dgvr1.Index));

				return (direction == ListSortDirection.Ascending) ? iResult : -iResult;
				});

			Dictionary<DataGridViewRow, int> dictRank = new Dictionary<DataGridViewRow, int>();

			for (int i = 0; i < lstRows.Count; i++)
				dictRank[lstRows[i]] = i;

			// The new-row placeholder stays last.
			return Comparer<DataGridViewRow>.Create((dgvr0, dgvr1) =>
				(dictRank.TryGetValue(dgvr0, out int i0) ? i0 : int.MaxValue).CompareTo(dictRank.TryGetValue(dgvr1, out int i1) ? i1 : int.MaxValue));
			}

		// Compare Cells in a column.

		private bool CompareCells(int iCol, int iRowLeft, int iRowRight,
			out int iResult)
			{
			iResult = 0;

			string s0 = GetSafeStringValue(iCol, iRowLeft);
			string s1 = GetSafeStringValue(iCol, iRowRight);

			bool bHandled = false;

			TabbedField tf = Columns[iCol].Tag as TabbedField;

			// The flag is checked again here because CompareCells is its own step; with it off, no
			// typed comparison takes place.
			if (SortByFieldType)
				{
				if (tf != null)
					bHandled = tf.CompareStrings(s0, s1, out iResult);
				}

			return bHandled;
			}

		// Do marshalling operations (also).

		private void TabbedDataGridView_CurrentCellDirtyStateChanged(object sender,
			EventArgs e)
			{
			if (this.IsCurrentCellDirty)
				BumpChanges(false);
			}

		private void TabbedDataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
			{
			// SyncReadOnlyAllowances toggles AllowUserToAddRows, which adds or removes the new-row
			// placeholder; that must not count as a structural change.
			if (!bSyncingReadOnly)
				BumpChanges(true);
			}

		private void TabbedDataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
			{
			if (!bSyncingReadOnly)
				BumpChanges(true);
			}

		private void TabbedDataGridView_ColumnRemoved(object sender, DataGridViewColumnEventArgs e)
			{
			BumpChanges(true);
			}

		private void TabbedDataGridView_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
			{
			BumpChanges(true);
			}

		private void TabbedDataGridView_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
			{
			BumpChanges(true);
			}

		private void TabbedDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
			{
			DataGridViewCell cell = this[e.ColumnIndex, e.RowIndex];

			object oz = cell.Value;
			string sz = (oz == null ? string.Empty : oz.ToString());

			// Only a real change of text revalidates and counts; entering and leaving a cell
			// unchanged leaves the change count alone. A null value compares as an empty string,
			// so a null cell edited to blank is not a change.
			if (sz != sCellEditOriginal)
				{
				ValidateField(e.RowIndex, e.ColumnIndex);
				BumpChanges(false);
				}

			// Row error text is always cleared after an edit ends, whether or not the value
			// changed.
			Rows[e.RowIndex].ErrorText = string.Empty;

			sCellEditOriginal = null;
			}

		private void TabbedDataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
			{
			DataGridViewCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex];

			object oz = cell.Value;
			string sz = (oz == null ? String.Empty : oz.ToString());

			// Captured as text so CellEndEdit can compare before and after, whatever type the cell
			// holds. Cleared again in CellEndEdit and ResetChanges.
			sCellEditOriginal = sz;
			}
		#endregion
		}
	}
