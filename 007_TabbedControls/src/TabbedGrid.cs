/*
 * Hosts a TabbedDataGridView in a WinForms UserControl and uses it to load, edit and search
 * tab-separated data. Grid focus, data, selection and structure events become static notifications
 * that any form can subscribe to. The data, selection and structure notifications are muted while
 * a counter is above zero, and bulk operations raise and lower that counter in pairs. A
 * right-click context menu is built once, and each item is registered with a callback that enables
 * or disables it on every popup. Menu actions act on the cell saved from the last right-button
 * press. Find/replace is static: an outside UI shown through the activate event calls
 * HandleFindReplace with parameters that name the target grid and carry positions from one call to
 * the next.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using TabbedDataHandler;
using ZenraTra.Forms;
using ZenraTra.General;

// a tabbed grid is the grid inside a tabbed data file editor
// it has a datagridview and all the glue to properly display and edit
// tab-separated files.
// Also, it can be easily hosted as a UserControl inside other applications.

namespace TabbedControls
{
    /// <summary>
    /// The control owns one TabbedDataGridView, which is created in InitializeComponent and exposed
    /// through Grid. Every operation below works on that grid.
    /// </summary>
    public class TabbedGrid : UserControl
    {
        // this event is signaled when someone tries to do a ctrl+f/ctrl+h or
        // menu equivalent to find and replace text.  Handle it to display some
        // UI handler for doing the find/replace.  The UI can then call HandleFindReplace
        // as required.
        public delegate void ActivateFindReplace(bool bActivate, TabbedGrid tbg);
        /// <summary>
        /// Static, so one find/replace UI serves every TabbedGrid instance. It is raised with true
        /// to show the UI and false to hide it. Showing is skipped when there is no usable current
        /// cell.
        /// </summary>
        public static event ActivateFindReplace ActivateFindReplaceEvent = null;

        // this event is signaled when the context menu on the datagridview is about
        // to pop.  It allows subclasses to manipulate the context menus with
        // their own actions.
        public enum EContextMenuAction
        {
            /// <summary>
            /// Initialize is passed once, after the default menu items are built. Activate (also
            /// named Populate) is passed on every popup.
            /// </summary>
            Initialize = 0,
            Activate = 1,
            Populate = Activate,
        }
        /// <summary>
        /// Setting bContinue to false during Activate disables every top-level menu item instead of
        /// running the per-item enabling.
        /// </summary>
        public delegate void ContextMenuHandling(TabbedGrid tbg, ContextMenu ctxmnu, EContextMenuAction eact, out bool bContinue);
        public event ContextMenuHandling ContextMenuHandlingEvent;

        // this event is signaled when a tabbed grid is entered or left.
        // Note you need to register your handler using TabbedGrid.TabbedGridActivatedEvent +=, a
        // static on a class (it's used in multiple forms).
        public delegate void TabbedGridActivated(TabbedGrid tbg);
        /// <summary>
        /// Initialized with an empty delegate so it can be invoked without a null check when no
        /// handler is registered.
        /// </summary>
        public static event TabbedGridActivated TabbedGridActivatedEvent = delegate (TabbedGrid e) { };
        /// <summary>
        /// Updated whenever any grid is entered or left, or raises a change notification, so it
        /// holds the most recent grid across all forms.
        /// </summary>
        public static TabbedGrid LastActivatedTabGrid
        {
            get; private set;
        }

        public delegate void TabbedGridChanged(TabbedGrid tbg, bool bStructureChanged);
        /// <summary>
        /// Also starts with an empty delegate. bStructureChanged is true after loads, reloads and
        /// structure events, and false for cell data and selection changes.
        /// </summary>
        public static event TabbedGridChanged TabbedGridChangedEvent = delegate (TabbedGrid e, bool bSturctureChanged) { };


        /// <summary>
        /// Holds the arguments of the last right-button press on a cell. It is null after any other
        /// mouse press, and context menu actions read their row and column from it.
        /// </summary>
        private DataGridViewCellMouseEventArgs LastRightMouseClick = null;
        public bool IsDirty { get { return this.Grid.HasChanged; } }

        /// <summary>
        /// Carries the outcome of one find/replace pass back to the caller. Row and column are -1
        /// and the grid is null until a match is found.
        /// </summary>
        public class FindReplaceResults
        {
            public int ChangeCount { get; set; }
            public int LastFindRow { get; set; }
            public int LastFindColumn { get; set; }
            public TabbedGrid LastFindGrid { get; set; }
            public bool Found { get; set; }
            public string UserText { get; set; }
            public bool Abort { get; set; }
            public string ErrorMessage { get; set; }

            public FindReplaceResults()
            {
                Reset();
            }
            public void Reset()
            {
                Abort = Found = false;
                ChangeCount = 0;
                LastFindColumn = LastFindRow = -1;
                LastFindGrid = null;
                ErrorMessage = UserText = null;
            }
            /// <summary>
            /// Combines passes: ChangeCount is summed and every other field takes the newer value.
            /// For example, 3 changes merged with 2 gives 5, with the position taken from the
            /// second result.
            /// </summary>
            public void Merge(FindReplaceResults frr)
            {
                ChangeCount += frr.ChangeCount;
                LastFindRow = frr.LastFindRow;
                LastFindColumn = frr.LastFindColumn;
                LastFindGrid = frr.LastFindGrid;
                Found = frr.Found;
                UserText = frr.UserText;
                Abort = frr.Abort;
                ErrorMessage = frr.ErrorMessage;
            }
        }

        /// <summary>
        /// Counter used to name columns added from the menu "Field 0", "Field 1", and so on. It
        /// only increases for the life of this control.
        /// </summary>
        private int AddedColumnIndex = 0;
        /// <summary>
        /// Suppression depth for change notifications: zero means they fire, and any positive value
        /// drops them.
        /// </summary>
        private int cFireTabbedGridChangedEvents = 0;
        /// <summary>
        /// Guards against subscribing the grid handlers twice, which would make each handler run
        /// twice per event.
        /// </summary>
        private bool bEventsAreHooked = false;
        /// <summary>
        /// Keeps the built menu so ContextMenuAllowed can put it back after it has been removed.
        /// </summary>
        private ContextMenu ctxmnuSave;
        private System.ComponentModel.IContainer components = null;
        private TabbedControls.TabbedDataGridView dgvGrid;

        // a tabbed grid control is a data grid view that has the ability to load, save,
        // and edit the contents of a tab-separated (TSV) file.  It can be used as a standalone
        // object our side of 'source' and 'destination' data handling.  It encapsulates all the
        // functionality of the DataGridView, while remaining a singular component that you
        // drag onto a form.  It can be sped up with more efficient loading/saving mechanisms.
        public string FileNamePath { get; private set; } = null;
        /// <summary>
        /// Together with FileNamePath and FileNameExt, this is filled only by UpdateFileNamePath
        /// and reset to null by Clear.
        /// </summary>
        public string FileNameOnly { get; private set; } = null;
        public string FileNameExt { get; private set; } = null;
        public TabbedDataGridView Grid { get { return dgvGrid; } }

        // if this is set, the context menu is replaced with a custom one provided by the user.
        // if the user sets a context menu themselves, the contextmenu handling will be disabled.
        // but, by default, ctxmnuSave is presented whenever the user right-clicks in the datagridview.
        private bool bContextMenuAllowed = true;
        public bool ContextMenuAllowed
        {
            get => bContextMenuAllowed;
            set
            {
                // Returning early when the value is unchanged keeps a menu assigned by outside
                // code from being replaced when the same value is set again.
                if (bContextMenuAllowed == value)
                    return;
                this.bContextMenuAllowed = value;
                // Turning the property off removes the menu entirely. Turning it back on restores
                // the default menu built in the constructor.
                ContextMenu = this.bContextMenuAllowed ? ctxmnuSave : null;
            }
        }

        /// <summary>
        /// When false, double-clicking a cell no longer opens the row editor.
        /// </summary>
        public bool DoubleClickRowEditEnabled { get; set; } = true; // default on

        /// <summary>
        /// The order matters: InitializeComponent creates the grid that Clear and HookGridEvents
        /// use, and InitContextMenu assigns the control's ContextMenu as it builds it.
        /// </summary>
        public TabbedGrid()
        {
            InitializeComponent();
            Clear();
            HookGridEvents();
            ctxmnuSave = this.InitContextMenu();
        }

        /// <summary>
        /// Calls must be paired, false before a bulk change and true after it, and pairs may nest.
        /// For example, LoadData holds the count at 1 while ReloadGrid raises it to 2 and back, so
        /// ReloadGrid's own notification is dropped and only LoadData's final one fires.
        /// </summary>
        public void ToggleTabbedGridChangedEvents(bool bActivate)
        {
            if(bActivate)
            {
                // Clamping at zero keeps an extra true call from letting a later false call leave
                // notifications enabled.
                if(--cFireTabbedGridChangedEvents <0)
                    cFireTabbedGridChangedEvents = 0;
            }
            else
            {
                cFireTabbedGridChangedEvents++;
            }
        }

        /// <summary>
        /// With no subscriber, the default behaviour proceeds.
        /// </summary>
        private bool RaiseContextMenuHandlingEvent(ContextMenu ctxmnu, EContextMenuAction eact)
        {
            if (ContextMenuHandlingEvent == null)
                return true;
            bool bContinue = true;
            ContextMenuHandlingEvent(this, ctxmnu, eact, out bContinue);
            return bContinue;
        }

        private void RaiseActivateFindReplaceEvent(bool bActivate)
        {
            if (ActivateFindReplaceEvent == null)
                return;

            // Hiding is always forwarded, but showing is skipped when there is no current cell or
            // when the current cell lies at or past ActiveRowCount, beyond the active data rows.
            if(bActivate)
            {
                // for find and replace, don't bother in these cases
                if (Grid.CurrentCell == null || Grid.CurrentCell.RowIndex >= Grid.ActiveRowCount())
                    return;
            }
            ActivateFindReplaceEvent(bActivate, this);
        }
        private void RaiseTabbedGridActivatedEvent()
        {
            TabbedGrid.LastActivatedTabGrid = this;
            TabbedGridActivatedEvent(this);
        }
        private void RaiseTabbedGridChangedEvent(bool bStructureChanged)
        {
            // Dropped entirely while suppressed. Nothing is queued to fire later.
            if (cFireTabbedGridChangedEvents > 0)
                return;

            TabbedGrid.LastActivatedTabGrid = this;
            TabbedGridChangedEvent(this, bStructureChanged);
        }

        public void ShowFindReplace()
        {
            RaiseActivateFindReplaceEvent(true);
        }

        /// <summary>
        /// Only discards the grid's change tracking when there are changes. The cell contents are
        /// not reverted here.
        /// </summary>
        public void ResetDataChanges()
        {
            if (IsDirty)
                Grid.ResetChanges();
        }

        /// <summary>
        /// Also called from the constructor and from LoadData. Notifications are suppressed so
        /// resetting the grid does not tell listeners that data changed.
        /// </summary>
        public void Clear()
        {
            ToggleTabbedGridChangedEvents(false);
            LastRightMouseClick = null;
            SetGridDefaults();
            Grid.Clear();
            Grid.DataSource = null;
            FileNameExt = null;
            FileNamePath = null;
            FileNameOnly = null;
            ToggleTabbedGridChangedEvents(true);
        }

        /// <summary>
        /// For "dir/a.tsv", FileNamePath becomes "dir", FileNameOnly becomes "a", and FileNameExt
        /// becomes "a.tsv", the name including its extension.
        /// </summary>
        public void UpdateFileNamePath(string sfn)
        {
            FileNamePath = Path.GetDirectoryName(sfn);
            FileNameOnly = Path.GetFileNameWithoutExtension(sfn);
            FileNameExt = Path.GetFileName(sfn);
        }

        public string FileFullPath()
        {
            // With no directory recorded, only the file name with its extension is returned.
            if (String.IsNullOrEmpty(FileNamePath))
                return FileNameExt;
            return Path.Combine(FileNamePath, FileNameExt);
        }

        /// <summary>
        /// EndEdit commits an in-progress cell edit first, so the extracted data includes the text
        /// being typed.
        /// </summary>
        public TabbedData ExtractData(bool bFieldsOnly = false, bool bSelectedRowsOnly = false)
        {
            Grid.EndEdit();
            return Grid.Extract(bFieldsOnly, bSelectedRowsOnly);
        }

        /// <summary>
        /// Clear empties the grid and nulls the file names. The file names are set again only when
        /// sfn is not empty, so loading without a name leaves them null.
        /// </summary>
        public void LoadData(TabbedData tbd, string sfn = null, bool bTyped = false)
        {
            Clear();
            ToggleTabbedGridChangedEvents(false);
            if(!String.IsNullOrEmpty(sfn))
                UpdateFileNamePath(sfn);
            ReloadGrid(tbd, false, bTyped);
            ToggleTabbedGridChangedEvents(true);
            // This is the only change notification a load produces, because the one inside
            // ReloadGrid fires while the count is still raised.
            RaiseTabbedGridChangedEvent(true);
        }

        /// <summary>
        /// bSetDirty true marks the loaded data as changed, as after a field-type transform. False
        /// treats it as freshly loaded and clears change tracking.
        /// </summary>
        public void ReloadGrid(TabbedData tbd, bool bSetDirty, bool bTyped = false)
        {
            ToggleTabbedGridChangedEvents(false);
            // bTyped selects the grid's typed loader instead of the plain one.
            if (bTyped)
                this.Grid.LoadTyped(tbd);
            else
                this.Grid.Load(tbd);
            ToggleTabbedGridChangedEvents(true);

            if (bSetDirty)
                Grid.BumpChanges(true);
            else
                ResetDataChanges();
            RaiseTabbedGridChangedEvent(true);
        }
        /// <summary>
        /// Does nothing on a read-only grid. The insert runs under a wait cursor with notifications
        /// muted. Column-level changes like this call BumpChanges(true), while cell edits elsewhere
        /// in this file pass false.
        /// </summary>
        public void AddIndexColumn(int iCol = 0)
        {
            if (Grid.ReadOnly)
                return;
            using (new BarrierGuard(WaitCursorBarrier.Instance))
            {
                ToggleTabbedGridChangedEvents(false);
                Grid.AddIndexColumn(iCol);
                ToggleTabbedGridChangedEvents(true);
                Grid.BumpChanges(true);
            }
        }

        public void Reindex()
        {
            if (Grid.ReadOnly)
                return;
            using (new BarrierGuard(WaitCursorBarrier.Instance))
            {
                ToggleTabbedGridChangedEvents(false);
                Grid.ReindexIndexColumn();
                ToggleTabbedGridChangedEvents(true);
                Grid.BumpChanges(true);
            }
        }

        /// <summary>
        /// Works on the column from the last right-click. An empty or cancelled name leaves the
        /// column unchanged.
        /// </summary>
        public void RenameColumn()
        {
            if (!LastRightMouseClickColumnValid())
                return;
            int i = LastRightMouseClick.ColumnIndex;
            string sColName = null;
            using (FormRenameColumn frc = new FormRenameColumn(this, i))
            {
                sColName = (frc.ShowDialog() == DialogResult.OK) ? frc.ColumnName : null;
            }

            if (!string.IsNullOrEmpty(sColName))
            {
                using (new BarrierGuard(WaitCursorBarrier.Instance))
                {
                    // Sets HeaderText and Name together so the displayed title and the column key
                    // stay the same.
                    Grid.Columns[i].HeaderText = Grid.Columns[i].Name = sColName;
                    Grid.BumpChanges(true);
                }
            }
        }

        /// <summary>
        /// With sText given, the whole right-clicked column is filled with that text. Without it,
        /// the grid fills the column from the right-clicked row.
        /// </summary>
        public void FillColumn(string sText = null)
        {
            if (Grid.ReadOnly)
                return;
            // Needs both a valid column and an active row from the last right-click, because the
            // row index is passed on when no text is given.
            if (!LastRightMouseClickValid())
                return;

            using (new BarrierGuard(WaitCursorBarrier.Instance))
            {
                int iCol = LastRightMouseClick.ColumnIndex;
                int iRow = LastRightMouseClick.RowIndex;
                ToggleTabbedGridChangedEvents(false);
                if (sText != null)
                {
                    this.Grid.FillColumn(iCol, sText);
                }
                else
                {
                    this.Grid.FillColumn(iCol, iRow);
                }
                ToggleTabbedGridChangedEvents(true);
                this.Grid.BumpChanges(false);
            }
        }
        /// <summary>
        /// The dialog edits a FieldMap built from the current columns. On OK, the map transforms
        /// the grid's data into a new TabbedData, which is reloaded and marked dirty.
        /// </summary>
        public void ShowFieldTypesDialog() 
        {
            TabbedData tbdModified = null;
            FieldMap fmOrig = new FieldMap(Grid);
            FieldMap fmModified = null;

            using (var frm = new FormEditFields(fmOrig))
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    fmModified = frm.Map;
                }
            }
            if (fmModified != null)
            {
                // Checked after the dialog closes, so on a read-only grid the user can still view
                // the field types, but any edits are reported as ignored.
                if (Grid.ReadOnly)
                {
                    MessageBox.Show(this, "Changes ignored; grid is read-only.", "Field Changes Ignored");
                    return;
                }
                using (new BarrierGuard(WaitCursorBarrier.Instance))
                {
                    tbdModified = fmModified.Transform(Grid, false, false);
                    ReloadGrid(tbdModified, true);
                    Grid.BumpChanges(true);
                }
            }
        }

        /// <summary>
        /// Round-trips the data: it is extracted, field types are inferred again, and the result is
        /// reloaded as changed.
        /// </summary>
        public void ReanalyzeFieldTypes()
        {
            if (Grid.ReadOnly)
                return;

            using (new BarrierGuard(WaitCursorBarrier.Instance))
            {
                TabbedData tbd = ExtractData();
                tbd.DiscoverFieldTypes();
                ReloadGrid(tbd,true);
                Grid.BumpChanges(true);
            }
        }

        /// <summary>
        /// Shows the row in FormEditRow using the field list from a FieldMap of the current
        /// columns. On OK with changes, the edited values either update the row in place or are
        /// appended as a new row.
        /// </summary>
        private void PerformRowEdit(int iRow)
        {
            if (Grid.ReadOnly)
                return;

            // Commit any in-progress cell edit before the row is read for the dialog. Committing
            // the new-row line makes it an active row, which is then updated in place.
            Grid.EndEdit();
            FieldMap fm = new FieldMap(Grid);
            DataList dt = fm.ConvertRowToDataList(Grid, iRow);
            FieldList fieldlist = fm.ConvertToFieldList();
            // A row index equal to ActiveRowCount is the line just past the active rows, so the
            // edited values are added as a new row instead of updating one.
            bool bAddingNewRow = (iRow == Grid.ActiveRowCount());
            using (var dr = new FormEditRow(fieldlist, dt, true))
            {
                dr.AutoVerify = true;
                if (dr.ShowDialog(this) == DialogResult.OK && dr.Updated)
                {
                    dt = dr.GetUpdatedData();
                    if (bAddingNewRow)
                    {
                        Grid.Rows.Add(dt.ToArray());
                    }
                    else
                    {
                        fm.UpdateRowFromDataList(Grid, iRow, dt);
                    }
                    // The edited row is revalidated and repainted, then marked changed, and the
                    // current cell moves to column 0 of that row.
                    Grid.ValidateRow(iRow);
                    Grid.InvalidateRow(iRow);
                    Grid.BumpChanges(false);
                    Grid.CurrentCell = Grid[0, iRow];
                }
            }
        }

        private void SetGridDefaults()
        {
            Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            Grid.Dock = DockStyle.Fill;
            Grid.AllowUserToResizeColumns = true;
        }

        /// <summary>
        /// Grid.HookEvents runs after this control's handlers are attached. UnhookGridEvents
        /// releases them in the reverse order.
        /// </summary>
        private void HookGridEvents()
        {
            if (bEventsAreHooked)
                return;
            bEventsAreHooked = true;

            Grid.Enter += Grid_Enter;
            Grid.Leave += Grid_Leave;
            Grid.DataChangedEvent += Grid_DataChangedEvent;
            Grid.CellMouseDown += Grid_CellMouseDown;
            Grid.MouseDown += Grid_MouseDown;
            Grid.SelectionChanged += Grid_SelectionChanged;
            Grid.CellDoubleClick += Grid_CellDoubleClick;
            Grid.StructureChangedEvent += Grid_StructureChangedEvent;
            Grid.HookEvents();
        }

        private void UnhookGridEvents()
        {
            if (!bEventsAreHooked)
                return;
            bEventsAreHooked = false;

            Grid.UnhookEvents();

            Grid.Enter -= Grid_Enter;
            Grid.Leave -= Grid_Leave;
            Grid.DataChangedEvent -= Grid_DataChangedEvent;
            Grid.CellMouseDown -= Grid_CellMouseDown;
            Grid.MouseDown -= Grid_MouseDown;
            Grid.SelectionChanged -= Grid_SelectionChanged;
            Grid.CellDoubleClick -= Grid_CellDoubleClick;
            Grid.StructureChangedEvent -= Grid_StructureChangedEvent;
        }

        private void Grid_StructureChangedEvent()
        {
            RaiseTabbedGridChangedEvent(true);
        }

        private void Grid_SelectionChanged(object sender, EventArgs e)
        {
            RaiseTabbedGridChangedEvent(false);
        }

        private void Grid_Leave(object sender, EventArgs e)
        {
            // when they leave the grid, find/replace should be enabled/respond
            RaiseTabbedGridActivatedEvent();
        }

        /// <summary>
        /// Any row below RowCount is accepted, so the line after the active rows can reach
        /// PerformRowEdit, which treats it as a new row.
        /// </summary>
        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!DoubleClickRowEditEnabled)
                return;
            if(e.RowIndex >=0 && e.RowIndex < Grid.RowCount)
                PerformRowEdit(e.RowIndex);
        }

        private void Grid_Enter(object sender, EventArgs e)
        {
            // when they enter the grid, it becomes the object of find/replace
            RaiseTabbedGridActivatedEvent();

        }

        /// <summary>
        /// Any mouse press on the grid discards the stored right-click. Only Grid_CellMouseDown
        /// records a new one, and only for the right button.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseEventArgs e)
        {
            LastRightMouseClick = null;
        }

        private void Grid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Recorded before the read-only check, so copy and other read-only menu actions still
            // know which cell was clicked.
            LastRightMouseClick = (e.Button == MouseButtons.Right) ? e : null;
            if (Grid.ReadOnly)
                return;

            // this handles the ctrl click on the left side to insert an empty row
            // before that clicked row.  It's annoying because it doubleclicks after
            // the modifier handling is done.
            if (e.Button == MouseButtons.Left && e.RowIndex >= 0 && e.RowIndex < Grid.ActiveRowCount() && TestModifierKeys(Keys.Control))
            {
                // Commits any pending cell edit before rows shift under it.
                Grid.EndEdit();
                Grid.InsertRow(e.RowIndex);
                if (TestModifierKeys(Keys.Shift))
                {
                    Grid.ClearSelection();
                    PerformRowEdit(e.RowIndex);
                }
                else
                {
                    // no edit, go to the cell
                    Grid.CurrentCell = Grid[0, e.RowIndex];
                }
            }
        }
        /// <summary>
        /// True only when every key in kyCheck is held. Keys.Control alone still matches when Shift
        /// is also down.
        /// </summary>
        private bool TestModifierKeys(Keys kyCheck)
        {
            return ((ModifierKeys & kyCheck) == kyCheck);
        }

        private void Grid_DataChangedEvent()
        {
            RaiseTabbedGridChangedEvent(false);
        }


        /// <summary>
        /// Wraps TryHandleFindReplace so exceptions never escape. The out parameter writes through
        /// to this method's variable, so the results object created first in the helper is already
        /// set when the catch records the message and the abort flag.
        /// </summary>
        public static bool HandleFindReplace(FindReplaceParameters frp, out FindReplaceResults fresult)
        {
            string error = null;
            bool bHandled = false;
            fresult = null;
            try
            {
                bHandled = TryHandleFindReplace(frp, out fresult);
            }
            catch(Exception e)
            {
                error = fresult.ErrorMessage = e.Message;
                bHandled = false;
                fresult.Abort = true;
            }
            // The error is written to the trace output as well as returned in the results.
            if (error != null)
                Trace.WriteLine(string.Format("TabbedGrid.HandleFindReplace: error: {0}", error));
            return bHandled;
        }

        /// <summary>
        /// Searches the grid named in frp across the positions that
        /// GridTableAccessor.EnumerateTable yields between InitialPosition and NextPosition,
        /// optionally limited to frp.ColumnIndex. It updates NextPosition and LastCellMatched in
        /// frp for the next call and returns true if a match was found or a cell was changed.
        /// </summary>
        private static bool TryHandleFindReplace(FindReplaceParameters frp, out FindReplaceResults fresult)
        {
            fresult = new FindReplaceResults();

            // Only Find may run on a read-only grid. Any other action throws, and
            // HandleFindReplace turns that into Abort.
            if (frp.TheGrid.Grid.ReadOnly && frp.Action != FindReplaceParameters.EAction.Find)
                throw new ApplicationException("Cannot modify read-only grid");

            // If the previous call stopped on a match, the first enumerated position is skipped so
            // the same cell is not found again. The flag is cleared in frp straight away and set
            // again at the end.
            bool lastChanged = frp.LastCellMatched;
            frp.LastCellMatched = false;

            var g = frp.TheGrid.Grid;
            var ga = new GridTableAccessor(g);

            TablePosition tposLast = frp.NextPosition;
            TablePosition tposStart = frp.InitialPosition;

            // if the position of the new cell == position of the old (i.e., cell is selected), skip it.
            // if the last cell changed, don't try _again_.
            if (ga.Count < 1)
                return false;

            // A negative ColumnIndex searches all columns. An index past the last column finds
            // nothing.
            if (frp.ColumnIndex >= 0 && frp.ColumnIndex >= ga.Columns)
                return false;

            TablePosition match = null;
            using (new BarrierGuard(WaitCursorBarrier.Instance))
            {
                foreach (var tpos in ga.EnumerateTable(tposStart, tposLast, frp.ColumnIndex))
                {
                    if (lastChanged)
                    {
                        lastChanged = false;
                        continue;
                    }
                    int iCol = tpos.Column;
                    int iRow = tpos.Row;

                    string userText = ga[iCol, iRow];
                    string resultText;

                    // MatchText reports whether the cell matches and gives the replacement text
                    // for the replace actions.
                    if (frp.MatchText(userText, out resultText))
                    {
                        switch (frp.Action)
                        {
                            case FindReplaceParameters.EAction.Find:
                                match = new TablePosition(iCol, iRow);
                                break;

                            // Replace writes the replacement and stops at that cell.
                            // ReplaceAndFind writes it but leaves match null, so the loop keeps
                            // replacing through every remaining position. For example, three
                            // matching cells give ChangeCount 3, Found false and a true return.
                            case FindReplaceParameters.EAction.Replace:
                            case FindReplaceParameters.EAction.ReplaceAndFind:
                                ga[tpos] = resultText;
                                fresult.ChangeCount++;
                                if (frp.Action == FindReplaceParameters.EAction.Replace)
                                    match = new TablePosition(iCol, iRow);
                                break;
                        }
                        // Only Find and Replace set match, so only they end the loop early.
                        if (match != null)
                            break;
                    }
                }
            }
            bool bFoundUserTextInCell = (match != null);
            // On a match, the search resumes from the matched cell next time. Otherwise the
            // position resets to InitialPosition, so the next call starts again from there.
            if (bFoundUserTextInCell)
            {
                frp.NextPosition = match;
                fresult.Found = true;
                fresult.LastFindGrid = frp.TheGrid;
                fresult.LastFindRow = match.Row;
                fresult.LastFindColumn = match.Column;
            }
            else
                frp.NextPosition = frp.InitialPosition;


            // The current cell moves to NextColumn and NextRow from frp, but only when the grid
            // reports that position as valid.
            if (g.IsValidColumnRow(frp.NextColumn, frp.NextRow))
                g.CurrentCell = g[frp.NextColumn, frp.NextRow];

            // The grid is marked changed once for the whole pass, not once per replaced cell.
            if (fresult.ChangeCount > 0)
                g.BumpChanges(false);
            frp.LastCellMatched = bFoundUserTextInCell;
            return bFoundUserTextInCell || (fresult.ChangeCount > 0);
        }
        /// <summary>
        /// Valid means a right-click was recorded and its row is an active row, so a click on a
        /// header (index -1) or on the line after the active rows fails.
        /// </summary>
        protected bool LastRightMouseClickRowValid()
        {
            return (LastRightMouseClick != null) && (LastRightMouseClick.RowIndex >= 0) && (LastRightMouseClick.RowIndex < Grid.ActiveRowCount());
        }
        protected bool LastRightMouseClickColumnValid()
        {
            return (LastRightMouseClick != null) && (LastRightMouseClick.ColumnIndex >= 0) && (LastRightMouseClick.ColumnIndex < Grid.ColumnCount);
        }
        protected bool LastRightMouseClickValid()
        {
            return LastRightMouseClickColumnValid() && LastRightMouseClickRowValid();
        }

        public bool IsColumnAutoSizeActive()
        {
            return Grid.IsColumnAutoSizeActive();
        }
        /// <summary>
        /// Does nothing if autosizing is already in the requested state. Column widths are read
        /// before the modes change, and restored when autosizing is turned off, so each column
        /// keeps the width autosizing had given it.
        /// </summary>
        public void EnableColumnAutosizing(bool bEnable)
        {
            // toggle automatic resizing of columns on/off
            if (bEnable == IsColumnAutoSizeActive())
                return;
            var lWidth = new List<int>();
            for (int i = 0; i < Grid.ColumnCount; i++)
            {
                lWidth.Add(Grid.Columns[i].Width);
                // NotSet lets columns follow the grid's AutoSizeColumnsMode again, and None fixes
                // them at a width the user can drag.
                Grid.Columns[i].AutoSizeMode = bEnable ? DataGridViewAutoSizeColumnMode.NotSet : DataGridViewAutoSizeColumnMode.None;
            }
            Grid.AllowUserToResizeColumns = true;
            if (!bEnable)
            {
                for (int i = Grid.ColumnCount; --i >= 0;)
                    Grid.Columns[i].Width = lWidth[i];
            }
            // The grid is told whether autosizing is now disabled.
            Grid.ToggleDisableAutoSize(!bEnable);
        }

        // helper delegates
        protected delegate void MenuActivator(MenuItem mi);
        protected delegate void MenuClick(object sender, EventArgs e);

        // a right-click context menu for the table provides localized capabilities.  But it can be replaced with app-specific options.
        public enum EContextMenuActions
        {
            Unknown = 0,
            None = Unknown,
            EditRow,
            MoveSelectedRowsToTop,
            MoveSelectedRowsToBottom,
            MoveRowUp,
            MoveRowDown,
            DeleteSelectedRows,
            InvertSelection,
            InsertEmptyRow,
            DeleteColumn,
            AddColumn,
            FillColumn,
            AddIndexColumn,
            Reindex,
            FindReplace,
            AssignFieldTypes,
            ReanalyzeFieldTypes,
            ToggleColumnAutosizing,
            CopyCell,
            CopyRow,
            CopyColumn,
            PasteCell,
            PasteRow,
            PasteColumn,
            ReportValidation,
            RenameColumn,
            EditPatternField,
            LinkTag,
        }
        /// <summary>
        /// Maps each action to its menu item and the callback that sets its Enabled state on popup.
        /// Each action can be added only once, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private Dictionary<EContextMenuActions, Tuple<MenuItem, MenuActivator>> ContextMenuDictionary = new Dictionary<EContextMenuActions, Tuple<MenuItem, MenuActivator>>();

        /// <summary>
        /// Every item carries its action in Tag, which the click handlers and GenericMenuActivator
        /// read back. Items registered without a callback use GenericMenuActivator.
        /// </summary>
        protected MenuItem MakeContextMenuItem(ContextMenu ctxmnu, EContextMenuActions eact, string sName, MenuClick clkr, MenuActivator mnuact = null)
        {
            MenuItem mi = new MenuItem(sName);
            mi.Click += new EventHandler(clkr.Invoke);
            mi.Tag = eact;
            ctxmnu.MenuItems.Add(mi);
            if (mnuact == null)
                mnuact = GenericMenuActivator;
            ContextMenuDictionary.Add(eact, Tuple.Create(mi, mnuact));
            return mi;
        }

        protected ContextMenu InitContextMenu()
        {
            // Assigns the control's ContextMenu directly, so the menu is live as soon as it is
            // built. The same object is returned and kept in ctxmnuSave.
            ContextMenu = new ContextMenu();

            // standard cells
            MenuItem mk = new MenuItem("Copy");
            // The copy and paste items are registered like every other item, then placed under the
            // "Copy" and "Paste" parent items, so their enabling still runs from the dictionary.
            MenuItem mi = MakeContextMenuItem(this.ContextMenu, EContextMenuActions.CopyCell, "Copy Cell", ContextMenuCopyCells_Click); mk.MenuItems.Add(mi);
            mi = MakeContextMenuItem(this.ContextMenu, EContextMenuActions.CopyRow, "Copy Row", ContextMenuCopyCells_Click); mk.MenuItems.Add(mi);
            mi = MakeContextMenuItem(this.ContextMenu, EContextMenuActions.CopyColumn, "Copy Column", ContextMenuCopyCells_Click); mk.MenuItems.Add(mi);
            this.ContextMenu.MenuItems.Add(mk);

            MenuItem pi = new MenuItem("Paste");
            mi = MakeContextMenuItem(this.ContextMenu, EContextMenuActions.PasteCell, "Paste Cell", ContextMenuPasteCells_Click); pi.MenuItems.Add(mi);
            mi = MakeContextMenuItem(this.ContextMenu, EContextMenuActions.PasteRow, "Paste Row", ContextMenuPasteCells_Click); pi.MenuItems.Add(mi);
            mi = MakeContextMenuItem(this.ContextMenu, EContextMenuActions.PasteColumn, "Paste Column", ContextMenuPasteCells_Click); pi.MenuItems.Add(mi);
            this.ContextMenu.MenuItems.Add(pi);


            // rows
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.EditRow, "Edit Row...", ContextMenuEditRow_Click);

            // columns
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.AddColumn, "Add Column", ContextMenuAddColumn_Click);
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.DeleteColumn, "Delete Column", ContextMenuDeleteColumn_Click);
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.RenameColumn, "Rename Column", ContextMenuRenameColumn_Click);
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.AddIndexColumn, "Add Index Column", ContextMenuAddIndexColumn_Click);
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.Reindex, "Reindex Index Column", ContextMenuReindexColumn_Click);
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.FillColumn, "Fill Column", ContextMenuFillColumn_Click);

            // rows
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.InsertEmptyRow, "Insert Empty Row", ContextMenuInsertEmptyRow_Click);
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.MoveSelectedRowsToBottom, "Move Selected Rows to Bottom", ContextMenuMoveRowsBottom_Click);
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.MoveSelectedRowsToTop, "Move Selected Rows to Top", ContextMenuMoveRowsTop_Click);
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.MoveRowDown, "Move Row Down", ContextMenuMoveRowDown_Click);
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.MoveRowUp, "Move Row Up", ContextMenuMoveRowUp_Click);

            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.DeleteSelectedRows, "Delete Selected Rows", ContextMenuDeleteSelected_Click);
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.InvertSelection, "Invert Row Selection", ContextMenuInvertSelected_Click);

            // whole thang
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.FindReplace, "Find/Replace...", ContextMenuFindReplace_Click);
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.AssignFieldTypes, "Field Types...", ContextMenuFieldTypes_Click);
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.ReanalyzeFieldTypes, "Reanalyze Field Types", ContextMenuReanalyzeTypes_Click);
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.ToggleColumnAutosizing, "Column Autosizing", ContextMenuToggleColumnResizing_Click);
            MakeContextMenuItem(this.ContextMenu, EContextMenuActions.ReportValidation, "Validation Report", ContextMenuReportValidation_Click);
            
            // Subscribers get the finished default menu once, to add or change items before the
            // first popup.
            RaiseContextMenuHandlingEvent(this.ContextMenu, EContextMenuAction.Initialize);

            // Each popup runs the per-item enabling, or disables everything when a subscriber asks
            // it not to continue.
            ContextMenu.Popup += ContextMenu_Popup;
            return ContextMenu;
        }

        /// <summary>
        /// Sets one item's Enabled state from the saved right-click, the grid's read-only flag, its
        /// size, its selection and, for paste items, the clipboard contents.
        /// </summary>
        protected void GenericMenuActivator(MenuItem mi)
        {
            bool bIsColumnValid = LastRightMouseClickColumnValid();
            bool bIsRowValid = LastRightMouseClickRowValid();
            // Unlike bIsRowValid, this accepts rows up to and including the grid's
            // LastValidCopyPasteRow.
            bool bCanPasteIntoRow = LastRightMouseClickColumnValid() && LastRightMouseClick.RowIndex >= 0 && LastRightMouseClick.RowIndex <= Grid.LastValidCopyPasteRow();
            // True only when there is at least one column and at least one active row.
            bool bHasCells = Grid.ColumnCount >= 1 && Grid.ActiveRowCount() >= 1;
            bool bEnabled = true;
            bool bGridWritable = !Grid.ReadOnly;

            // Items whose action has no case below stay enabled.
            switch ((EContextMenuActions)mi.Tag)
            {
                default:
                    break;
                case EContextMenuActions.AddColumn:
                    bEnabled = bGridWritable && bIsColumnValid;
                    break;
                case EContextMenuActions.AddIndexColumn:
                    bEnabled = bGridWritable && bHasCells;
                    bEnabled = bEnabled && !Grid.HasIndexColumn();
                    break;
                case EContextMenuActions.Reindex:
                    bEnabled = bEnabled && Grid.HasIndexColumn();
                    break;
                case EContextMenuActions.ReanalyzeFieldTypes:
                    bEnabled = bGridWritable && bHasCells;
                    break;
                case EContextMenuActions.FindReplace:
                    bEnabled = bHasCells;
                    break;
                case EContextMenuActions.EditRow:
                    bEnabled = bGridWritable && bIsRowValid;
                    break;
                case EContextMenuActions.FillColumn:
                    bEnabled = bGridWritable && bIsColumnValid && bIsRowValid;
                    break;
                case EContextMenuActions.DeleteColumn:
                    bEnabled = bGridWritable && bIsColumnValid;
                    break;
                case EContextMenuActions.InvertSelection:
                    // Inverting a selection does not change the data, so it ignores the read-only
                    // flag. It is available whenever any row is selected.
                    bEnabled = Grid.SelectedRowCount() > 0;
                    break;
                case EContextMenuActions.MoveSelectedRowsToTop:
                case EContextMenuActions.MoveSelectedRowsToBottom:
                case EContextMenuActions.DeleteSelectedRows:
                    bEnabled = bGridWritable && (Grid.SelectedRowCount() > 0);
                    break;

                case EContextMenuActions.CopyCell:
                    bEnabled = bIsColumnValid && bIsRowValid;
                    break;
                case EContextMenuActions.CopyRow:
                    bEnabled = bCanPasteIntoRow;
                    break;
                case EContextMenuActions.CopyColumn:
                    bEnabled = bIsColumnValid;
                    break;
                case EContextMenuActions.PasteCell:
                    bEnabled = bGridWritable && bIsColumnValid && bCanPasteIntoRow;
                    break;
                case EContextMenuActions.PasteRow:
                    bEnabled = bGridWritable && bCanPasteIntoRow;
                    break;
                case EContextMenuActions.PasteColumn:
                    bEnabled = bGridWritable && bIsColumnValid;
                    break;

                case EContextMenuActions.InsertEmptyRow:
                    bEnabled = bGridWritable && bIsRowValid;
                    break;
                case EContextMenuActions.MoveRowDown:
                    // Moving down needs a row after the clicked one. For example, with 5 active
                    // rows, a click on row 3 allows it but a click on row 4 does not.
                    bEnabled = bGridWritable && bIsRowValid && (LastRightMouseClick.RowIndex + 1) < Grid.ActiveRowCount();
                    break;
                case EContextMenuActions.MoveRowUp:
                    bEnabled = bGridWritable && bIsRowValid && LastRightMouseClick.RowIndex > 0;
                    break;
                case EContextMenuActions.ToggleColumnAutosizing:
                    bEnabled = true;
                    // The check mark shows the current autosizing state each time the menu opens.
                    mi.Checked = IsColumnAutoSizeActive();
                    break;
                case EContextMenuActions.ReportValidation:
                    bEnabled = Grid.CellCount() > 0;
                    break;
                case EContextMenuActions.RenameColumn:
                    bEnabled = bGridWritable && bIsColumnValid;
                    break;
            }

            // clipboard stuff is a separate case
            if (bEnabled)
            {
                // Paste items that pass the checks above stay enabled only if the clipboard holds
                // data the grid can read as a non-empty DataList.
                switch ((EContextMenuActions)mi.Tag)
                {
                    case EContextMenuActions.PasteCell:
                    case EContextMenuActions.PasteColumn:
                    case EContextMenuActions.PasteRow:
                        DataList dtCopy = TabbedDataGridView.GetClipboardDataList();
                        bEnabled = ((dtCopy != null) && dtCopy.Count > 0);
                        break;
                }
            }
            mi.Enabled = bEnabled;
        }

        private void ContextMenu_Popup(object sender, System.EventArgs e)
        {
            // The subscriber's answer decides between running every registered callback and
            // disabling all top-level items.
            if (RaiseContextMenuHandlingEvent(this.ContextMenu, EContextMenuAction.Activate))
            {
                // if the derived class doesn't want to customize the context menu, we do it
                foreach (var kvp in ContextMenuDictionary)
                    kvp.Value.Item2(kvp.Value.Item1);
            }
            else
            {
                foreach (MenuItem mi in ContextMenu.MenuItems)
                    mi.Enabled = false;
            }
        }

        private void ContextMenuReportValidation_Click(object sender, EventArgs e)
        {
            int count = Grid.ValidateGrid();
            string msg = "Validated successfully.";
            // count is the number of invalid cells the grid reported. It is shown against the
            // total cell count.
            if (count > 0)
                msg = string.Format("{0} error of {1} cells invalid.", count, Grid.CellCount());
            MessageBox.Show(this, msg, "Grid Validation");
        }

        /// <summary>
        /// These row actions read LastRightMouseClick without checking it again. They rely on the
        /// popup having enabled the item only for a valid row.
        /// </summary>
        private void ContextMenuMoveRowDown_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;
            int ir = LastRightMouseClick.RowIndex;
            Grid.MoveRow(ir, ir + 1);
        }
        private void ContextMenuMoveRowUp_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;
            int ir = LastRightMouseClick.RowIndex;
            Grid.MoveRow(ir, ir - 1);
        }

        private void ContextMenuInsertEmptyRow_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;
            int ir = LastRightMouseClick.RowIndex;
            Grid.InsertRow(ir);
        }

        /// <summary>
        /// The action in Tag picks the paste range: Cell unless the item is PasteRow or
        /// PasteColumn. The clipboard is read again at click time, not taken from the popup check.
        /// </summary>
        private void ContextMenuPasteCells_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;
            MenuItem mi = sender as MenuItem;
            if (mi == null)
                return;
            EContextMenuActions act = (EContextMenuActions)mi.Tag;
            TabbedDataGridView.ERangeCopyPaste rcp = TabbedDataGridView.ERangeCopyPaste.Cell;
            if (act == EContextMenuActions.PasteRow)
                rcp = TabbedDataGridView.ERangeCopyPaste.Row;
            else if (act == EContextMenuActions.PasteColumn)
                rcp = TabbedDataGridView.ERangeCopyPaste.Column;

            DataList dt = TabbedDataGridView.GetClipboardDataList();
            if (dt != null && dt.Count > 0)
            {
                Grid.PasteCellData(rcp, LastRightMouseClick.ColumnIndex, LastRightMouseClick.RowIndex, dt);
            }
        }

        private void ContextMenuCopyCells_Click(object sender, EventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi == null)
                return;
            EContextMenuActions act = (EContextMenuActions)mi.Tag;
            TabbedDataGridView.ERangeCopyPaste rcp = TabbedDataGridView.ERangeCopyPaste.Cell;
            if (act == EContextMenuActions.CopyRow)
                rcp = TabbedDataGridView.ERangeCopyPaste.Row;
            else if (act == EContextMenuActions.CopyColumn)
                rcp = TabbedDataGridView.ERangeCopyPaste.Column;
            // The grid returns the values of the chosen cell, row or column. A null result leaves
            // the clipboard untouched.
            List<string> dt = Grid.CopyCellData(rcp, LastRightMouseClick.ColumnIndex, LastRightMouseClick.RowIndex);
            if(dt!=null)
            {
                try
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < dt.Count; i++)
                    {
                        string s = dt[i];
                        if (i > 0)
                        {
                            // Column values are joined with newlines and row values with tabs. For
                            // example, values a, b and c copy as "a\tb\tc" for a row and as
                            // "a\nb\nc" for a column.
                            sb.Append((rcp == TabbedDataGridView.ERangeCopyPaste.Column) ? '\n' : '\t');
                        }
                        sb.Append(s);
                    }
                    // An empty result clears the clipboard instead, because Clipboard.SetText
                    // rejects an empty string.
                    if(String.IsNullOrEmpty(sb.ToString()))
                        Clipboard.Clear();
                    else
                        Clipboard.SetText(sb.ToString());
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Copy Failed");
                }
            }
        }


        /// <summary>
        /// Flips autosizing, then sets the check mark from the state that resulted.
        /// </summary>
        private void ContextMenuToggleColumnResizing_Click(object sender, EventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            EnableColumnAutosizing(!IsColumnAutoSizeActive());
            mi.Checked = IsColumnAutoSizeActive();
        }
        private void ContextMenuAddIndexColumn_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;
            if (Grid.HasIndexColumn())
                return;
            // The index column goes at the right-clicked column, or at column 0 when no column is
            // recorded.
            int i = LastRightMouseClickColumnValid() ? LastRightMouseClick.ColumnIndex : 0;
            AddIndexColumn(i);
        }
        private void ContextMenuReindexColumn_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;
            if (!Grid.HasIndexColumn())
                return;
            Reindex();
        }
        private void ContextMenuInvertSelected_Click(object sender, EventArgs e)
        {
            // note invert doesn't matter if read-only
            Grid.InvertRowSelection();
        }
        private void ContextMenuDeleteSelected_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;
            Grid.DeleteSelectedRows();
        }
        private void ContextMenuMoveRowsTop_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;
            Grid.MoveSelectedRows(true);
        }
        private void ContextMenuMoveRowsBottom_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;
            Grid.MoveSelectedRows(false);
        }
        private void ContextMenuFillColumn_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;

            // FillColumn checks the saved right-click again. This check keeps a click without one
            // from reaching it.
            if (LastRightMouseClickValid())
                FillColumn();
        }
        private void ContextMenuReanalyzeTypes_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;
            ReanalyzeFieldTypes();
        }
        private void ContextMenuEditRow_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;
            if (LastRightMouseClickRowValid())
                PerformRowEdit(LastRightMouseClick.RowIndex);
        }
        private void ContextMenuRenameColumn_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;
            if (LastRightMouseClickColumnValid())
                RenameColumn();
        }
        private void ContextMenuFindReplace_Click(object sender, EventArgs e)
        {
            ShowFindReplace();
        }

        private void ContextMenuDeleteColumn_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;
            if (LastRightMouseClick == null)
                return;
            Grid.Columns.RemoveAt(LastRightMouseClick.ColumnIndex);
        }

        private void ContextMenuAddColumn_Click(object sender, EventArgs e)
        {
            if (Grid.ReadOnly)
                return;
            // With no right-click recorded, iColAfter is -1, so the new column is inserted at
            // index 0. Otherwise it goes right after the clicked column.
            int iColAfter = (LastRightMouseClick != null) ? LastRightMouseClick.ColumnIndex : -1;
            var col = new DataGridViewTextBoxColumn();
            col.Name = string.Format("Field {0}", AddedColumnIndex++);
            // The insert runs inside AddColumnsUnsized, which the grid provides for adding
            // columns.
            Grid.AddColumnsUnsized(() => Grid.Columns.Insert(iColAfter + 1, col));
        }
        private void ContextMenuFieldTypes_Click(object sender, EventArgs e)
        {
            ShowFieldTypesDialog();
        }

        /// <summary>
        /// components is released only when it exists and Dispose was called with disposing true.
        /// The base class then disposes the hosted grid along with its other child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvGrid = new TabbedControls.TabbedDataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvGrid
            // 
            this.dgvGrid.AllowUserToOrderColumns = true;
            this.dgvGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvGrid.Location = new System.Drawing.Point(0, 0);
            this.dgvGrid.Name = "dgvGrid";
            this.dgvGrid.RowTemplate.Height = 28;
            this.dgvGrid.Size = new System.Drawing.Size(815, 531);
            this.dgvGrid.TabIndex = 0;
            // 
            // TabbedGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvGrid);
            this.Name = "TabbedGrid";
            this.Size = new System.Drawing.Size(815, 531);
            ((System.ComponentModel.ISupportInitialize)(this.dgvGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
