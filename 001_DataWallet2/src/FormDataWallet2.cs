/*
 * Main window of a wallet editor. A tree on the left holds one anchor node per open wallet, with
 * one child node per dataset, and a tabbed grid on the right shows the dataset whose node is
 * selected. Selecting a node runs ReselectTreeView, which writes the grid's pending edits back
 * into the dataset shown before (pushing a recovery snapshot first) and then loads the new one.
 * Save, print and export first copy the tree's dataset order and membership back into the wallet's
 * document. Most actions end in HandleActivation, which recomputes menu, button and status-bar
 * state from the selection and the configuration held by DataWallet2Main; a timer also polls for
 * file names handed over by another instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;

using GWConfig=ZenraTra.Config;
using FileHistoryList=ZenraTra.General.FileHistoryList;
using TabbedDataHandler;
using TabbedControls;
using ZenraTra.Forms;
using ZenraTra.General;
using ExcelHandler;
using TabbedPrint;
using ZenraTra.Config;
using System.Security.Policy;

#nullable enable

namespace DataWallet2
{
    public partial class FormDataWallet2 : Form
    {
        #region Constructor
        /// <summary>
        /// Puts every nullable helper property in its empty state, then calls PrepareForZooming
        /// before InitializeComponent. The zoom handlers are therefore subscribed before any
        /// control exists, and the designer's own AutoScaleMode assignment runs afterwards with the
        /// same value.
        /// </summary>
        public FormDataWallet2()
        {
            FindReplaceForm = null;
            // The stack is the dataset clipboard for the tree's Cut, Copy and Paste items. Paste
            // pops, so the most recently cut or copied dataset comes out first, and each entry can
            // be pasted only once.
            DatasetStack = new Stack<NamedDataset>();

            GridContextMenuItemBrowse = GridContextMenuItemRecover = GridContextMenuItemGenPassword = null;
            this.PrintSettings = null;

            this.TrayIcon = null;
            this.ProgramInitialTitle = null;
            this.AreDocumentTypesRegistered = false;
            this.TrayIconContextMenu = null;

            this.FindReplaceOperationActive = false;

            this.PrepareForZooming();

            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reentry counter for HandleTimer. It goes up on entry and down on exit, and only the call
        /// that finds it at zero does any work.
        /// </summary>
        private int cTimerEntries;
        /// <summary>
        /// Every read goes through DataWallet2Main.CurrentConfiguration, so a configuration
        /// replaced there by LoadConfiguration is picked up here without further steps.
        /// </summary>
        private Configurator CurrentConfiguration => DataWallet2Main.CurrentConfiguration;
        private TreeView TheTreeView => tvSets;
        private Stack<NamedDataset> DatasetStack { get; set; }
        /// <summary>
        /// The four grid context-menu items stay null until InstallGridContextMenuItems runs on the
        /// grid's first context-menu event, so code that reaches them before that point gets null.
        /// </summary>
        private MenuItem? GridContextMenuItemBrowse { get; set; }
        private MenuItem? GridContextMenuItemGenPassword { get; set; }
        private MenuItem? GridContextMenuItemCurrentDate { get; set; }
        private MenuItem? GridContextMenuItemRecover { get; set; }
        /// <summary>
        /// Created lazily by GetPageSettings and then kept for the session. Only its Landscape flag
        /// is copied into and out of the configuration.
        /// </summary>
        private PageSettings? PrintSettings { get; set; }
        private NotifyIcon? TrayIcon { get; set; }
        /// <summary>
        /// Window caption as set by the designer, captured in HandleLoad before UpdateStatus starts
        /// rewriting Text; UpdateStatus uses it as the fixed prefix of every caption it builds.
        /// </summary>
        private string? ProgramInitialTitle { get; set; }
        /// <summary>
        /// Cached result of the registrar's check. HandleLoad sets it and RegisterDocumentTypes
        /// refreshes it, and HandleActivation uses it to show exactly one of the Register and
        /// Deregister menu items.
        /// </summary>
        private bool AreDocumentTypesRegistered { get; set; }
        private ContextMenu? TrayIconContextMenu { get; set; }
        /// <summary>
        /// True only while ProcessFindReplace runs. It is cleared in a finally block, so an
        /// exception during a search still leaves it false.
        /// </summary>
        private bool FindReplaceOperationActive { get; set; }
        #endregion

        #region Main Code
        /// <summary>
        /// Sets the enabled and visible state of every menu item and button from the current
        /// selection and configuration, then refreshes the status bar. It is called after almost
        /// every action, so it must stay cheap and have no side effects beyond the UI state and the
        /// file history, whose missing files the rebuilt Open Recent list drops.
        /// </summary>
        private void HandleActivation()
        {
            // The Test and Save Unencrypted items are shown and enabled only when
            // DataWallet2Main.Testing is set.
            menuOptionsTest.Enabled = menuOptionsTest.Visible = DataWallet2Main.Testing;
            menuFileSaveUnencrypted.Visible = menuFileSaveUnencrypted.Enabled = DataWallet2Main.Testing;

            // The recent-file status is computed once here and used both for the Open Recent item
            // and for the favorite toolbar button further down.
            ERecentFileStatus erfs = MostRecentFileStatus();
            TreeNode? tndSel = GetSelectedAnchorNode();

            // Open Most Recent is enabled only for NotOpen: a last file is remembered and no
            // wallet in the tree has that path.
            menuFileOpenRecent.Enabled = (erfs == ERecentFileStatus.NotOpen);

            menuFileOpenRecent.Text = CurrentConfiguration.FavoriteFileSet ?
                "Open Favorite" : "Open Recent";
            // Saves and opens add to the history, so its list is rebuilt here.
            HandleFileHistoryMenu();

            // tndSel is the wallet node even when a dataset is selected, so Save and Save As are
            // available whenever anything is selected in the tree.
            menuFileSave.Enabled = menuFileSaveAs.Enabled = (tndSel != null);
            tsbutnSave.Enabled = menuFileSave.Enabled;

            menuActionsFindReplace.Enabled = TheTreeView.Nodes.Count > 0;

            // Without Excel both Excel items are hidden. With it, import is always enabled because
            // it creates a new wallet, while export needs a selected wallet.
            if (!DataWallet2Main.IsExcelInstalled)
                menuActionsExcelImport.Visible = menuActionsExportExcel.Visible = false;
            else
            {
                menuActionsExportExcel.Enabled = (tndSel != null);
                menuActionsExcelImport.Enabled = true;
            }

            menuOptionsDeregDocTypes.Visible = menuOptionsDeregDocTypes.Enabled = AreDocumentTypesRegistered;
            menuOptionsRegDocTypes.Visible = menuOptionsRegDocTypes.Enabled = !AreDocumentTypesRegistered;

            // Find/Replace and its toolbar button need a selected wallet that has at least one
            // dataset node to search.
            menuActionsFindReplace.Enabled = (tndSel != null && tndSel.Nodes.Count > 0);
            tsbutnFind.Enabled = menuActionsFindReplace.Enabled;

            ENodeType etSel = GetSelectedNodeType();

            tsbutnAdmin.Visible = DataWallet2Main.HaveAdministratorPrivilege;

            // Find in Dataset works on the single grid, so it needs a dataset node; Close accepts
            // either kind of node.
            tsbutnFindInDataset.Enabled = (etSel == ENodeType.Dataset);
            tsbutnClose.Enabled = (etSel != ENodeType.None);
            // Exactly one of the Hide Menu and Show Menu buttons is visible and enabled, whichever
            // matches the menu bar's current visibility.
            tsbutnMenuHide.Enabled = tsbutnMenuHide.Visible = menuMain.Visible;
            tsbutnMenuShow.Enabled = tsbutnMenuShow.Visible = !menuMain.Visible;

            menuFileClose.Enabled = (etSel != ENodeType.None);
            tsbutnSettings.Enabled = true;

            // The favorite button needs a remembered path that is not already open in the tree.
            // Its tooltip names the path when enabled and falls back to a generic text otherwise.
            tsbutnFavorite.Enabled = !String.IsNullOrEmpty(CurrentConfiguration.LastFileLoaded) &&
                (erfs != ERecentFileStatus.AlreadyOpen);
            tsbutnFavorite.ToolTipText = tsbutnFavorite.Enabled ?
                $"Open '{CurrentConfiguration.LastFileLoaded}''" : "Open Most Recent or Favorite File";

            menuActionsImportText.Enabled = (tndSel != null);
            menuActionsExportText.Enabled = (etSel == ENodeType.Dataset);

            tsbutnTextExport.Enabled = menuActionsExportText.Enabled;
            tsbutnTextImport.Enabled = menuActionsImportText.Enabled;

            // Follows the rule in CurrentGridNodeHasRecoveries: there are unsaved grid edits, or
            // more than the baseline snapshot exists.
            tsbutnRecover.Enabled = CurrentGridNodeHasRecoveries(out _);

            // Print and Print Preview from the menu need a dataset node, although HandlePrint
            // itself can also print a whole wallet.
            menuFilePrintPreview.Enabled = (etSel == ENodeType.Dataset);
            menuFilePrint.Enabled = (etSel == ENodeType.Dataset);
            menuFilePageSetup.Enabled = true;

            menuOptionsMinimizeTrayIcon.Checked = CurrentConfiguration.MinimizeToTrayIcon;
            menuOptionsEditPatterns.Visible = CurrentConfiguration.AdvancedMode;

            menuOptionsAdvancedMode.Checked = CurrentConfiguration.AdvancedMode;

            // Runs last so the status bar and caption reflect the same selection the menus were
            // just computed from.
            UpdateStatus();
        }
        /// <summary>
        /// Flips the advanced-mode flag, then shows or hides the grid's EditPatternField and
        /// LinkTag menu items. HandleActivation then updates the Edit Pattern Fields menu
        /// visibility and the check mark.
        /// </summary>
        private void ToggleAdvancedMode()
        {
            CurrentConfiguration.AdvancedMode = !CurrentConfiguration.AdvancedMode;
            ToggleAdvancedModeContextMenuItems();
            HandleActivation();
        }
        private void HandleToggleMenu(bool bShow)
        {
            // Kept here, as menuMain.Visible also reads false while the form is hidden to the tray.
            CurrentConfiguration.MainMenuVisible = menuMain.Visible = bShow;
            HandleActivation();
        }
        /// <summary>
        /// Load-time setup. The configuration is loaded first because the steps after it read
        /// fonts, colors, sort rules, password parameters, menu visibility and the tray option from
        /// it.
        /// </summary>
        private void HandleLoad()
        {
            DataWallet2Main.LoadConfiguration();
            SetConfigurationParameters();

            // Must be captured before HandleActivation, whose UpdateStatus call replaces Text with
            // the prefix plus wallet and dataset names.
            ProgramInitialTitle = this.Text;
            PopulateWebBrowserMenu();

            SetPasswordParametersFromConfiguration();
            // These TabbedGrid events are static, so any grid raising them reaches this form. The
            // handlers refresh activation or show and hide the find/replace window.
            TabbedGrid.TabbedGridActivatedEvent += TabbedGrid_TabbedGridActivatedEvent;
            TabbedGrid.ActivateFindReplaceEvent += TabbedGrid_ActivateFindReplaceEvent;
            TabbedGrid.TabbedGridChangedEvent += TabbedGrid_TabbedGridChangedEvent;
            TheGrid.ContextMenuHandlingEvent += TheGrid_ContextMenuHandlingEvent;

            // Restores the menu bar's visibility from the last session; HandleToggleMenu also
            // writes the value back into the configuration.
            HandleToggleMenu(CurrentConfiguration.MainMenuVisible);

            DW2DocumentRegistrar registrar = new DW2DocumentRegistrar();
            // Checked once at load; afterwards only RegisterDocumentTypes queries the registrar
            // again.
            AreDocumentTypesRegistered= registrar.DocumentsRegistered();

            // The tray icon exists only while the option is on; HandleTrayIconClick creates or
            // disposes it when the option is toggled.
            if (CurrentConfiguration.MinimizeToTrayIcon)
                    InitializeTrayIcon();

            SetColors();

            menuOptionsIgnoreHashes.Checked = CurrentConfiguration.IgnoreStoredPasswordHashes;

            // With an empty tree this clears the grid, disables its context menu and leaves
            // CurrentGridNode null.
            ReselectTreeView();
            // The timer is started only after setup, so HandleTimer's file opens run against a
            // fully prepared form. The designer sets its interval to 500 ms.
            timerMain.Enabled = true;

            HandleActivation();
        }
        /// <summary>
        /// Pushes sort and tree-font preferences into static settings of the grid library, so they
        /// apply to every grid, not only this one. Runs at load and again after the Settings dialog
        /// is accepted.
        /// </summary>
        private void SetConfigurationParameters()
        {
            TabbedDataHandler.FieldTypeBase.StringSortOverride =
                CurrentConfiguration.SortStringsCaseInsensitive ?
                FieldTypeBase.ESortOverride.IgnoreCase :
                FieldTypeBase.ESortOverride.CaseSensitive;

            TabbedDataGridView.SortByFieldType = CurrentConfiguration.SortFieldsByType;

            TheTreeView.Font = CurrentConfiguration.FontHelperTree.GetFont();

        }
        /// <summary>
        /// Applies the colors stored as known-color values. Grid colors are set through static
        /// SetUserKnownColor calls, except the selection foreground, which is set on this grid's
        /// instance.
        /// </summary>
        private void SetColors()
        {
            TheTreeView.ForeColor = Color.FromKnownColor(CurrentConfiguration.TreeForeroundColor);
            TheTreeView.BackColor = Color.FromKnownColor(CurrentConfiguration.TreeBackroundColor);

            TabbedDataGridView.SetUserKnownColor(TabbedDataGridView.EUserColor.Background, CurrentConfiguration.GridBackgroundKnownColor);
            TabbedDataGridView.SetUserKnownColor(TabbedDataGridView.EUserColor.Foreground, CurrentConfiguration.GridForegroundKnownColor);
            TabbedDataGridView.SetUserKnownColor(TabbedDataGridView.EUserColor.HeaderForeColor, CurrentConfiguration.GridHeaderForegroundKnownColor);
            TabbedDataGridView.SetUserKnownColor(TabbedDataGridView.EUserColor.HeaderBackColor, CurrentConfiguration.GridHeaderBackgroundKnownColor);
            TabbedDataGridView.SetUserKnownColor(TabbedDataGridView.EUserColor.Warning, CurrentConfiguration.GridCellWarningKnownColor);
            TabbedDataGridView.SetUserKnownColor(TabbedDataGridView.EUserColor.Error, CurrentConfiguration.GridCellErrorKnownColor);
            TabbedDataGridView.SetUserKnownColor(TabbedDataGridView.EUserColor.SelectionBackground, CurrentConfiguration.GridSelectionBackgroundColor);
            this.TheGrid.Grid.SetUserColor(TabbedDataGridView.EUserColor.SelectionForeground, CurrentConfiguration.GridSelectionForegroundColor);

            TheGrid.Grid.DefaultCellStyle.Font = CurrentConfiguration.FontHelperGrid.GetFont();
            TheGrid.Grid.ColumnHeadersDefaultCellStyle.Font = CurrentConfiguration.FontHelperGrid.GetFont();

            // Must follow the tree color assignment: ApplyDatasetNodeColor copies the tree's
            // BackColor and ForeColor onto nodes that are not read-only.
            ApplyAllNodeColors();
        }
        /// <summary>
        /// Runs once the form is visible. The stored size and position are restored first, then the
        /// EULA is checked; on decline Close runs, and FormClosing still passes through
        /// HandleClosing.
        /// </summary>
        private void HandleShown()
        {
            SetFormSizeLocation();

            if (!VerifyEULA())
                this.Close();
            else
            {
                // Registration prompt and command-line open happen only after the EULA is
                // accepted.
                CheckRegistrationDesired();
                ProcessCommandLine();
            }
            // Rebuilt after any command-line open, so the file just opened drops out of the Open
            // Recent list.
            HandleFileHistoryMenu();
            HandleActivation();
        }
        /// <summary>
        /// Returns false to cancel the close. FinishApplication runs only when closing goes ahead,
        /// so declining the prompt leaves the configuration unsaved until the next attempt.
        /// </summary>
        private bool HandleClosing()
        {
            // AnyAnchorsDirty also counts unsaved grid edits for the dataset on screen, not only
            // the dirty flags.
            bool bContinue = !AnyAnchorsDirty();

            if (!bContinue)
                bContinue = DataWallet2Main.YesNoQuestion(
                    "Some documents should be saved first.  Continue anyway?", "Documents Changed");

            if (bContinue)
                FinishApplication();

            return bContinue;
        }
        /// <summary>
        /// Copies window layout, password options and prior searches into the configuration (menu
        /// visibility is kept there by HandleToggleMenu), then saves it. The tray icon is disposed
        /// last.
        /// </summary>
        private void FinishApplication()
        {
            // CaptureFormSizeLocation records nothing unless the window is in the Normal state, so
            // a minimized or maximized exit keeps the last normal bounds stored.
            CaptureFormSizeLocation();

            StorePasswordParametersIntoConfiguration();

            // Prior searches come from FormFindReplace's static store, which ShowFindReplaceForm
            // seeded from the configuration.
            CurrentConfiguration.PriorSearches = FormFindReplace.GetPriorSearches();
            if (!DataWallet2Main.SaveConfiguration(out string sMsg))
                MessageBox.Show(this, sMsg, "Error Saving Configuration");

            // The tray icon is disposed even when saving the configuration failed and an error box
            // was shown.
            DisposeTrayIcon();
        }
        private void HandleHelpAbout()
        {
            using (FormAbout frm = new FormAbout())
                frm.ShowDialog(this);
        }
        /// <summary>
        /// The sample-wallet submenu is built on the first opening of Help and kept; later openings
        /// return at once, so the list is not refreshed during the session.
        /// </summary>
        private void HandleSampleWalletsOpening()
        {
            if (menuHelpLoadSampleWallet.DropDownItems.Count > 0)
                return;

            // Each item shows the file name without extension and keeps the full path in Tag for
            // SampleWalletClick.
            IEnumerable<string> walletPaths = Configurator.SampleWallets();
            foreach (string wp in walletPaths)
            {
                var item = new ToolStripMenuItem(Path.GetFileNameWithoutExtension(wp));
                item.Tag = wp;
                item.Click += SampleWalletClick;
                menuHelpLoadSampleWallet.DropDownItems.Add(item);
            }
        }
        /// <summary>
        /// Opens a sample wallet with its known password, then detaches it from its file.
        /// </summary>
        private void SampleWalletClick(Object? sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem ts))
                return;
            if (!(ts.Tag is string walletPath))
                return;
            if (HandleFileOpen(walletPath, Configurator.SampleWalletPassword))
            {
                var anchor = SelectedAnchor();
                if (anchor != null)
                {
                    // Clearing the path and password and marking the wallet dirty means Save
                    // treats it as new: PerformFileSave sees an empty password, asks for a new one
                    // and forces the Save As dialog, so the sample file is not overwritten.
                    anchor.FileNamePath = null;
                    anchor.TheDocument.Password = null;
                    anchor.TheDocument.Dirty = true;
                }
            }
        }
        /// <summary>
        /// On OK the new settings are applied, and ReloadCurrentGrid writes pending edits back
        /// before reloading, so sorting, fonts and colors show at once without losing edits.
        /// </summary>
        private void HandleSettings()
        {
            using (FormSettings form = new FormSettings())
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    SetConfigurationParameters();
                    SetColors();
                    ReloadCurrentGrid();
                }
        }
        /// <summary>
        /// On OK the edited patterns replace the static TabbedField.CurrentDynamicFields and the
        /// grid is reloaded to apply them. Links clicked in the dialog open through LaunchBrowser,
        /// that is, in the configured browser.
        /// </summary>
        private void HandleEditPatternFields()
        {
            using (var form = new FormRegExField(TabbedField.CurrentDynamicFields))
            {
                // The handler is attached to the dialog instance only, which is disposed at the
                // end of the using block.
                form.BrowseUrlEvent += LaunchBrowser;
                if (form.ShowDialog(this) ==DialogResult.OK)
                {
                    TabbedField.CurrentDynamicFields = form.Patterns;
                    ReloadCurrentGrid();
                }
            }
        }
        /// <summary>
        /// Toggles the favorite. The check mark comes from HandleTreeContextMenuOpening, which sets
        /// it when the favorite path equals the clicked wallet's path.
        /// </summary>
        private void HandleSetFavoriteFile()
        {
            // Unsetting clears only the flag; LastFileLoaded keeps the path, so Open Most Recent
            // still uses it.
            if (ctxmnuSetFavorite.Checked)
                CurrentConfiguration.FavoriteFileSet = false;
            else
            {
                DocumentAnchor? da = SelectedAnchor();
                // A wallet never saved has no path to remember.
                if (da == null || string.IsNullOrEmpty(da.FileNamePath))
                    return;

                // The favorite is stored in the same LastFileLoaded slot that Open Most Recent
                // reads.
                CurrentConfiguration.LastFileLoaded = da.FileNamePath;
                CurrentConfiguration.FavoriteFileSet = true;
            }

            HandleActivation();
        }
        private void HandleFileHistoryMenu()
        {
            LoadHistoryMenu(menuFileOpenRecentFile, CurrentConfiguration.ListFileHistory);
        }
        /// <summary>
        /// Rebuilds a history submenu from scratch after Prune. The parent is enabled when the
        /// pruned list is not empty, but entries already open in the tree or missing on disk are
        /// skipped. For example, three history entries with one open and one deleted give an
        /// enabled submenu with one item; a list whose files are all open gives an enabled but
        /// empty submenu.
        /// </summary>
        private void LoadHistoryMenu(ToolStripMenuItem mnuParent, FileHistoryList flist)
        {
            mnuParent.DropDownItems.Clear();
            flist.Prune();

            if ((mnuParent.Enabled = flist.Count > 0))
                foreach (var fn in flist)
                {
                    // IsDocumentLoaded compares paths case-insensitively, so a history entry
                    // differing only in letter case from an open wallet is skipped too.
                    if (IsDocumentLoaded(fn, out TreeNode? _))
                        continue;

                    if (!File.Exists(fn))
                        continue;

                    var item = new ToolStripMenuItem(fn);
                    item.Tag = fn;
                    item.ToolTipText = fn;
                    item.Click += HistoryFileClick;
                    mnuParent.DropDownItems.Add(item);
                }

        }
        /// <summary>
        /// The path comes from the item's Tag. A Tag that is not a string gives null, and
        /// HandleFileOpen then shows the Open dialog instead.
        /// </summary>
        private void HistoryFileClick(Object? sender, EventArgs e)
        {
            if (sender is not ToolStripMenuItem item)
                return;

            string? fn = item.Tag as string;

            Trace.WriteLine(fn);
            // No password is passed, so HandleFileOpen prompts for one when the file is in the
            // compressed format.
            HandleFileOpen(fn);
        }
        private void HandleExit()
        {
            this.Close();
        }
        /// <summary>
        /// The first argument is the wallet path and the optional second one its password. With a
        /// password no prompt is shown; further arguments are ignored.
        /// </summary>
        private void ProcessCommandLine()
        {
            if (DataWallet2Main.CommandLineArguments.Length == 0)
                return;

            string sfn = DataWallet2Main.CommandLineArguments[0];
            string? sPassword = null;

            if (DataWallet2Main.CommandLineArguments.Length > 1)
                sPassword = DataWallet2Main.CommandLineArguments[1];

            HandleFileOpen(sfn, sPassword);
        }
        /// <summary>
        /// Builds the three status labels and the caption. The left label shows the dataset with
        /// its column and active-row counts, a read-only marker and its last update, or the wallet
        /// name and update when a wallet node is selected; an asterisk marks unsaved changes.
        /// </summary>
        private void UpdateStatus()
        {
            string sCenter = "<no file>";
            NamedDataset? nd = null;

            if (TheTreeView.SelectedNode != null)
                nd = DatasetFromTreeNode(TheTreeView.SelectedNode, true);

            string? sLeft = null;
            bool bDirty = false;

            if (nd != null)
            {
                // The dataset's own flag and the grid's pending edits both count, since edits
                // reach the dataset only when SaveUpdatedDatasetGridIf runs.
                bDirty = nd.IsDirty || TheGrid.IsDirty;
                sLeft = $"{nd.Name} ({TheGrid.Grid.ColumnCount},{TheGrid.Grid.ActiveRowCount()})" +
                      $"{(TheGrid.Grid.ReadOnly ? " [Read Only]" : string.Empty)}, {nd.LastUpdated}";
            }

            DocumentAnchor? da = SelectedAnchor();

            if (da != null)
            {
                // Any dirty dataset in the wallet, or the wallet flag, marks the status too, so
                // switching datasets inside a changed wallet keeps the asterisk.
                bDirty |= AnchorHasDirtyDatasets(da);
                if (sLeft == null)
                    sLeft = $"{da.TheDocument.PrettyName}, {da.TheDocument.LastUpdated}";

                // The center label shows the wallet's file path shortened to fit the label, and
                // keeps "<no file>" when nothing is selected.
                sCenter = DisplayHelpers.TruncatePathText(statusLabelCenter, da.FileNamePath);
            }

            statusLabelLeft.Text = $"{(bDirty ? "* " : string.Empty)}{sLeft}";
            statusLabelCenter.Text = sCenter;
            statusLabelRight.Text = GetMemoryUsage();

            // Caption = initial title + wallet safe name + "*" when dirty + ", dataset". With the
            // initial title "DataWallet2: ", a dirty wallet whose safe name is Home and a dataset
            // named Banks give "DataWallet2: Home*, Banks".
            StringBuilder sbTitle = new StringBuilder();
            sbTitle.Append(this.ProgramInitialTitle);

            if (da != null)
            {
                sbTitle.Append($"{da.TheDocument.GetSafeName(true)}{(bDirty ? "*" : string.Empty)}");
                if (nd != null)
                    sbTitle.Append($", {nd.Name}");
            }

            this.Text = sbTitle.ToString();
        }
        private string GetMemoryUsage()
        {
            return string.Empty;
        }
        /// <summary>
        /// Returns whether the EULA is accepted. The answer is stored in the configuration, which
        /// is written at exit by FinishApplication.
        /// </summary>
        protected bool VerifyEULA()
        {
            bool bAccept = false;

            try
            {

                Configurator.EEULAState et = CurrentConfiguration.EulaState;
                switch (et)
                {
                    // A previous decline asks again, the same as a first run.
                    case Configurator.EEULAState.Ask:
                    case Configurator.EEULAState.Decline:
                        // Called from HandleShown, so the form is shown before it becomes the
                        // owner of the modal dialog.
                        Show();
                        var form = new FormEula();
                        var result = form.ShowDialog(this);
                        form.Dispose();

                        if (result == DialogResult.OK)
                        {
                            CurrentConfiguration.EulaState = Configurator.EEULAState.Accept;
                        }
                        else
                        {
                            CurrentConfiguration.EulaState = Configurator.EEULAState.Decline;
                        }

                        bAccept = (CurrentConfiguration.EulaState == Configurator.EEULAState.Accept);
                        break;
                    // An accepted EULA is not shown again.
                    case Configurator.EEULAState.Accept:
                        bAccept = true;
                        break;
                    // Any other state returns false, so the form closes.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // An exception while showing or storing the answer is reported and counts as a
                // decline.
                MessageBox.Show(this, ex.Message, "End User License Agreement");
                bAccept = false;
            }

            return bAccept;
        }

        #endregion

        #region Feature Code
        /// <summary>
        /// Registers or deregisters the document types, elevating if needed, and afterwards
        /// re-reads the real state whatever the outcome.
        /// </summary>
        private void RegisterDocumentTypes(bool bRegister)
        {
            // The XOR is false when the request matches the current state: registering when
            // already registered, or deregistering when not registered. Either case returns
            // without doing anything.
            if (!(bRegister ^ AreDocumentTypesRegistered))
                return;

            DW2DocumentRegistrar registrar = new DW2DocumentRegistrar();
            string? sMessage = null;

            // With administrator rights the registrar runs in-process; otherwise a second,
            // elevated copy of the program does it. A success resets the message to null, so only
            // failures are shown.
            if (DataWallet2Main.HaveAdministratorPrivilege)
            {
                if (registrar.PerformDocumentRegistration(bRegister, out sMessage))
                    sMessage = null;
            }
            else if (ReLaunchAsAdminForRegistration(bRegister, out sMessage))
                sMessage = null;

            if (sMessage != null)
                MessageBox.Show(this, sMessage, "Document Registration Error");

            // Queried again rather than assumed, so a partial or refused elevation leaves the flag
            // matching the system.
            AreDocumentTypesRegistered = registrar.DocumentsRegistered();
            HandleActivation();
        }
        /// <summary>
        /// Starts the program again with the register or deregister option and the "runas" verb,
        /// then waits for that process. Returns true only when no error message was set.
        /// </summary>
        private bool ReLaunchAsAdminForRegistration(bool bRegister, out string? sMsg)
        {
            sMsg = null;
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                // The "runas" verb takes effect only through the shell, so UseShellExecute must be
                // true.
                startInfo.UseShellExecute = true;
                startInfo.WorkingDirectory = Environment.CurrentDirectory;
                // The entry assembly's CodeBase is given as the file to run, in the URI form that
                // property returns.
                startInfo.FileName = System.Reflection.Assembly.GetEntryAssembly()?.CodeBase;
                startInfo.UseShellExecute = true;
                startInfo.Arguments = bRegister ? DataWallet2Main.OptionRegister :
                    DataWallet2Main.OptionDeregister;
                startInfo.Verb = "runas";
                Process? proc = Process.Start(startInfo);
                if (proc == null)
                    sMsg = "Unable to create process";
                else
                {
                    // Blocks the UI thread until the elevated copy exits. An exit code above zero
                    // counts as failure; zero or a negative code counts as success.
                    proc.WaitForExit();
                    sMsg = proc.ExitCode > 0 ? "De/registration failed" : null;
                }
            }
            catch (Exception ex)
            {
                // A refused elevation prompt surfaces as an exception from Process.Start, and its
                // message is returned to be shown.
                sMsg = ex.Message;
            }
            return sMsg == null;
        }

        /// <summary>
        /// Windows message and system-command identifiers checked in WndProc: the system command
        /// message, its close command, and the close message.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_CLOSE = 0xF060;
        private const int WM_CLOSE = 0x0010;
        // Mono answers a close request with SC_CLOSE and then a WM_CLOSE of its own; after a
        // trapped SC_CLOSE that WM_CLOSE is dropped too.
        private bool bDropNextClose = false;

        // This code is easier than fooling with the WM_NOTIFY code
        // Otherwise we would have to include Windows32 functionality
        protected override void WndProc(ref Message m)
        {
            // Every message reaches the base window procedure unless one of the two branches below
            // traps it.
            bool bDoBase = true;

            // Trap the close button so we can minimize to the tray
            //  when the option is set
            if (m.Msg == WM_SYSCOMMAND && CurrentConfiguration != null && CurrentConfiguration.MinimizeToTrayIcon)
            {
                // The title-bar close button and Alt+F4 arrive as SC_CLOSE and only hide the
                // window here. Exit from the menu, toolbar or tray calls Close, which sends
                // WM_CLOSE instead, so those still end the program.
                if (m.WParam.ToInt32() == SC_CLOSE)
                {
                    this.Hide();
                    // The tray icon exists here because it is created whenever MinimizeToTrayIcon
                    // is turned on, at load or by the menu toggle.
                    TrayIcon.Visible = true;
                    bDoBase = false;
                    // Type.GetType("Mono.Runtime") is non-null only when running on Mono, so the
                    // extra WM_CLOSE is dropped only there.
                    bDropNextClose = Type.GetType("Mono.Runtime") != null;
                }
            }
            else if (m.Msg == WM_CLOSE && bDropNextClose)
                bDoBase = bDropNextClose = false;

            // Skipping the base call is what turns the trapped close into a hide.
            if (bDoBase)
                base.WndProc(ref m);
        }

        /// <summary>
        /// Stored in the tray menu items' Tag so that FindTrayIconMenuItem can look them up by
        /// action rather than by position.
        /// </summary>
        private enum ETrayIconActions { None, Show, Hide, Exit };
        /// <summary>
        /// Hides the icon so it leaves the notification area, detaches the menu and icon, disposes
        /// both, and nulls the property. A second call finds null and returns.
        /// </summary>
        private void DisposeTrayIcon()
        {
            if (TrayIcon == null)
                return;
            TrayIcon.Visible = false;
            TrayIcon.ContextMenu = null;
            // The Icon image is detached from the NotifyIcon before both are disposed, so each is
            // disposed separately.
            Icon? ico = TrayIcon.Icon;
            TrayIcon.Icon = null;

            if (ico != null)
                ico.Dispose();

            TrayIcon.Dispose();
            TrayIcon = null;
        }
        /// <summary>
        /// Does nothing when the icon already exists. The image is loaded from the embedded
        /// resource "dw2.ico" found beside this form's type.
        /// </summary>
        public void InitializeTrayIcon()
        {
            if (TrayIcon != null)
                return;

            TrayIcon = new NotifyIcon();
            TrayIcon.Visible = false;
            TrayIcon.Icon = new Icon(this.GetType(), "dw2.ico");
            TrayIcon.Text = "DataWallet2";

            // Setup the right-click context menu
            MenuItem miShow = new MenuItem("Show DataWallet2", TrayIcon_Show_Click);
            miShow.Tag = ETrayIconActions.Show;
            MenuItem miHide = new MenuItem("Hide DataWallet2", TrayIcon_Hide_Click);
            miHide.Tag = ETrayIconActions.Hide;
            MenuItem miExit = new MenuItem("Exit DataWallet2", TrayIcon_Exit_Click);
            miExit.Tag = ETrayIconActions.Exit;
            // The classic ContextMenu is used because it is the type NotifyIcon.ContextMenu takes.
            TrayIconContextMenu = new ContextMenu();
            TrayIconContextMenu.MenuItems.AddRange(new MenuItem[] { miShow, miHide, miExit });

            // Setup the double-click handling
            TrayIcon.DoubleClick += TrayIcon_Show_Click;

            // Activate
            TrayIcon.ContextMenu = TrayIconContextMenu;
            TrayIconContextMenu.Popup += CtxMenuTrayIcon_Popup;
            // Visible at once when called with the option on; when the option is off the icon is
            // created hidden.
            TrayIcon.Visible = CurrentConfiguration.MinimizeToTrayIcon;
        }
        /// <summary>
        /// Restores the window while leaving the icon visible as long as the option is on;
        /// double-clicking the icon runs this handler too.
        /// </summary>
        protected void TrayIcon_Show_Click(Object? sender, EventArgs e)
        {
            TrayIcon.Visible = CurrentConfiguration.MinimizeToTrayIcon;
            this.Show();
        }
        protected void TrayIcon_Hide_Click(Object? sender, EventArgs e)
        {
            TrayIcon.Visible = CurrentConfiguration.MinimizeToTrayIcon;
            this.Hide();
        }
        protected void TrayIcon_Exit_Click(Object? sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Returns the first item whose Tag matches the action. Items without a Tag count as None.
        /// </summary>
        private MenuItem? FindTrayIconMenuItem(ETrayIconActions et)
        {
            foreach (MenuItem mi in TrayIconContextMenu.MenuItems)
                if (et == ((ETrayIconActions?)mi.Tag ?? ETrayIconActions.None))
                    return mi;
            return null;
        }
        /// <summary>
        /// Show is enabled only while the window is hidden and Hide only while it is visible; Exit
        /// is always enabled.
        /// </summary>
        protected void CtxMenuTrayIcon_Popup(Object? sender, EventArgs e)
        {
            var miShow = FindTrayIconMenuItem(ETrayIconActions.Show);
            var miHide = FindTrayIconMenuItem(ETrayIconActions.Hide);
            var miExit = FindTrayIconMenuItem(ETrayIconActions.Exit);

            miShow.Enabled = !this.Visible;
            miHide.Enabled = this.Visible;
            miExit.Enabled = true;

        }
        /// <summary>
        /// Toggles the option. Turning it on creates the icon, visible at once; turning it off
        /// disposes it. The title-bar close button then goes back to closing.
        /// </summary>
        private void HandleTrayIconClick()
        {
            CurrentConfiguration.MinimizeToTrayIcon = !CurrentConfiguration.MinimizeToTrayIcon;
            if (CurrentConfiguration.MinimizeToTrayIcon)
                InitializeTrayIcon();
            else
                DisposeTrayIcon();
            HandleActivation();
        }
        /// <summary>
        /// Grid edits and grid activation both refresh the menus, so the dirty marker and the
        /// Recover button follow each edit.
        /// </summary>
        private void TabbedGrid_TabbedGridChangedEvent(TabbedGrid tbg, bool bStructureChanged)
        {
            this.HandleActivation();
        }
        private void TabbedGrid_ActivateFindReplaceEvent(bool bActivate, TabbedGrid? tbg)
        {
            ActivateFindReplaceForm(bActivate, tbg);
        }
        private void TabbedGrid_TabbedGridActivatedEvent(TabbedGrid tbg)
        {
            HandleActivation();
        }
        private TabbedGrid TheGrid => tbgRight;
        /// <summary>
        /// The node whose dataset is shown in the grid, stored in the grid's Tag. It can differ
        /// from the selected node, since it is set only by LoadGrid and cleared when a non-dataset
        /// node is selected.
        /// </summary>
        private TreeNode? CurrentGridNode
        {
            get
            {
                if (TheGrid.Tag == null)
                    return null;

                // A Tag that is not a TreeNode throws rather than returning null.
                if (!(TheGrid.Tag is TreeNode tnd))
                    throw new ApplicationException("FormDataWallet2: CurrentGridNode.get invalid.");

                return tnd;
            }
            set
            {
                // Root nodes are wallet anchors, so refusing a node without a parent keeps anchors
                // out of the grid's Tag; only dataset nodes or null are accepted.
                if (value != null && value.Parent == null)
                    throw new ApplicationException("FormDataWallet2: CurrentGridNode.set invalid.");

                TheGrid.Tag = value;
            }
        }
        /// <summary>
        /// Uses DatasetFromTreeNode without the test flag, so a grid tagged with a non-dataset node
        /// throws here.
        /// </summary>
        private NamedDataset? CurrentGridDataset
        {
            get
            {
                return DatasetFromTreeNode(CurrentGridNode);
            }
        }
        /// <summary>
        /// Adds the form's four items to the grid's classic context menu once, on the first menu
        /// event. The Browse item being set means all four exist, and the menu must already exist.
        /// </summary>
        private void InstallGridContextMenuItems()
        {
            if (GridContextMenuItemBrowse != null || TheGrid.ContextMenu == null)
                return;

            GridContextMenuItemBrowse = new MenuItem("Browse to URL");
            // Tagged None so GetSafeContextMenuAction never mistakes them for the grid's own
            // actions.
            GridContextMenuItemBrowse.Tag = TabbedGrid.EContextMenuActions.None;
            GridContextMenuItemBrowse.Click += GridContextMenuItemBrowse_Clicked;
            GridContextMenuItemBrowse.Enabled = false;
            TheGrid.ContextMenu.MenuItems.Add(GridContextMenuItemBrowse);

            GridContextMenuItemGenPassword = new MenuItem("Generate Password");
            GridContextMenuItemGenPassword.Tag = TabbedGrid.EContextMenuActions.None;
            GridContextMenuItemGenPassword.Click += GridContextMenuItemGenPassword_Clicked;
            GridContextMenuItemGenPassword.Enabled = false;
            TheGrid.ContextMenu.MenuItems.Add(GridContextMenuItemGenPassword);

            GridContextMenuItemRecover = new MenuItem("Recover Previous Version");
            GridContextMenuItemRecover.Tag = TabbedGrid.EContextMenuActions.None;
            GridContextMenuItemRecover.Click += GridContextMenuItemRecover_Clicked;
            GridContextMenuItemRecover.Enabled = false;
            TheGrid.ContextMenu.MenuItems.Add(GridContextMenuItemRecover);

            GridContextMenuItemCurrentDate = new MenuItem("Insert Current Date");
            GridContextMenuItemCurrentDate.Tag = TabbedGrid.EContextMenuActions.None;
            GridContextMenuItemCurrentDate.Click += GridContextMenuItemCurrentDate_Clicked;
            GridContextMenuItemCurrentDate.Enabled = false;
            TheGrid.ContextMenu.MenuItems.Add(GridContextMenuItemCurrentDate);

            // Also applies the current advanced-mode visibility to the grid's own pattern and link
            // items when the menu is first extended.
            ToggleAdvancedModeContextMenuItems();
        }
        /// <summary>
        /// Shows the grid's EditPatternField and LinkTag items only in advanced mode; items the
        /// menu lacks are skipped.
        /// </summary>
        private void ToggleAdvancedModeContextMenuItems()
        {
            ContextMenuAdvancedCondition(TabbedGrid.EContextMenuActions.EditPatternField);
            ContextMenuAdvancedCondition(TabbedGrid.EContextMenuActions.LinkTag);
        }
        /// <summary>
        /// Searches the grid menu for the first item tagged with the given action and sets its
        /// visibility from AdvancedMode. Returns false when there is no menu or no such item.
        /// </summary>
        private bool ContextMenuAdvancedCondition(TabbedGrid.EContextMenuActions ema)
        {
            if (TheGrid.ContextMenu == null)
                return false;

            MenuItem? mi = null;
            for (int i=0; i<TheGrid.ContextMenu.MenuItems.Count; i++)
            {
                var menuItem = TheGrid.ContextMenu.MenuItems[i];
                var mia = GetSafeContextMenuAction(menuItem);
                if (mia== ema)
                {
                    mi = menuItem;
                    break;
                }
            }

            if (mi == null) return false;

            mi.Visible = CurrentConfiguration.AdvancedMode;
            return true;
        }
        /// <summary>
        /// Reads a menu item's Tag as a grid action; null items and null Tags give None.
        /// </summary>
        private TabbedGrid.EContextMenuActions GetSafeContextMenuAction(MenuItem? mi)
        {
            if (mi == null)
                return TabbedGrid.EContextMenuActions.None;

            if (mi.Tag == null)
                return TabbedGrid.EContextMenuActions.None;

            // The unboxing cast throws when Tag holds something that cannot unbox to the action
            // enum, and that case also yields None.
            try
            {
                return (TabbedGrid.EContextMenuActions)mi.Tag;
            }
            catch
            {
                return TabbedGrid.EContextMenuActions.None;
            }
        }
        /// <summary>
        /// Called by the grid for each context-menu event. The extra items are installed lazily
        /// here, since the grid's menu may not exist before its first event.
        /// </summary>
        private void TheGrid_ContextMenuHandlingEvent(TabbedGrid tbg,
    ContextMenu ctxmnu, TabbedGrid.EContextMenuAction eact, out bool bAllow)
        {
            InstallGridContextMenuItems();

            if (eact != TabbedGrid.EContextMenuAction.Populate)
                bAllow = false;

            // The menu is allowed whenever the grid shows a dataset, and refused on an empty grid.
            bAllow = (CurrentGridNode != null);

            if (bAllow)
            {
                bool bEditable = !TheGrid.Grid.ReadOnly;
                if (eact == TabbedGrid.EContextMenuAction.Populate)
                {
                    // On Populate each item is enabled from the current state. Browse needs the
                    // current cell's trimmed text to be a valid URL; password, date and recover
                    // need an editable grid, and the first two also a current cell.
                    DataGridViewCell? dgvc = TheGrid.Grid.CurrentCell;
                    bool bValidUrl = false;

                    if (dgvc != null)
                        bValidUrl = FieldTypeURL.IsValidURL(TheGrid.Grid.GetSafeStringValue(dgvc).Trim(), out _);

                    GridContextMenuItemBrowse.Enabled = bValidUrl;
                    GridContextMenuItemGenPassword.Enabled = bEditable && (dgvc != null);
                    GridContextMenuItemCurrentDate.Enabled = bEditable && (dgvc != null );
                    // Uses the same recovery rule as the Recover toolbar button.
                    GridContextMenuItemRecover.Enabled = bEditable && CurrentGridNodeHasRecoveries(out _);
                }
            }
        }
        private void GridContextMenuItemRecover_Clicked(object? sender, EventArgs e)
        {
            RecoverCurrentGrid();
        }
        /// <summary>
        /// The URL is validated again at click time, since the cell can change between opening the
        /// menu and clicking.
        /// </summary>
        private void GridContextMenuItemBrowse_Clicked(object? sender, EventArgs e)
        {
            DataGridViewCell? dgvc = TheGrid.Grid.CurrentCell;
            if (dgvc != null)
            {
                string sUrl = dgvc.Value.ToString();
                sUrl = sUrl.Trim();
                if (FieldTypeURL.IsValidURL(sUrl, out _))
                    LaunchBrowser(sUrl);
            }
        }
        private void GridContextMenuItemCurrentDate_Clicked(object? sender, EventArgs e)
        {
            DataGridViewCell? dgvc = TheGrid.Grid.CurrentCell;
            if (dgvc != null)
            {
                // The current date in the current culture's short date format.
                string sDate = DateTime.Now.ToShortDateString();
                // A cell left in edit mode would write its old text back over the value when the
                // edit ends, so the edit is committed first.
                TheGrid.Grid.EndEdit();
                dgvc.Value = sDate;
                // Reports the cell as changed so the grid's dirty tracking sees the new value and
                // SaveUpdatedDatasetGridIf writes it back.
                TheGrid.Grid.NotifyCurrentCellDirty(true);
           }
        }
        private void GridContextMenuItemGenPassword_Clicked(object? sender, EventArgs e)
        {
            DataGridViewCell? dgvc = TheGrid.Grid.CurrentCell;
            if (dgvc != null)
            {
                int cChanges = TheGrid.Grid.CurrentChangeCount;

                // The password comes from the static PasswordGenerator settings that the options
                // dialog and configuration control; EndEdit runs first for the same reason as in
                // the date item.
                string sPassword = DataWallet2Main.GeneratePassword();
                TheGrid.Grid.EndEdit();
                dgvc.Value = sPassword;
                TheGrid.Grid.NotifyCurrentCellDirty(true);
            }
        }
        /// <summary>
        /// Shows the find/replace window scoped to the given grid when activating, and hides it
        /// otherwise if it exists.
        /// </summary>
        private void ActivateFindReplaceForm(bool bActivate, TabbedGrid? tbg)
        {
            if (bActivate && tbg != null)
                ShowFindReplaceForm(tbg);
            else if (FindReplaceForm != null)
                HideFindReplaceForm();
        }
        /// <summary>
        /// Supplies the find/replace window's title: the text of the node in the grid's Tag, that
        /// is, the dataset name. Returns false when the grid shows no node.
        /// </summary>
        private bool FindReplaceForm_TitleRequestEvent(FormFindReplace form,
            TabbedGrid? theGrid, out string? sTitle)
        {
            sTitle = null;
            
            if (theGrid == null)
                return false;

            // An as-cast, so a Tag of another type gives no title rather than an exception.
            TreeNode? tnd = theGrid.Tag as TreeNode;
            if (tnd == null)
                return false;

            sTitle = tnd.Text;
            return true;
        }
        /// <summary>
        /// Resets the search position whenever the find/replace window gains or loses activation.
        /// </summary>
        private void FindReplaceForm_FormActivationChangeEvent(bool bActivated)
        {
            FindReplaceForm.ResetParameters();
        }
        /// <summary>
        /// Created on first use and then reused; hiding resets it but never disposes it.
        /// </summary>
        private FormFindReplace? FindReplaceForm { get; set; }
        /// <summary>
        /// Returns focus to the main form after hiding, so keyboard input goes back to the tree or
        /// grid.
        /// </summary>
        private void HideFindReplaceForm()
        {
            if (FindReplaceForm == null)
                return;

            FindReplaceForm.HideAndReset();
            this.Focus();
        }

        /// <summary>
        /// Global mode opens the form's window and scans every dataset of the selected wallet;
        /// otherwise the grid's own find/replace covers only the dataset shown.
        /// </summary>
        private void HandleFindReplace(bool bGlobal)
        {
            if (bGlobal)
                ShowFindReplaceForm();
            else
                TheGrid.ShowFindReplace();

            HandleActivation();
        }
        /// <summary>
        /// Creation wires the parameter, activation and title events once and seeds the static
        /// prior-search list from the configuration. A null grid means a search across datasets.
        /// </summary>
        private void ShowFindReplaceForm(TabbedGrid? tbg = null)
        {
            if (FindReplaceForm == null)
            {
                FindReplaceForm = new FormFindReplace();
                FindReplaceForm.PrepareParametersEvent += PrepareFindReplaceParameters;
                FindReplaceForm.FormActivationChangeEvent += FindReplaceForm_FormActivationChangeEvent;
                FindReplaceForm.TitleRequestEvent += FindReplaceForm_TitleRequestEvent;
                FormFindReplace.UpdatePriorSearches(CurrentConfiguration.PriorSearches);
            }

            // The request handler is cleared and added again on each show, so ProcessFindReplace
            // stays subscribed exactly once however often the window is shown.
            FindReplaceForm.ClearFindReplaceRequestEvent();
            FindReplaceForm.FindReplaceRequestEvent += ProcessFindReplace;
            FindReplaceForm.Visible = false;
            FindReplaceForm.SingleColumn = false;
            FindReplaceForm.TheGrid = tbg;
            FindReplaceForm.Show(this);
        }
        /// <summary>
        /// Runs one find or replace request. Returns true when something was found or replaced;
        /// exceptions are traced and reported as false.
        /// </summary>
        private bool ProcessFindReplace(FindReplaceParameters frp, out TabbedGrid.FindReplaceResults? fresult)
        {
            bool b = false;
            fresult = null;

            FindReplaceOperationActive = true;
            try
            {
                // A single-grid request goes straight to the static TabbedGrid handler, with the
                // grid supplied in the parameters.
                if (frp.SingleGrid)
                    b = TabbedGrid.HandleFindReplace(frp, out fresult);
                else
                {
                    b = ProcessGlobalFindReplace(frp, out fresult);
                    // ProcessGlobalFindReplace always assigns a result object, so fresult is set
                    // on this path.
                    if (!fresult.Abort)
                    {
                        if (!b || frp.Action == FindReplaceParameters.EAction.FindAndReplaceAll)
                        {
                            // After a failed search or a Replace All, the first listed node, where
                            // the scan started, is selected again.
                            TreeNode tnd = (TreeNode)frp.ContainerList[0];
                            TheTreeView.SelectedNode = tnd;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"ProcessFindReplace: error: {ex.Message}");
                b = false;
            }
            finally
            {
                // Cleared in finally so an exception cannot leave the flag set.
                FindReplaceOperationActive = false;
            }
            return b;
        }
        /// <summary>
        /// Scans the listed dataset nodes starting at ContainerListIndex. When a node's dataset is
        /// not the one on screen, the start position is reset to the top-left and the node is
        /// selected, which loads it into the grid; when it is, the scan continues from the previous
        /// NextRow and NextColumn. A Find stops at the first match, leaving the index there so the
        /// next call resumes in the same dataset. Replace All stays on a dataset until it yields no
        /// match and adds up ChangeCount.
        /// </summary>
        private bool ProcessGlobalFindReplace(FindReplaceParameters frp, out TabbedGrid.FindReplaceResults? fresult)
        {
            fresult = new TabbedGrid.FindReplaceResults();
            // An empty or missing list is a failed search with the index reset to zero.
            if (frp.ContainerList == null || frp.ContainerList.Count < 1)
            {
                frp.ContainerListIndex = 0;
                return false;
            }

            bool b = false;
            TabbedGrid.FindReplaceResults? frTrial = null;

            // Example: list [B, C, A] with "x" only in C. B gives no match and the index becomes
            // 1; C is selected and matches, and the loop stops at index 1. The next Find finds C
            // already in the grid and resumes after the match.
            do
            {
                // Nodes are assumed to still be in the tree; removing nodes fires ControlRemoved,
                // whose handler hides the window.
                TreeNode tnd = (TreeNode)frp.ContainerList[frp.ContainerListIndex];
                NamedDataset? nmdList = DatasetFromTreeNode(tnd);
                NamedDataset? nmdGrid = CurrentGridDataset;

                // Unless continuing on from where we previously left off,
                // prepare index parameters anew and select the current tree node
                if (nmdList == null || nmdGrid == null || nmdList != nmdGrid)
                {
                    // The new position starts at row 0 and column 0 because the scan is entering a
                    // different dataset.
                    frp.NextRow = frp.InitialRow = 0;
                    frp.NextColumn = frp.InitialColumn = 0;
                    TheTreeView.SelectedNode = tnd;
                }

                // Find the next match, if any
                frp.TheGrid = TheGrid;
                // The grid is set only for this call and cleared right after, so the parameters do
                // not keep a reference to it.
                b = TabbedGrid.HandleFindReplace(frp, out frTrial);
                frp.TheGrid = null;

                // Bail out as soon as we encounter an error
                if (frTrial.Abort)
                {
                    // An aborting result is merged, named after the dataset on screen, and ends
                    // the scan at once.
                    fresult.Merge(frTrial);
                    MarkFindReplaceDatasetName(fresult);
                    break;
                }

                // Success!
                if (b)
                {
                    // Stop if not doing a replace operation.
                    if (frp.Action != FindReplaceParameters.EAction.FindAndReplaceAll)
                    {
                        // For a Find, the matching dataset's result is kept and named, and the
                        // index stays on that dataset.
                        fresult.Merge(frTrial);
                        MarkFindReplaceDatasetName(fresult);
                        break;
                    }

                    // Accumulate changes and go onto the next index.
                    fresult.ChangeCount += frTrial.ChangeCount;
                }
                else
                    frp.ContainerListIndex++;       // no match, get next index

            } while (frp.ContainerListIndex < frp.ContainerList.Count);

            // An abort reports failure even if earlier datasets had changes.
            if (fresult.Abort)
                return false;

            // Reset index to beginning when appropriate
            if (!b && frp.ContainerListIndex >= frp.ContainerList.Count)
                frp.ContainerListIndex = 0;

            // A Replace All that changed anything counts as success although its last pass found
            // nothing. After a full pass with no match the index goes back to zero, so the next
            // search starts over.
            return (b || fresult.ChangeCount > 0);
        }
        /// <summary>
        /// Labels the result with the dataset on screen, for example "Dataset Banks.".
        /// </summary>
        private void MarkFindReplaceDatasetName(TabbedGrid.FindReplaceResults fresult)
        {
            NamedDataset? nds = CurrentGridDataset;
            fresult.UserText = $"Dataset {nds.Name}.";
        }
        /// <summary>
        /// Prepares the scope before a search. A single-grid search needs a current cell and starts
        /// there; a wallet-wide search starts at row 0, column 0 of the first listed dataset.
        /// </summary>
        public bool PrepareFindReplaceParameters(FindReplaceParameters frp)
        {
            // bHaveCell is evaluated once and reused for both the scope check and the start
            // position.
            bool bHaveCell = TheGrid.Grid.CurrentCell != null;

            // unless searching globally, must have some kind of grid selected
            if (frp.SingleGrid && !bHaveCell)
                return false;

            // Setup start row and starting column according to search scope
            bool bCurrCell = frp.SingleGrid & bHaveCell;
            frp.InitialRow = bCurrCell ? TheGrid.Grid.CurrentCell.RowIndex : 0;
            frp.InitialColumn = bCurrCell ? TheGrid.Grid.CurrentCell.ColumnIndex : 0;

            // Single-grid searches carry no container list, with the index at -1.
            frp.ContainerList = null;
            frp.ContainerListIndex = -1;

            // Prepare for scanning all datasets of the selected anchor
            if (!frp.SingleGrid)
            {
                // A wallet-wide search needs a selected wallet with at least one dataset;
                // otherwise preparation fails and no search runs.
                if (SelectedAnchor() == null)
                    return false;

                // Start with the currently-selected dataset
                // and wrap around to the ones before it
                var lst = this.CollectNodes(TheTreeView.SelectedNode);
                if (lst.Count == 0)
                    return false;

                // Order comes from CollectNodes: the selected dataset first, then those after it,
                // then those before it.
                frp.ContainerList = new List<object>(lst);
                frp.ContainerListIndex = 0;
            }

            return true;
        }
        /// <summary>
        /// The node's text is the object's ToString and its Tag is the object itself; every lookup
        /// from node to data goes through that Tag.
        /// </summary>
        private TreeNode CreateTreeNodeBase(object oTag)
        {
            TreeNode tnd = new TreeNode(oTag.ToString());
            tnd.Tag = oTag;
            return tnd;
        }
        private TreeNode CreateAnchorNode(DocumentAnchor da)
        {
            if (da == null)
                throw new ApplicationException("DataWallet2.CreateAnchorNode: invalid call");

            return CreateTreeNodeBase(da);
        }
        /// <summary>
        /// New dataset nodes get their read-only colors at creation.
        /// </summary>
        private TreeNode CreateDatasetNode(NamedDataset nd)
        {
            if (nd == null)
                throw new ApplicationException("DataWallet2.CreateDatasetNode: invalid call");

            TreeNode tnd = CreateTreeNodeBase(nd);
            ApplyDatasetNodeColor(tnd);
            return tnd;
        }
        /// <summary>
        /// Returns the node's wallet anchor. Null nodes and null Tags give null. A Tag of another
        /// type throws unless bTest is set, in which case null is returned, which is how callers
        /// probe a node's kind.
        /// </summary>
        private DocumentAnchor? AnchorFromTreeNode(TreeNode? tnd, bool bTest = false)
        {
            if (tnd == null)
                return null;
            if (tnd.Tag == null)
                return null;

            var ret = tnd.Tag as DocumentAnchor;
            if (ret == null && !bTest)
                throw new ApplicationException("FormDataWallet2: AnchorFromTreeNode invalid.");

            return ret;
        }
        /// <summary>
        /// Same contract as AnchorFromTreeNode, for datasets.
        /// </summary>
        private NamedDataset? DatasetFromTreeNode(TreeNode? tnd, bool bTest = false)
        {
            if (tnd == null)
                return null;
            if (tnd.Tag == null)
                return null;

            var ret = tnd.Tag as NamedDataset;
            if (ret == null && !bTest)
                throw new ApplicationException("FormDataWallet2: DatasetFromTreeNode invalid.");

            return ret;
        }
        /// <summary>
        /// Node kind as derived from the Tag's type, not from the node's depth in the tree.
        /// </summary>
        private enum ENodeType { None, Anchor, Dataset };
        /// <summary>
        /// NoRecent: no remembered path; AlreadyOpen: a wallet in the tree has that path; NotOpen:
        /// remembered but not loaded.
        /// </summary>
        private enum ERecentFileStatus { NoRecent, NotOpen, AlreadyOpen };
        /// <summary>
        /// Probes the Tag for an anchor first, then for a dataset; anything else, including null,
        /// is None.
        /// </summary>
        private ENodeType GetNodeType(TreeNode? tnd)
        {
            if (tnd == null)
                return ENodeType.None;

            if (AnchorFromTreeNode(tnd, true) != null)
                return ENodeType.Anchor;

            if (DatasetFromTreeNode(tnd, true) != null)
                return ENodeType.Dataset;

            return ENodeType.None;
        }
        private ENodeType GetSelectedNodeType()
        {
            return GetNodeType(TheTreeView.SelectedNode);
        }
        /// <summary>
        /// Returns the wallet node of the selection: the node itself for an anchor, its parent for
        /// a dataset, and null for no selection.
        /// </summary>
        private TreeNode? GetSelectedAnchorNode()
        {
            ENodeType et = GetSelectedNodeType();
            if (et == ENodeType.None)
                return null;

            TreeNode? tnd = TheTreeView.SelectedNode;
            if (et == ENodeType.Dataset)
                tnd = tnd.Parent;

            return tnd;
        }
        /// <summary>
        /// Fills in what Print and Print Preview act on: the document alone for a wallet node, the
        /// document and dataset for a dataset node. Returns false when nothing usable is selected.
        /// </summary>
        private bool GetSelectedItems(out DW2Doc? doc, out NamedDataset? nd)
        {
            doc = null;
            nd = null; 
            ENodeType et = GetSelectedNodeType();
            switch (et)
            {
                case ENodeType.Anchor:
                    {
                        DocumentAnchor anc = SelectedAnchor();
                        doc = anc.TheDocument;
                    }
                    break;
                case ENodeType.Dataset:
                    {
                        nd = DatasetFromTreeNode(TheTreeView.SelectedNode);
                        DocumentAnchor? anc = AnchorFromTreeNode(TheTreeView.SelectedNode.Parent);
                        doc = anc.TheDocument;
                    }
                    break;
            }
            return doc != null || nd != null;
        }
        /// <summary>
        /// Builds a new list of the wallet's datasets in the tree's order. A child that is not a
        /// dataset throws, since the tree is the record of each wallet's membership.
        /// </summary>
        private NamedDatasetList CollectDatasetsFromAnchor(TreeNode tndDoc)
        {
            if (GetNodeType(tndDoc) != ENodeType.Anchor)
                throw new ApplicationException("CollectDatasets: node to collect is not anchor");

            NamedDatasetList ndlDatasets = new NamedDatasetList();
            foreach (TreeNode tndCurr in tndDoc.Nodes)
            {
                var nd = DatasetFromTreeNode(tndCurr, true);
                if (nd == null)
                    throw new ApplicationException("CollectDatasets: anchor child is not dataset");

                ndlDatasets.Add(nd);
            }
            return ndlDatasets;
        }
        /// <summary>
        /// Makes the document's dataset list match the tree, which is where cut, paste, drag,
        /// remove and new-dataset actions take effect first. Pending grid edits are saved first so
        /// the datasets hold them.
        /// </summary>
        private void RestoreDocumentFromTree(DocumentAnchor da, bool bSort = false)
        {
            // Get the tree node to the current anchor
            TreeNode? tndAnchor = FindNodeForAnchor(da);
            if (tndAnchor == null)
                throw new ApplicationException("ReorderDocumentFromTree: no node for anchor");

            // Save back current edits
            SaveUpdatedDatasetGridIf();

            // Reset the order and membership of all datasets in the document
            NamedDatasetList ndl = CollectDatasetsFromAnchor(tndAnchor);
            // Only sorting marks the document dirty; a plain rebuild copies the tree's order as it
            // stands.
            if (bSort)
            {
                ndl.Sort();
                da.TheDocument.Dirty = true;
            }
            da.TheDocument.Datasets = ndl;
        }
        /// <summary>
        /// TreeView.Sort orders the nodes by their text at every level, wallets as well as
        /// datasets. The documents' own lists stay unchanged until RestoreDocumentFromTree runs.
        /// </summary>
        private void SortTree()
        {
            SaveUpdatedDatasetGridIf();
            TheTreeView.Sort();
        }
        /// <summary>
        /// Lists a wallet's dataset nodes for a wallet-wide search, rotated to start at the
        /// selected dataset. For datasets A, B, C, D with C selected the list is C, D, A, B; with
        /// the wallet selected it is A, B, C, D. A selection of no known kind throws.
        /// </summary>
        private List<TreeNode> CollectNodes(TreeNode? tndSel)
        {
            TreeNode? tndAnchor, tndStart = null;
            switch (GetNodeType(tndSel))
            {
                case ENodeType.Anchor:
                    tndAnchor = tndSel;
                    break;
                case ENodeType.Dataset:
                    tndAnchor = tndSel.Parent;
                    tndStart = tndSel;
                    break;
                default:
                    throw new ApplicationException("CollectNodes: unknown node type");
            }

            List<TreeNode> lst = new List<TreeNode>();
            var anc = AnchorFromTreeNode(tndAnchor);
            foreach (TreeNode tnd in tndAnchor.Nodes)
            {
                // Nothing is added until the start node is reached; after that every node is
                // added.
                if (tndStart == null || tndStart == tnd || lst.Count > 0)
                    lst.Add(tnd);
            }

            // The second pass adds the nodes before the start node, so each dataset appears
            // exactly once.
            if (tndStart != null)
            {
                // wrap around to the beginning
                foreach (TreeNode tnd in tndAnchor.Nodes)
                {
                    if (tnd == tndStart)
                        break;
                    lst.Add(tnd);
                }
            }

            return lst;
        }
        /// /////
        /// RECOVERY
        private void TraceRecovery(NamedDataset? nd, string sComment)
        {
        }
        /// <summary>
        /// Probing form of CurrentGridDataset: null when the grid shows nothing, and no exception.
        /// </summary>
        private NamedDataset? CurrentGridDatasetOrNull()
        {
            TreeNode? tnd = CurrentGridNode;
            if (tnd == null)
                return null;

            return DatasetFromTreeNode(tnd, true);
        }
        /// <summary>
        /// Grid edits count only while the grid shows a dataset.
        /// </summary>
        private bool IsCurrentGridDirty()
        {
            return CurrentGridDatasetOrNull() == null ? false : TheGrid.IsDirty;
        }
        /// <summary>
        /// Shows a dataset node in the grid. CurrentGridNode is set first because
        /// CurrentGridDataset reads it.
        /// </summary>
        private void LoadGrid(TreeNode tnd)
        {
            // The setter throws for a node without a parent, so only dataset nodes reach this
            // point.
            this.CurrentGridNode = tnd;
            NamedDataset? nd = CurrentGridDataset;

            /// RECOVERY
            // Set the recovery anchor point if none
            if (DW2Doc.RecoveryCount(nd) < 1)
                DW2Doc.PushRecovery(nd);

            TraceRecovery(nd, "loaded");
            // The first load of a dataset pushes its contents as a baseline snapshot, so a
            // recovery count of 1 means only the baseline exists.
            TheGrid.LoadData(nd.Dataset, null, false);

            // Widths saved from a previous view are reused when auto-sizing was off and the stored
            // widths are valid; otherwise every column is sized to its cells.
            if (nd.DisableAutoSizing)
            {
                if (nd.AreColumnWidthsValid())
                    TheGrid.Grid.SetColumnWidths(nd.ColumnWidths);
            }
            else
                TheGrid.Grid.AutoResizeColumns(
                    DataGridViewAutoSizeColumnsMode.AllCells);

            // The dataset's read-only flag is applied after loading the data.
            TheGrid.Grid.ReadOnly = nd.ReadOnly;
        }
        /// <summary>
        /// Decides whether Recover is offered, based on the selected node. For example, a dataset
        /// loaded once (count 1) with no edits gives false; after one edit written back (count 2),
        /// or with unsaved grid edits, it gives true.
        /// </summary>
        private bool CurrentGridNodeHasRecoveries(out int cRecoveries)
        {
            bool ret = false;
            cRecoveries = 0;

            // Probes with the test flag, so a wallet node or an empty selection gives false
            // without throwing.
            NamedDataset? nds = DatasetFromTreeNode(TheTreeView.SelectedNode, true);
            if (nds != null)
            {
                cRecoveries = DW2Doc.RecoveryCount(nds);

                ret = TheGrid.IsDirty || cRecoveries > 1;
            }

            return ret;
        }
        /// <summary>
        /// Steps the shown dataset back one snapshot and reloads it.
        /// </summary>
        private void RecoverCurrentGrid()
        {
            TreeNode? tnd = CurrentGridNode;
            if (tnd == null)
                return;

            NamedDataset? nds = DatasetFromTreeNode(tnd);
            if (nds == null)
                return;

            // bFinal tells PopRecovery when at most the baseline remains.
            bool bFinal = DW2Doc.RecoveryCount(nds) <= 1;
            TabbedData? td = DW2Doc.PopRecovery(nds, bFinal);
            if (td != null)
            {
                // The restored contents are marked dirty, so the rollback itself counts as an
                // unsaved change.
                nds.Dataset = td;
                nds.IsDirty = true;
                TraceRecovery(nds, "recovered");
                // Pending grid edits are not written back before this reload, so recovering
                // discards them rather than snapshotting them.
                LoadGrid(tnd);
            }
            else
                TraceRecovery(nds, "original recovery MISSING!");

            HandleActivation();
        }

        /// <summary>
        /// Writes pending edits back and reloads the same dataset, so changed display settings
        /// apply without losing edits.
        /// </summary>
        private void ReloadCurrentGrid()
        {
            TreeNode? tnd = this.CurrentGridNode;
            if (tnd == null)
                return;

            SaveUpdatedDatasetGridIf();
            LoadGrid(tnd);
            HandleActivation();
        }
        /// RECOVERY
        private void SaveUpdatedDatasetGridIf()
        {
            // Writes the grid back into the dataset it shows. Column widths and the auto-size
            // state are recorded every time; the contents only when the grid is dirty.
            NamedDataset? nd = CurrentGridDatasetOrNull();
            if (nd == null)
                return;

            TheGrid.Grid.EndEdit();
            nd.ColumnWidths = TheGrid.Grid.GetColumnWidths();
            nd.DisableAutoSizing = !TheGrid.IsColumnAutoSizeActive();
            // The snapshot is pushed before the dataset is replaced, so it holds the contents
            // before the edits. Swapping these steps would save the edited data as the recovery
            // point.
            if (IsCurrentGridDirty())
            {
                DW2Doc.PushRecovery(nd);
                TraceRecovery(nd, "marked dirty");
                nd.Dataset = TheGrid.ExtractData(false, false);
                nd.IsDirty = true;
                // Resets the grid's change tracking so the same edits are not written back and
                // snapshotted again on the next call.
                TheGrid.ResetDataChanges();
                nd.LastUpdated = DateTime.Now;
            }
        }
        /// <summary>
        /// Called on every selection change. CurrentGridNode still names the previously shown
        /// dataset, so its edits are saved before the grid switches; the wait cursor stays up while
        /// data moves.
        /// </summary>
        private void ReselectTreeView()
        {
            using (var cg=DataWallet2Main.CursorGuard())
            {
                SaveUpdatedDatasetGridIf();

                NamedDataset? nd = null;

                TreeNode? tnd = TheTreeView.SelectedNode;
                if (tnd != null)
                    nd = DatasetFromTreeNode(tnd, true);
                // A wallet node or an empty selection clears the grid and disables its context
                // menu.
                if (nd == null)
                {
                    TheGrid.ContextMenuAllowed = false;
                    TheGrid.Clear();

                    this.CurrentGridNode = null;
                }
                else
                {
                    TheGrid.ContextMenuAllowed = true;
                    LoadGrid(tnd);
                }
            }
            HandleActivation();
        }
        /// ////
        /// MANAGING ANCHORS
        private bool IsDocumentLoaded(string sfn, out TreeNode? tnd)
        {
            // Looks for an open wallet whose path matches, ignoring case, and returns its node.
            // Unsaved wallets have no path and cannot match a non-null name.
            tnd = null;
            foreach (TreeNode tndAnchor in TheTreeView.Nodes)
            {
                DocumentAnchor? anc = AnchorFromTreeNode(tndAnchor);
                string? sfnLoaded = anc.FileNamePath;
                if (string.Compare(sfn, sfnLoaded, true) == 0)
                {
                    tnd = tndAnchor;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the wallet of the selection: the anchor itself, or, for a dataset, the wallet
        /// found by searching the tree for its node and taking the parent.
        /// </summary>
        private DocumentAnchor? SelectedAnchor()
        {
            TreeNode? tnd = TheTreeView.SelectedNode;
            if (tnd == null)
                return null;

            DocumentAnchor? anc = AnchorFromTreeNode(tnd, true);
            if (anc != null)
                return anc;

            NamedDataset? nd = DatasetFromTreeNode(tnd);
            return FindAnchor(nd);
        }
        /// <summary>
        /// Depth-first search of the collection and its descendants for the node whose dataset
        /// equals the given one.
        /// </summary>
        private TreeNode? FindDatasetNode(NamedDataset nmdst, TreeNodeCollection tndColl)
        {
            foreach (TreeNode tnd in tndColl)
            {
                NamedDataset? nmdCurr = DatasetFromTreeNode(tnd, true);
                if (nmdCurr != null && nmdCurr == nmdst)
                    return tnd;

                TreeNode? tndSub = FindDatasetNode(nmdst, tnd.Nodes);
                if (tndSub != null)
                    return tndSub;
            }
            return null;
        }
        /// <summary>
        /// Returns the wallet owning a dataset by finding its node; a node found without a parent
        /// gives null.
        /// </summary>
        private DocumentAnchor? FindAnchor(NamedDataset? nmdst)
        {
            var tnd = FindDatasetNode(nmdst, TheTreeView.Nodes);
            if (tnd == null) return null;
            if (tnd.Parent == null) return null;
            return AnchorFromTreeNode(tnd.Parent);
        }
        /// <summary>
        /// Reads the wallet straight from the node, or from its parent for a dataset, without
        /// searching the tree.
        /// </summary>
        private DocumentAnchor? FindAnchor(TreeNode tnd)
        {
            ENodeType et = GetNodeType(tnd);
            DocumentAnchor? da = null;
            switch (et)
            {
                case ENodeType.Dataset:
                    da = AnchorFromTreeNode(tnd.Parent);
                    break;
                case ENodeType.Anchor:
                    da = AnchorFromTreeNode(tnd);
                    break;
                default:
                    break;
            }
            return da;
        }
        /// <summary>
        /// Only top-level nodes are wallets, so only they are compared.
        /// </summary>
        private TreeNode? FindNodeForAnchor(DocumentAnchor da)
        {
            foreach (TreeNode tndAnchor in TheTreeView.Nodes)
            {
                DocumentAnchor? dac = AnchorFromTreeNode(tndAnchor);
                if (da == dac)
                    return tndAnchor;
            }
            return null;

        }
        /// <summary>
        /// Replaces the wallet node's children with one node per dataset in the document's current
        /// order.
        /// </summary>
        private void AddDatasetsToTree(TreeNode tndDocumentRoot)
        {
            tndDocumentRoot.Nodes.Clear();
            DocumentAnchor? anc = AnchorFromTreeNode(tndDocumentRoot);
            foreach (NamedDataset nd in anc.TheDocument.Datasets)
            {
                TreeNode tnd = CreateDatasetNode(nd);
                tndDocumentRoot.Nodes.Add(tnd);
            }
        }
        /// <summary>
        /// Wraps a document in an anchor holding its path (null for unsaved wallets) and adds it at
        /// the end of the tree, fully expanded.
        /// </summary>
        private TreeNode AddDocumentToTree(DW2Doc doc, string? sFileNamePath)
        {
            DocumentAnchor da = new DocumentAnchor();
            da.TheDocument = doc;
            da.FileNamePath = sFileNamePath;

            // BeginUpdate and EndUpdate hold back repainting until all dataset nodes are added.
            TheTreeView.BeginUpdate();
            TreeNode tnd = CreateAnchorNode(da);
            TheTreeView.Nodes.Add(tnd);
            AddDatasetsToTree(tnd);
            tnd.ExpandAll();
            TheTreeView.EndUpdate();

            // Selecting the new wallet raises AfterSelect, and since a wallet node is selected
            // ReselectTreeView clears the grid.
            TheTreeView.SelectedNode = tnd;
            TheTreeView.Focus();

            return tnd;
        }
        /// <summary>
        /// Sorts the right-clicked wallet's datasets: the document's list is sorted first, then the
        /// tree's children are rebuilt from it, so both agree.
        /// </summary>
        private void HandleSortAnchorDatasets()
        {
            if (!(ctxmnuTree.Tag is TreeNode tndAnchor))
                return;
            if (GetNodeType(tndAnchor) != ENodeType.Anchor)
                return;

            DocumentAnchor? anc = AnchorFromTreeNode(tndAnchor);
            RestoreDocumentFromTree(anc, bSort: true);

            TheTreeView.BeginUpdate();
            AddDatasetsToTree(tndAnchor);
            TheTreeView.EndUpdate();

            TheTreeView.SelectedNode = tndAnchor;
            anc.TheDocument.Dirty = true;
            TheTreeView.Focus();

            HandleActivation();
        }
        /// <summary>
        /// Label editing is switched on only for this edit; FinishTreeNodeRename switches it off
        /// again.
        /// </summary>
        private void HandleTreeNodeRename()
        {
            TreeNode? tnd = TheTreeView.SelectedNode;
            if (tnd == null)
                return;

            TheTreeView.LabelEdit = true;
            tnd.BeginEdit();
            HandleActivation();
        }
        /// <summary>
        /// A null Label means the edit was canceled or left unchanged, and nothing is renamed.
        /// </summary>
        private void FinishTreeNodeRename(NodeLabelEditEventArgs? e)
        {
            if (e == null || e.Label == null)
                return;

            TreeNode? tnd = TheTreeView.SelectedNode;
            if (tnd == null)
                return;

            NamedDataset? nd = DatasetFromTreeNode(tnd, true);

            // Surrounding spaces are trimmed. The new name goes to the dataset, or to the wallet's
            // PrettyName for a wallet node, and the owner is marked dirty.
            string sName = e.Label.Trim();
            tnd.Text = sName;

            if (nd != null)
            {
                nd.Name = sName;
                nd.IsDirty = true;
            }
            else
            {
                DocumentAnchor? da = AnchorFromTreeNode(tnd);
                if (da != null)
                {
                    da.TheDocument.PrettyName = sName;
                    da.TheDocument.Dirty = true;
                }
            }

            TheTreeView.LabelEdit = false;
            HandleActivation();
        }
        /// <summary>
        /// Closes the wallet containing the selection, whether a wallet or one of its datasets is
        /// selected. Returns false when nothing is selected or the user keeps the wallet open.
        /// </summary>
        private bool RemoveCurrentDocumentAnchorNode()
        {
            ENodeType et = GetSelectedNodeType();
            TreeNode? tndAnchor = null;
            bool b = false;
            switch (et)
            {
                case ENodeType.Anchor:
                    tndAnchor = TheTreeView.SelectedNode;
                    break;
                case ENodeType.Dataset:
                    tndAnchor = TheTreeView.SelectedNode.Parent;
                    break;
                default:
                    break;
            }

            if (b = (tndAnchor != null))
                b = RemoveDocumentAnchorNode(tndAnchor);

            return b;
        }
        /// <summary>
        /// Acts on the node under the right-click, stored in the menu's Tag. Wallets close through
        /// RemoveDocumentAnchorNode; a dataset is removed from the tree after confirmation, and the
        /// document's list follows at the next RestoreDocumentFromTree.
        /// </summary>
        private bool HandleRemoveAnchorOrDatasetNode()
        {
            if (!(ctxmnuTree.Tag is TreeNode tnd))
                return false;
            ENodeType et = GetNodeType(tnd);
  
            switch (et) {
                case ENodeType.Anchor:
                    RemoveDocumentAnchorNode(tnd);
                    break;
                case ENodeType.Dataset:
                    NamedDataset? nd = DatasetFromTreeNode(tnd);
                    if (nd == null)
                        return false;
                    string sName = nd.Name;
                    if (!DataWallet2Main.YesNoQuestion(
                        $"Remove dataset '{sName}' from this wallet? (Action cannot be undone.)", "Remove Dataset"))
                        return false;

                    // Kept before the removal, since the removed node no longer has a parent
                    // afterwards.
                    TreeNode tndParent = tnd.Parent;
                    RemoveDatasetNode(tnd);
                    // Mono selects no other node when the removed one was the last, and raises no
                    // selection event; its wallet is selected, as .NET's tree does.
                    if (TheTreeView.SelectedNode == null)
                        TheTreeView.SelectedNode = tndParent;
                    ReselectTreeView();
                    HandleActivation();
                    break;
                default:
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Closes a wallet. Pending grid edits are saved first so the dirty check sees them, and a
        /// dirty wallet needs the user's confirmation.
        /// </summary>
        private bool RemoveDocumentAnchorNode(TreeNode tndAnchor)
        {
            SaveUpdatedDatasetGridIf();
            DocumentAnchor? da = AnchorFromTreeNode(tndAnchor);

            if (AnchorHasDirtyDatasets(da))
                if (!DataWallet2Main.YesNoQuestion(
                    "Document should be saved first.  Continue anyway?", "Document Changed"))
                    return false;

            tndAnchor.Remove();
            // Recovery snapshots are kept in DW2Doc's static store for every wallet, so they are
            // cleared only once no wallet remains. A full collection follows, under a wait cursor.
            if (TheTreeView.Nodes.Count == 0)
            {
                using (var cg = DataWallet2Main.CursorGuard())
                {
                    /// RECOVERY
                    DW2Doc.ClearRecoveries();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
            // The find/replace window is hidden, since its grid or dataset list may belong to the
            // closed wallet.
            HideFindReplaceForm();
            ReselectTreeView();
            HandleActivation();

            return true;
        }
        /// <summary>
        /// Marks the owning document dirty before removing the node, because FindAnchor finds the
        /// wallet by searching the tree. Returns the dataset so drag-and-drop can insert it
        /// elsewhere.
        /// </summary>
        private NamedDataset? RemoveDatasetNode(TreeNode tndDataset)
        {
            NamedDataset? nd = DatasetFromTreeNode(tndDataset);
            DocumentAnchor? anc = FindAnchor(nd);
            anc.TheDocument.Dirty = true;
            tndDataset.Remove();
            HandleActivation();

            return nd;
        }
        /// <summary>
        /// Yields each open wallet lazily, in tree order.
        /// </summary>
        private IEnumerable<DocumentAnchor> EnumerateAnchors()
        {
            foreach (TreeNode tnd in TheTreeView.Nodes)
            {
                yield return AnchorFromTreeNode(tnd);
            }
        }
        private bool AnyAnchorsDirty()
        {
            return EnumerateAnchors().Any(da => AnchorHasDirtyDatasets(da));
        }
        /// <summary>
        /// A wallet counts as changed if its document flag is set, any of its datasets is dirty, or
        /// the grid has unsaved edits for one of its datasets. A wallet absent from the tree
        /// throws.
        /// </summary>
        private bool AnchorHasDirtyDatasets(DocumentAnchor? da)
        {
            if (da.TheDocument.Dirty)
                return true;

            TreeNode? tndAnchor = FindNodeForAnchor(da);
            if (tndAnchor == null)
                throw new ApplicationException("AreAnyDatasetsDirty: no node for anchor");

            // Grid edits count only when the grid's dataset belongs to this wallet.
            TreeNode? tndGrid = CurrentGridNode;
            if (tndGrid != null && tndGrid.Parent != tndAnchor)
                tndGrid = null;

            bool bGridDirty = tndGrid != null && TheGrid.IsDirty;

            foreach (TreeNode tnd in tndAnchor.Nodes)
            {
                if (DatasetFromTreeNode(tnd).IsDirty)
                    return true;

                if (bGridDirty && tnd == tndGrid)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Splits off a trailing space-separated number: "Banks 3" gives "Banks" and 3; "Banks"
        /// gives "Banks" and -1. "Item -5" gives "Item" and -5, which UniqueDatasetName treats as
        /// no number.
        /// </summary>
        private static void SplitDatasetName(string sName, out string sPrefix, out int iNumber)
        {
            sPrefix = sName;
            iNumber = -1;

            string sTrim = sName.Trim();
            string[] asComp = sTrim.Split(' ');

            int iNbr;
            if (asComp.Length > 1 && Int32.TryParse(asComp[asComp.Length-1], out iNbr))
            {
                iNumber = iNbr;
                var sb = new StringBuilder();
                for (int i=0; i<asComp.Length-1; i++)
                {
                    if (sb.Length > 0)
                        sb.Append(' ');
                    sb.Append(asComp[i]);
                }
                sPrefix= sb.ToString();
            }
        }
        /// <summary>
        /// Appends or raises a number until the name is unused in the wallet, comparing
        /// case-sensitively. With "Banks" and "Banks 2" present, "Banks" becomes "Banks 2" (taken)
        /// and then "Banks 3". A new "Banks 2" first retries "Banks 2" and then gives "Banks 3".
        /// </summary>
        private string UniqueDatasetName(TreeNode tndAnchor, NamedDataset nd)
        {
            List<string> lstNames = new List<string>();
            foreach(TreeNode tnd in tndAnchor.Nodes)
            {
                NamedDataset? ndCurr = DatasetFromTreeNode(tnd);
                lstNames.Add(ndCurr.Name);
            }

            string sSearch = nd.Name;
            SplitDatasetName(sSearch, out var sPrefix, out int iNbr);

            while (lstNames.Contains(sSearch))
            {
                if (iNbr < 0)
                    iNbr = 2;
                sSearch = $"{sPrefix} {iNbr++}";
            }

            return sSearch;
        }
        /// <summary>
        /// Adds an empty dataset with a unique name to the selected wallet: after the selected
        /// dataset, or at the end when the wallet is selected. Selecting it loads it into the grid.
        /// </summary>
        private void HandleNewDataset()
        {
            DocumentAnchor? da = SelectedAnchor();
            if (da == null)
                return;

            TreeNode? tndAnchor = FindNodeForAnchor(da);

            NamedDataset nd = DW2Doc.CreateEmptyDataset();
            da.TheDocument.Dirty = true;
            nd.IsDirty = true;
            nd.Name = UniqueDatasetName(tndAnchor, nd);

            TreeNode tndNewSet = CreateDatasetNode(nd);
            if (GetSelectedNodeType() != ENodeType.Dataset)
                tndAnchor.Nodes.Add(tndNewSet);
            else
            {
                // When we have a selected dataset, try to put the new one after it
                int index = tndAnchor.Nodes.IndexOf(TheTreeView.SelectedNode);
                tndAnchor.Nodes.Insert(index+1, tndNewSet);
            }

            TheTreeView.SelectedNode = tndNewSet;
            HandleActivation();
        }
        /// <summary>
        /// Pushes a copy, made after pending grid edits are saved so it includes them. The copy is
        /// marked dirty, so a pasted dataset counts as unsaved.
        /// </summary>
        private void PushDatasetClone(NamedDataset nd)
        {
            if (nd == null)
                throw new ApplicationException("Attempt to push null dataset");

            SaveUpdatedDatasetGridIf();
            var ndPush = new NamedDataset(nd);
            ndPush.IsDirty = true;
            DatasetStack.Push(ndPush);
        }
        /// <summary>
        /// Copies the right-clicked dataset onto the clipboard stack; the tree is unchanged.
        /// </summary>
        private bool HandleCopyDataset()
        {
            if (!(ctxmnuTree.Tag is TreeNode tndTarget))
                return false;

            if (GetNodeType(tndTarget) != ENodeType.Dataset)
                return false;

            var nd = DatasetFromTreeNode(tndTarget);
            PushDatasetClone(nd);

            HandleActivation();

            return true;
        }
        /// <summary>
        /// Cuts the right-clicked dataset: a copy is pushed, the node is removed and the wallet is
        /// marked dirty. The document's list follows at its next RestoreDocumentFromTree.
        /// </summary>
        private bool HandleCutDataset()
        {
            if (!(ctxmnuTree.Tag is TreeNode tndTarget))
                return false;

            if (GetNodeType(tndTarget) != ENodeType.Dataset)
                return false;

            var anc = FindAnchor(tndTarget);
            if (anc == null)
                throw new ApplicationException("HandleCutDataset: no anchor!");

            var nd = DatasetFromTreeNode(tndTarget);
            PushDatasetClone(nd);

            tndTarget.Parent.Nodes.Remove(tndTarget);
            anc.TheDocument.Dirty = true;
            
            HandleActivation();

            return true;
        }
        /// <summary>
        /// Pastes the most recent clipboard entry into the wallet of the right-clicked node,
        /// renamed to be unique there. Pop removes it from the stack, so the next paste takes the
        /// entry before it.
        /// </summary>
        private bool HandlePasteDataset()
        {
            if (DatasetStack.Count < 1)
                return false;

            if (!(ctxmnuTree.Tag is TreeNode tndTarget))
                return false;

            DocumentAnchor? anc = FindAnchor(tndTarget);
            if (anc == null)
                return false;

            NamedDataset nd = DatasetStack.Pop();
            TreeNode? tndAnchor = FindNodeForAnchor(anc);
            nd.Name = UniqueDatasetName(tndAnchor, nd);
            DropDataset(nd, tndTarget);

            HandleActivation();
            return true;
        }
        /// <summary>
        /// Inserts a dataset node into a wallet: appended when the target is the wallet, placed
        /// before the target when it is a dataset. The dataset and its wallet are marked dirty and
        /// the new node is selected.
        /// </summary>
        private void DropDataset(NamedDataset ndPop, TreeNode tndTarget)
        {
            var tndDropped = CreateDatasetNode(ndPop);

            switch (GetNodeType(tndTarget))
            {
                case ENodeType.Anchor:
                    tndTarget.Nodes.Add(tndDropped);
                    break;
                case ENodeType.Dataset:
                    int index = tndTarget.Parent.Nodes.IndexOf(tndTarget);
                    // A target not found in its parent's collection puts the dataset first.
                    if (index < 0)
                        index = 0;
                    tndTarget.Parent.Nodes.Insert(index, tndDropped);
                    break;
            }

            using (var cg = DataWallet2Main.CursorGuard())
            {
                ndPop.IsDirty = true;
                var anchor = FindAnchor(tndDropped);
                anchor.TheDocument.Dirty = true;
                // Selecting the new node loads it into the grid, so this runs inside the wait
                // cursor.
                TheTreeView.SelectedNode = tndDropped;
            }
        }
        /// <summary>
        /// The new wallet has no file path and starts dirty, so closing it prompts and saving it
        /// goes through Save As.
        /// </summary>
        private void HandleNewWallet()
        {
            DW2Doc doc = DW2Doc.CreateEmptyDocument();
            doc.Dirty = true;
            AddDocumentToTree(doc, null);
            HandleActivation();
        }
        /// <summary>
        /// Changes the right-clicked wallet's password in memory only. The file keeps the old one
        /// until the wallet is saved.
        /// </summary>
        private void HandleChangePassword()
        {
            TreeNode? tndAnchor = ctxmnuTree?.Tag as TreeNode;
            if (tndAnchor == null)
                return;

            DocumentAnchor? anc = FindAnchor(tndAnchor);
            if (anc == null)
                return;

            // A wallet without a password yet has no old one to change, so a first one is entered,
            // as PerformFileSave does.
            var emd = String.IsNullOrEmpty(anc.TheDocument.Password) ?
                FormPassword.EMode.EnterPassword : FormPassword.EMode.ChangePassword;
            if (!GetPassword(emd, anc.TheDocument.Password,
                anc.FileNamePath, out string sNewPassword))
                return;

            anc.TheDocument.Dirty = true;
            anc.TheDocument.Password = sNewPassword;
            HandleActivation();
        }
        /// <summary>
        /// Moves a dataset by drag-and-drop, within a wallet or between two. RemoveDatasetNode
        /// marks the source wallet dirty and DropDataset the target, so both count as changed.
        /// </summary>
        private void HandleTreeViewDragDrop(TreeNode tndTarget, TreeNode tndDrop)
        {
            // Disallow self drop
            if (tndTarget == null || tndDrop == null || tndDrop == tndTarget)
                return;

            // Only interested in dataset-to-datset or dataset-to-anchor
            if (GetNodeType(tndDrop) != ENodeType.Dataset)
                return;

            TreeNode? tndAnchor = tndTarget;
            ENodeType et = GetNodeType(tndTarget);
            DocumentAnchor? da = AnchorFromTreeNode(tndTarget, true);
            NamedDataset? nd = DatasetFromTreeNode(tndTarget, true);

            NamedDataset? ndDrop = DatasetFromTreeNode(tndDrop, true);
            if (ndDrop == null)
                return;
            if (da == null && nd == null)
                return;

            if (et == ENodeType.Dataset)
            {
                tndAnchor = tndTarget.Parent;
                da = AnchorFromTreeNode(tndAnchor);
            }

            TheTreeView.BeginUpdate();
            NamedDataset nds = RemoveDatasetNode(tndDrop);
            DropDataset(nds, tndTarget);
            TheTreeView.EndUpdate();

            HandleActivation();
        }
        /// <summary>
        /// Counts read-only datasets in a wallet. A wallet with no datasets gives bAll true (0 of
        /// 0) and bAny false, so both Set All and Clear All are disabled for it.
        /// </summary>
        private void DatasetReadonlyStatus(TreeNode tndAnchor, out bool bAny, out bool bAll)
        {
            bAny = bAll = false;
            int cSets = tndAnchor.Nodes.Count;

            int cReadOnly = 0;
            foreach (TreeNode tndDataset in tndAnchor.Nodes)
            {
                if (DatasetFromTreeNode(tndDataset).ReadOnly)
                {
                    cReadOnly++;
                    bAny = true;
                }
            }

            bAll = (cReadOnly == cSets);
        }
        /// <summary>
        /// Applies only to a selected dataset node; other selections do nothing.
        /// </summary>
        private void SetDatasetReadOnly(bool bReadOnly)
        {
            TreeNode? tnd;
            ENodeType et = GetSelectedNodeType();
            if (et != ENodeType.Dataset)
                return;

            tnd = TheTreeView.SelectedNode;
            SetDatasetNodeReadOnly(tnd, bReadOnly);
            HandleActivation();
        }
        /// <summary>
        /// No-op when the flag already matches, so nothing is marked dirty needlessly. The grid's
        /// read-only state changes only when the node is the selected one.
        /// </summary>
        private void SetDatasetNodeReadOnly(TreeNode? tnd, bool bReadOnly)
        {
            NamedDataset? nd = DatasetFromTreeNode(tnd, true);
            if (nd == null)
                return;
            if (nd.ReadOnly == bReadOnly)
                return;

            nd.ReadOnly = bReadOnly;
            if (tnd == TheTreeView.SelectedNode)
                TheGrid.Grid.ReadOnly = bReadOnly;

            nd.IsDirty = true;
            ApplyDatasetNodeColor(tnd);
        }
        /// <summary>
        /// Read-only datasets take the configured colors; the rest copy the tree's colors, so this
        /// must run again after the tree's colors change.
        /// </summary>
        private void ApplyDatasetNodeColor(TreeNode tnd)
        {
            NamedDataset? nd = DatasetFromTreeNode(tnd, true);
            if (nd == null)
                return;
            tnd.BackColor = nd.ReadOnly ?
                Color.FromKnownColor(CurrentConfiguration.TreeReadOnlyBackroundColor) : tvSets.BackColor;
            tnd.ForeColor = nd.ReadOnly ?
                Color.FromKnownColor(CurrentConfiguration.TreeReadOnlyForeroundColor) : tvSets.ForeColor;
        }
        private void ApplyAllNodeColors()
        {
            foreach (TreeNode tndAnchor in TheTreeView.Nodes)
            {
                foreach (TreeNode tndDataset in tndAnchor.Nodes)
                    ApplyDatasetNodeColor(tndDataset);
            }
        }
        /// <summary>
        /// Needs a wallet node to be selected, and applies the flag to each of its datasets.
        /// </summary>
        private void SetAnchorReadOnly(bool bReadOnly)
        {
            DocumentAnchor? da = AnchorFromTreeNode(TheTreeView.SelectedNode,true);
            if (da == null)
                return;

            TreeNode tndAnchor = TheTreeView.SelectedNode;
            foreach (TreeNode tndDataset in tndAnchor.Nodes)
                SetDatasetNodeReadOnly(tndDataset, bReadOnly);

            HandleActivation();
        }

        private void RunPasswordGenerationOptionDialog()
        {
            
            // On OK the options go into the static PasswordGenerator and are copied into the
            // configuration at once; the configuration is written at exit.
            using (FrmGenPwd frm = new FrmGenPwd())
            {
                frm.CharacterSet = PasswordGenerator.CharSet;
                frm.MaxChars = PasswordGenerator.MaxChars;
                frm.MinChars = PasswordGenerator.MinChars;

                if (frm.ShowDialog(this)== DialogResult.OK)
                {
                    PasswordGenerator.CharSet = frm.CharacterSet;
                    PasswordGenerator.MaxChars = frm.MaxChars;
                    PasswordGenerator.MinChars = frm.MinChars;
                    StorePasswordParametersIntoConfiguration(); 
                }

            }
        
        }
        /// <summary>
        /// When the stored character set is invalid, all three values are skipped and the generator
        /// keeps its current settings, including the lengths.
        /// </summary>
        private void SetPasswordParametersFromConfiguration()
        {
            if (!PasswordGenerator.ValidCharSet(CurrentConfiguration.PasswordGenerationCharSet))
                return;

            PasswordGenerator.CharSet = CurrentConfiguration.PasswordGenerationCharSet;
            PasswordGenerator.MaxChars = CurrentConfiguration.PasswordGenerationMaxChars;
            PasswordGenerator.MinChars = CurrentConfiguration.PasswordGenerationMinChars;
        }
        private void StorePasswordParametersIntoConfiguration()
        {
            CurrentConfiguration.PasswordGenerationCharSet = PasswordGenerator.CharSet;
            CurrentConfiguration.PasswordGenerationMaxChars = PasswordGenerator.MaxChars;
            CurrentConfiguration.PasswordGenerationMinChars = PasswordGenerator.MinChars;
        }
        /// <summary>
        /// Finds the node whose row holds the point's Y coordinate, ignoring X, so a click right of
        /// a label still hits that node. Parents are tested before their children.
        /// </summary>
        private TreeNode? TreeViewNodeFromPoint(TreeView tvw, Point ptMouse)
        {
            return TreeViewNodeFromPoint(tvw.Nodes, ptMouse);
        }
        private TreeNode? TreeViewNodeFromPoint(TreeNodeCollection nodes, Point ptMouse)
        {
            foreach (TreeNode tnd in nodes)
            {
                Rectangle rct = tnd.Bounds;
                if (rct.Top <= ptMouse.Y && rct.Bottom >= ptMouse.Y)
                    return tnd;

                TreeNode? tndSub = TreeViewNodeFromPoint(tnd.Nodes, ptMouse);
                if (tndSub != null)
                    return tndSub;
            }
            return null;
        }
        /// <summary>
        /// The node under the cursor, or null over empty space, is kept in the menu's Tag, which
        /// the menu's click handlers read later.
        /// </summary>
        private void HandleTreeContextMenuOpening(CancelEventArgs e)
        {
            Point ptClient = TheTreeView.PointToClient(Cursor.Position);

            TreeNode? tndTest = TreeViewNodeFromPoint(TheTreeView, ptClient);
            ENodeType et = GetNodeType(tndTest);

            // The Tag is set before the selection changes, so actions use the clicked node even if
            // the selection change loads another grid.
            ctxmnuTree.Tag = tndTest;
            bool bHaveNode = tndTest != null;
            ctxmnuChangePassword.Enabled = bHaveNode;
            ctxmnuTreeRemove.Enabled = bHaveNode && (
                et == ENodeType.Anchor || et == ENodeType.Dataset);

            ctxmnuTreeSort.Enabled = bHaveNode && (et == ENodeType.Anchor);
            ctxmnuTreeSort.Enabled = bHaveNode;
            ctxmnuTreeRename.Enabled = bHaveNode;
            ctxmnuCreateShortcut.Enabled = bHaveNode && (et == ENodeType.Anchor);
            ctxmnuNewDataset.Enabled = bHaveNode;
            ctxmnuNewWallet.Enabled = true;
            ctxmnuCopyDataset.Enabled = et == ENodeType.Dataset;
            ctxmnuPasteDataset.Enabled = DatasetStack.Count > 0;
            ctxmnuCutDataset.Enabled = et == ENodeType.Dataset;

            // Selecting the clicked node raises AfterSelect, which reloads the grid. The recovery
            // and read-only checks below read the selected node, so they must come after this line.
            if (bHaveNode)
                TheTreeView.SelectedNode = tndTest;

            ctxmnuRecoverPrevious.Enabled = CurrentGridNodeHasRecoveries(out _);
            ctxmnuRecoverPrevious.Text = "Recover Previous Version";

            ctxmnuReadOnly.Visible = et == ENodeType.Dataset;
            ctxmnuSetAllReadOnly.Visible = et == ENodeType.Anchor;
            ctxmnuClearAllReadOnly.Visible = et == ENodeType.Anchor;

            bool bFav = false;
            ctxmnuSetFavorite.Enabled = false;
            if (et == ENodeType.Dataset)
                ctxmnuReadOnly.Checked = CurrentGridDataset.ReadOnly;
            else if (et == ENodeType.Anchor)
            {
                ctxmnuSetFavorite.Enabled = true;

                if (CurrentConfiguration.FavoriteFileSet)
                {
                    DocumentAnchor? da = SelectedAnchor();
                    if (da != null)
                    {
                        string? sfn = da.FileNamePath;
                        // The favorite check compares paths case-sensitively.
                        bFav = !string.IsNullOrEmpty(sfn) && String.Compare(sfn,CurrentConfiguration.LastFileLoaded)==0;
                    }
                }

                // Both read-only items are computed from the wallet node, which was just selected
                // above.
                DatasetReadonlyStatus(TheTreeView.SelectedNode, out bool bSomeReadOnly, out bool bAllReadOnly);
                    ctxmnuSetAllReadOnly.Enabled = !bAllReadOnly;
                    ctxmnuClearAllReadOnly.Enabled = bSomeReadOnly;

            }
            ctxmnuSetFavorite.Checked = bFav;
        }
        /// <summary>
        /// Classifies the remembered last or favorite file; see ERecentFileStatus.
        /// </summary>
        private ERecentFileStatus MostRecentFileStatus()
        {
            var sfn = CurrentConfiguration.LastFileLoaded;
            if (String.IsNullOrEmpty(sfn))
                return ERecentFileStatus.NoRecent;

            if (IsDocumentLoaded(sfn, out TreeNode? _))
                return ERecentFileStatus.AlreadyOpen;

            return ERecentFileStatus.NotOpen;
        }
        /// ////
        /// FILE OPERATIONS
        private bool GetPassword(FormPassword.EMode emd, string? sOldPassword,
            string? sFileNamePath, out string? sPassword)
        {
            // Shows the password dialog and returns true only on OK, with the entered password in
            // sPassword. Unless stored hashes are ignored, the dialog receives the hash the
            // configuration holds for the file.
            sPassword = null;
            DialogResult dr = DialogResult.Cancel;
            using (FormPassword form = new FormPassword(emd, sOldPassword))
            {
                form.IgnoreStoredPasswordHashes = CurrentConfiguration.IgnoreStoredPasswordHashes;
                if (!String.IsNullOrEmpty(sFileNamePath) && !CurrentConfiguration.IgnoreStoredPasswordHashes)
                    form.StoredPasswordHash = CurrentConfiguration.GetStoredHashForFile(sFileNamePath);
                if (!String.IsNullOrEmpty(sFileNamePath))
                    form.FileNamePath = sFileNamePath;

                if ((dr = form.ShowDialog(this)) == DialogResult.OK)
                    sPassword = form.Password;
            }

            return dr == DialogResult.OK;
        }
        /// <summary>
        /// Stamps each dirty dataset with the save time and returns the old stamps, so a failed
        /// save can roll them back.
        /// </summary>
        private List<Tuple<NamedDataset, DateTime>> UpdateDatasetStamps(DW2Doc doc, DateTime dt)
        {
            List<Tuple<NamedDataset, DateTime>> lst = new();
            foreach (NamedDataset nd in doc.Datasets)
            {
                if (nd.IsDirty)
                {
                    lst.Add(Tuple.Create(nd, nd.LastUpdated));
                    nd.LastUpdated = dt;

                }
            }
            return lst;
        }
        private void RestoreDatasetStamps(List<Tuple<NamedDataset, DateTime>> lst)
        {
            foreach(var tuple in lst)
                tuple.Item1.LastUpdated = tuple.Item2;
        }
        /// <summary>
        /// Saves a wallet to its encrypted file. The caller refreshes the anchor's path from
        /// LoadedDocumentPath when this returns true.
        /// </summary>
        private bool PerformFileSave(DW2Doc doc, bool bSaveAs = false)
        {
            var dtThis = DateTime.Now;
            var sfn = doc.LoadedDocumentPath;
            var sPassword = doc.Password;
            string? sNew = null;
            string? sMsg = null;

            bool bEmpty = String.IsNullOrEmpty(sPassword);
            var emd = bEmpty ? FormPassword.EMode.EnterPassword : FormPassword.EMode.VerifyPassword;
            // A wallet without a password is treated as new: a password is asked for and the Save
            // As dialog is forced.
            if (bEmpty) bSaveAs = true;

            if (bEmpty)         // the password is NULL or ""
            {
                if (!GetPassword(emd, sPassword, sfn, out sNew))
                    return false;
                if (emd==FormPassword.EMode.EnterPassword)
                    sPassword = doc.Password = sNew;
            }

            bool b= false;
            // The dialog also appears when the document has no path or its file is gone. It starts
            // in the folder of that path or of the last loaded file.
            if (bSaveAs || string.IsNullOrEmpty(sfn) || !File.Exists(sfn))
            {
                string? sDir = sfn;
                if (String.IsNullOrEmpty(sDir))
                    sDir = CurrentConfiguration.LastFileLoaded;
                if (!String.IsNullOrEmpty(sDir))
                    sDir = Path.GetDirectoryName(sDir);

                using (var sfd = new SaveFileDialog())
                {
                    sfd.Filter = DW2Doc.StandardExtensionFilter;
                    sfd.InitialDirectory = sDir;
                    sfd.FileName = doc.GetSafeFileNameExtension();
                    if (b = (sfd.ShowDialog(this) == DialogResult.OK))
                        sfn = sfd.FileName;
                }
                if (!b)
                    return false;
            }

            // Stamp the date and contents for all datasets
            sMsg = null;
            try
            {
                // The wallet is written beside the old file first, so a failed write leaves the
                // old file in place.
                string sTmp = sfn + ".tmp";

                // Stamp the date and time
                var dtOld = doc.LastUpdated;
                doc.LastUpdated = dtThis;

                // Stamp all dirty datasets
                var lst = UpdateDatasetStamps(doc, dtThis);

                using (var cg=DataWallet2Main.CursorGuard())
                    b = doc.SaveZipEncrypt(sTmp, sPassword, out sMsg);

                if (b)
                {
                    // File.Move does not replace an existing file, so the old one is deleted
                    // first, right after the temporary file was written.
                    if (File.Exists(sfn))
                        File.Delete(sfn);
                    File.Move(sTmp, sfn);

                    // Dirty flags are cleared only after the file is in place.
                    doc.ResetDirty();
                    doc.LoadedDocumentPath = sfn;

                    // The save is recorded in the configuration together with the password used.
                    CurrentConfiguration.RegisterFileAccess(sfn, sPassword);

                }
                else
                {   // restore document and datasets to their original stamps
                    // A failed write restores the wallet's and datasets' previous stamps, so they
                    // still show their last real save.
                    doc.LastUpdated = dtOld;
                    RestoreDatasetStamps(lst);
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
                b = false;
            }

            if (!b)
            {
                MessageBox.Show(this, sMsg, "Document Save Error");
            }

            return b;
        }
        private void SaveUnencrypted()
        {
            // Writes the selected wallet without a password to a file chosen by the user, after
            // the tree's order and pending edits are copied into it.
            string? sFileNamePath = null;
            bool bResult = false;

            DocumentAnchor? anc = SelectedAnchor();
            if (anc == null)
                return;

            PrepareDocumentForSaving(anc);

            using (var sfd = new SaveFileDialog())
            {
                sfd.Filter = DW2Doc.UncompressedExtensionFilter;
                string? sDir = anc.FileNamePath;
                if (String.IsNullOrEmpty(sDir))
                    sDir = CurrentConfiguration.LastFileLoaded;
                if (!String.IsNullOrEmpty(sDir))
                    sDir = Path.GetDirectoryName(sDir);

                sfd.InitialDirectory = sDir;

                string sAnchorName = anc.TheDocument.GetSafeFileNameExtension();
                sAnchorName = Path.GetFileNameWithoutExtension(sAnchorName);
                // The suggested name is the wallet's file name with a ".dw2" extension.
                sfd.FileName = Path.ChangeExtension(sAnchorName, ".dw2");

                if (bResult = (sfd.ShowDialog(this) == DialogResult.OK))
                    sFileNamePath = sfd.FileName;
            }

            if (!bResult ||string.IsNullOrEmpty(sFileNamePath))
                return;

            string? sErr = null;
            // The plain copy does not become the wallet's file: Save keeps writing the encrypted one.
            string? sWalletPath = anc.TheDocument.LoadedDocumentPath;
            try
            {
                anc.TheDocument.LastUpdated = DateTime.Now;
                // A null password is passed. LastUpdated is stamped first, while dirty flags are
                // not touched here.
                if (anc.TheDocument.Save(sFileNamePath, null, out sErr))
                    MessageBox.Show(this, $"Saved as '{sFileNamePath}'", "Wallet Saved");
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
            }
            anc.TheDocument.LoadedDocumentPath = sWalletPath;
            if (sErr != null)
                MessageBox.Show(this, sErr, "Document Save Error");

        }
        /// <summary>
        /// Falls back to the selected wallet when none is given, and does nothing when there is
        /// none.
        /// </summary>
        private void PrepareDocumentForSaving(DocumentAnchor? da)
        {
            if (da == null)
                da = SelectedAnchor();

            if (da == null)
                return;

            RestoreDocumentFromTree(da);
        }
        /// <summary>
        /// After a successful save the anchor's path is taken from the document, so the tree,
        /// history and status all show where it went.
        /// </summary>
        private void HandleFileSave(bool bSaveAs)
        {
            DocumentAnchor? anc = SelectedAnchor();
            if (anc == null)
                return;

            PrepareDocumentForSaving(anc);
            if (PerformFileSave(anc.TheDocument, bSaveAs))
                anc.FileNamePath = anc.TheDocument.LoadedDocumentPath;

            HandleActivation();
        }
        private void HandleFileClose()
        {
            RemoveCurrentDocumentAnchorNode();
        }
        /// <summary>
        /// Opens the remembered file only when it is known and not already open; otherwise returns
        /// false without a message.
        /// </summary>
        private bool OpenMostRecentFile()
        {
            if (MostRecentFileStatus() != ERecentFileStatus.NotOpen)
                return false;

            return HandleFileOpen(CurrentConfiguration.LastFileLoaded);
        }
        /// <summary>
        /// Opens a wallet file into the tree. A null path shows the Open dialog, starting at the
        /// last loaded file. Returns true only when a wallet was added.
        /// </summary>
        private bool HandleFileOpen(string? sfn = null, string? sPassword = null)
        {
            bool bOpened = false;

            if (sfn == null)
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Filter = DW2Doc.ExtensionFilters;
                    string? sDefault = CurrentConfiguration.LastFileLoaded;
                    if (!String.IsNullOrEmpty(sDefault))
                        ofd.FileName = sDefault;

                    if (ofd.ShowDialog(this) == DialogResult.OK)
                        sfn = ofd.FileName;
                }
            }

            // Nothing to do if none selected
            if (sfn != null)
            {
                // Warn if already loaded
                if (IsDocumentLoaded(sfn, out TreeNode? tnd))
                {
                    // A file already open is not loaded again; its existing node is selected
                    // instead.
                    string sMsg = $"The wallet file '{sfn}' is already open.";
                    MessageBox.Show(this, sMsg, "File Open Error");
                    TheTreeView.SelectedNode = tnd;
                }
                else
                {
                    // Supply a password if we don't know one and the contents are obfuscated
                    bool bContinue = !String.IsNullOrEmpty(sPassword);
                    // A password is asked for only when none was given and the file is in the
                    // compressed format. Other files load with the given or null password;
                    // canceling the prompt ends the open.
                    if (!bContinue)
                        if (!DW2Doc.IsCompressedFormat(sfn))
                            bContinue = true;
                        else
                            bContinue = GetPassword(FormPassword.EMode.EnterPassword, null, sfn, out sPassword);

                    if (bContinue)
                    {
                        var doc = (DW2Doc?)null;
                        string? sWarning = null;
                        bool bLoaded;
                        using (var cg = DataWallet2Main.CursorGuard())
                        {
                            // Errors longer than 100 characters are replaced by "Invalid Password"
                            // before being shown.
                            bLoaded = DW2Doc.Load(sfn, sPassword, out doc, out sWarning);
                            if (!bLoaded)
                            {
                                // Summarize overly long messages
                                if (sWarning.Length > 100)
                                    sWarning = "Invalid Password";
                                MessageBox.Show(this, sWarning, "File Open Error");
                                doc = null;
                            }
                        }

                        if (bLoaded)
                        {
                            // Successful opens are recorded in the history and configuration
                            // before the wallet appears in the tree.
                            CurrentConfiguration.RegisterFileAccess(sfn, sPassword);

                            AddDocumentToTree(doc, sfn);
                            bOpened = true;
                        }
                    }
                }
            }

            // Runs whether or not a file opened, so the history list and buttons always reflect
            // the outcome.
            HandleActivation();
            return bOpened;
        }
        /// <summary>
        /// An imported workbook becomes a new wallet without a path, so saving it goes through Save
        /// As.
        /// </summary>
        private void HandleImportExcel()
        {
            string? sErr;
            DW2Doc? doc = null;

            if (!ExcelImportExport.Import(this, out doc, out sErr))
            {
                if (sErr != null)
                    MessageBox.Show(this, sErr, "Excel Import Error");
                doc = null;
            }
            else
                AddDocumentToTree(doc, null);

            HandleActivation();
        }
        /// <summary>
        /// Wallets without a password pass at once; otherwise the current password has to be
        /// re-entered. The Excel and text export paths call this before writing.
        /// </summary>
        private bool VerifyDocumentPassword(DocumentAnchor da)
        {
            if (String.IsNullOrEmpty(da.TheDocument.Password))
                return true;

            return GetPassword(FormPassword.EMode.VerifyPassword, da.TheDocument.Password,
                da.FileNamePath, out _);
        }
        private void HandleExportExcel()
        {
            DocumentAnchor? anc = SelectedAnchor();
            if (anc == null)
                return;

            if (!VerifyDocumentPassword(anc))
                return;

            PrepareDocumentForSaving(anc);

            string? sErr;
            if (!ExcelImportExport.Export(this, anc.TheDocument, out sErr))
            {
                MessageBox.Show(this, sErr, "Excel Export Error");
            }
            HandleActivation();
        }
        /// <summary>
        /// Replaces each character the platform forbids in file names with '_', then trims. On
        /// Windows "A/B: C" becomes "A_B_ C". An empty result gives null.
        /// </summary>
        private string? MakeSafeFileName(string sNameIn)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();
            StringBuilder sb = new StringBuilder();

            foreach (var ch in sNameIn)
            {
                char chUse = ch;
                if (invalidChars.Contains(ch))
                    chUse = '_';
                sb.Append(chUse);
            }

            var sRet = sb.ToString().Trim();
            if (!String.IsNullOrEmpty(sRet))
                return sRet;

            return null;

        }
        /// <summary>
        /// Both text dialogs start in the folder of the last loaded wallet and use the configured
        /// text-file filters; the caller disposes them.
        /// </summary>
        private OpenFileDialog PrepareTextFileOpenDialog(string? sNameExtHint = null)
        {
            var dlg = new OpenFileDialog();
            string? initialPath = CurrentConfiguration.LastFileLoaded;
            if (!String.IsNullOrEmpty(initialPath))
                dlg.InitialDirectory = Path.GetDirectoryName(initialPath);

            if (sNameExtHint != null)
                dlg.FileName = sNameExtHint;
            dlg.Filter = Configurator.TextFileOpenSaveFilters;

            return dlg;
        }
        private SaveFileDialog PrepareTextFileSaveDialog(string? sNameExtHint = null)
        {
            var dlg = new SaveFileDialog();
            string? initialPath = CurrentConfiguration.LastFileLoaded;
            if (!String.IsNullOrEmpty(initialPath))
                dlg.InitialDirectory = Path.GetDirectoryName(initialPath);

            if (sNameExtHint != null)
                dlg.FileName = sNameExtHint;
            dlg.Filter = Configurator.TextFileOpenSaveFilters;

            return dlg;
        }

        /// <summary>
        /// Imports a delimited text file as a new dataset at the end of the selected wallet, using
        /// the configured delimiter and header setting.
        /// </summary>
        private void HandleImportText()
        {
            var da = SelectedAnchor();
            if (da == null)
                return;

            var anchorNode = FindNodeForAnchor(da);

            string? sFileNamePath = null;
            var dr = DialogResult.Cancel;
            using (var dlg = PrepareTextFileOpenDialog(null))
            {
                dr = dlg.ShowDialog(this);
                if (dr == DialogResult.OK)
                    sFileNamePath = dlg.FileName;
            }
            if (dr != DialogResult.OK)
                return;

            string? sErr = null;
            NamedDataset? nd = null;
            try
            {
                char cDelim = CurrentConfiguration.GetDelimiter();
                bool bHasHeader = CurrentConfiguration.DataHasHeader;
                TabbedData? td = TabbedFileHandler.LoadFile(sFileNamePath, cDelim, bHasHeader, out sErr);
                if (td == null)
                    throw new ApplicationException($"Loading text: {sErr}");
                // The dataset is named after the file without its extension and made unique, so
                // "Banks.csv" in a wallet that already has "Banks" gives "Banks 2".
                nd = new NamedDataset(Path.GetFileNameWithoutExtension(sFileNamePath), td);
                nd.Name = UniqueDatasetName(anchorNode, nd);
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
            }

            if (sErr != null)
            {
                sErr = $"Error: {sErr} ({sFileNamePath})";
                MessageBox.Show(this, sErr, "Text File Open Error");
                return;
            }
            // DropDataset marks the dataset and wallet dirty and selects the new node.
            DropDataset(nd, anchorNode);
        }
        private void HandleExportText()
        {
            // Grid edits are saved first so the export includes them.
            this.SaveUpdatedDatasetGridIf();
            // The menu and button are enabled only for a dataset selection; DatasetFromTreeNode
            // without the test flag throws for a wallet node.
            NamedDataset? nd = DatasetFromTreeNode(TheTreeView.SelectedNode);
            if (nd == null)
                return;

            // A name with no usable characters falls back to "ExportedDataset".
            string? safeName = MakeSafeFileName(nd.Name);
            if (safeName == null)
                safeName = "ExportedDataset";

            string? sFileNamePath = null;
            var dr= DialogResult.Cancel;
            using (var dlg = PrepareTextFileSaveDialog(null))
            {
                dlg.FileName = safeName;
                dr=dlg.ShowDialog(this);
                if (dr == DialogResult.OK)
                    sFileNamePath = dlg.FileName;
            }
            if (dr != DialogResult.OK)
                return;

            string? sErr = null;
            var anc= SelectedAnchor();
            // The password check comes after the file is chosen; a failed check cancels without
            // writing anything.
            if (!VerifyDocumentPassword(anc))
                return;


            try
            {
                char cDelim = CurrentConfiguration.GetDelimiter();
                bool bHasHeader= CurrentConfiguration.DataHasHeader;
                TabbedData.ESaveOptions eso=CurrentConfiguration.GetSaveOptions();
                // The configured save options decide the written layout; a failure message from
                // SaveFile is raised and shown.
                if (!TabbedFileHandler.SaveFile(nd.Dataset, sFileNamePath, cDelim, eso, out sErr))
                    throw new ApplicationException(sErr);
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
            }

            if (sErr!=null)
            {
                MessageBox.Show(this, sErr, "Text File Save Error");
            }
        }

        /// <summary>
        /// Adds one item per browser value that BrowserLauncher has information for, with the value
        /// in Tag. Called once at load, so the opening handler is subscribed once.
        /// </summary>
        private void PopulateWebBrowserMenu()
        {
            menuOptionsWebBrowser.DropDownItems.Clear();

            Array arrBrowsers = Enum.GetValues(typeof(BrowserLauncher.EBrowser));
            foreach (BrowserLauncher.EBrowser eb in arrBrowsers)
            {
                BrowserLauncher.BrowserInfo? bi = BrowserLauncher.GetInfo(eb);
                if (bi == null)
                    continue;

                var item = new ToolStripMenuItem(bi.DisplayName);
                item.Tag = eb;
                item.Click += WebBrowserItem_Click;
                menuOptionsWebBrowser.DropDownItems.Add(item);
            }

            menuOptionsWebBrowser.DropDownOpening += HandleWebBrowserMenuPopUp;
        }
        /// <summary>
        /// Checks the item of the configured default browser and unchecks the rest.
        /// </summary>
        private void HandleWebBrowserMenuPopUp(Object? sender, EventArgs e)
        {
            foreach (ToolStripMenuItem item in menuOptionsWebBrowser.DropDownItems)
            {
                BrowserLauncher.EBrowser eb = (BrowserLauncher.EBrowser) item.Tag;
                item.Checked = (CurrentConfiguration.DefaultBrowser == eb); 
            }
        }
        /// <summary>
        /// The choice is stored in the configuration and used by every later LaunchBrowser call.
        /// </summary>
        private void WebBrowserItem_Click(Object? sender, EventArgs e)
        {
            if ((sender as ToolStripMenuItem) == null)
                return;

            BrowserLauncher.EBrowser eb = (BrowserLauncher.EBrowser) ((ToolStripMenuItem)sender).Tag;
            CurrentConfiguration.DefaultBrowser = eb;
        }
        /// <summary>
        /// Opens the URL in the configured browser; a false return or an exception is shown as an
        /// error.
        /// </summary>
        private void LaunchBrowser(string sUrl)
        {
           string? sErr = null;

            try
            {
                if (!BrowserLauncher.BrowseUrl(CurrentConfiguration.DefaultBrowser, sUrl, null))
                    sErr = "Launch of browser failed.";
            }
            catch (Exception ex)
            {
                sErr = ex.Message;

            }

            if (sErr != null)
            {
                MessageBox.Show(this, sErr, "Browser Launch Failed");
            }
        }
        /// <summary>
        /// Asks once: only on a first-run configuration while types are unregistered. The flag is
        /// cleared before the question, so a No is not asked again.
        /// </summary>
        private void CheckRegistrationDesired()
        {
            if (CurrentConfiguration.IsInitialConfiguration)
            {
                if (!AreDocumentTypesRegistered)
                {
                    CurrentConfiguration.IsInitialConfiguration = false;
                    if (DataWallet2Main.YesNoQuestion("Documents are not registered yet. Do it now?",
                        "Document Registration"))
                        RegisterDocumentTypes(true);
                }
            }
        }
        /// <summary>
        /// Handles a request from another instance: the first argument that names an existing file
        /// or does not start with '/' or '-' is opened as a wallet. cTimerEntries guards against
        /// reentry. HandleFileOpen shows modal dialogs, which keep processing messages and can let
        /// this timer fire again, and the nested call then does nothing.
        /// </summary>
        private void HandleTimer()
        {
            // Only the outermost call does any work. Payloads are read from
            // DataWallet2Main.Mutexor when one is available.
            if (cTimerEntries++ == 0)
            {
                MXPBasicPayload bp;
                if (DataWallet2Main.Mutexor != null)
                    if (DataWallet2Main.Mutexor.PayloadAvailable(out bp))
                    {
                        string? sfn = null;
                        foreach (var arg in bp.CommandLineArguments)
                        {
                            if (!String.IsNullOrEmpty(arg))
                            {
                                // "-x" is skipped unless a file of that name exists; a relative
                                // name such as "Home.dat" is taken as is.
                                char chFirst = arg[0];
                                // An absolute Unix path starts with '/' too.
                                if ((chFirst != '/' && chFirst != '-') || File.Exists(arg))
                                {
                                    sfn = arg;
                                    break;
                                }
                            }
                        }

                        // A minimized window is restored. Otherwise it is minimized, shown and
                        // restored again so that it comes to the front before the file opens.
                        if (sfn != null)
                        {
                            // Toggle the minimized state to pop to top
                            if (this.WindowState == FormWindowState.Minimized)
                                this.WindowState = FormWindowState.Normal;
                            else
                            {
                                this.WindowState = FormWindowState.Minimized;
                                this.Show();
                                this.WindowState = FormWindowState.Normal;
                            }

                            HandleFileOpen(sfn);
                        }
                    }
            }

            cTimerEntries--;
        }
        /// <summary>
        /// Opens a help file from the help directory as a URL, with an optional bookmark; no file
        /// name means the user's guide.
        /// </summary>
        public void ShowHelpGuide(string? sHelpFile = null, string? sBookmark = null)
        {
            if (String.IsNullOrEmpty(sHelpFile))
                sHelpFile = Configurator.HelpUsersGuide;

            string sFile = Path.Combine(Configurator.HelpDirectory, sHelpFile);
            BrowserLauncher.ShellStart(new ProcessStartInfo(BrowserLauncher.UrlFromFileName(sFile, sBookmark)) { WorkingDirectory = Configurator.HelpDirectory });
        }
        private void HandleCreateShortcut()
        {
            const string sCaption = "Create Desktop Shortcut";

            DocumentAnchor? anc = SelectedAnchor();
            if (anc == null)
                return;

            // Creating the shortcut requires the document types to be registered first.
            if (!AreDocumentTypesRegistered)
            {
                MessageBox.Show(this, "Please register document types first.  See the \"Options\" menu item \"Register Documents\"",
                    sCaption);
                return;
            }

            if (anc.TheDocument.DesktopShortcutCreated && !DataWallet2Main.YesNoQuestion(
                "A shortcut was already created for this file. Continue anyway?",sCaption))
                return;

            // The link needs a saved file to point to; the path comes from the document, not from
            // the anchor.
            string? sfnSrc = anc.TheDocument?.LoadedDocumentPath;
            if (String.IsNullOrEmpty(sfnSrc))
            {
                MessageBox.Show(this, "This wallet has not been saved yet. Please save the file and retry.",
                    sCaption);
                return;
            }

            string? sErr;
            string? sfnDescrip = $"DataWallet2: {Path.GetFileName(sfnSrc)}";
            // The link is named after the wallet file with ".lnk", and its description reads
            // "DataWallet2: " plus the file name.
            string? sfnLink = Path.GetFileNameWithoutExtension(sfnSrc);
            sfnLink += ".lnk";
            var smCreator = new ShortCutMaker();
            if (!smCreator.Create(null, sfnSrc, sfnDescrip, sfnLink, out sErr))
            {
                MessageBox.Show(this, sErr, "Create Shortcut Failed");
                return;
            }
            // The flag is kept in the document and marked dirty, so it is written with the next
            // save.
            anc.TheDocument.DesktopShortcutCreated = true;
            anc.TheDocument.Dirty = true;
        }

        /// <summary>
        /// TESTING
        /// </summary>
        /// 
        private void HandleTest()
        {
            // The Test menu item runs a sort of the whole tree.
            SortTree();
        }
        private void TestContinuation()
        {
            var ct = new ContinuationTester();
            ct.Test(5);
        }
        private void TextExportPatternFieldsList()
        {
            // Round trip of the pattern list: saved to XML, read back, then the embedded default
            // list is loaded; the first failure is reported and stops the test.
            PatternFieldsList pfl = TabbedField.Inventory.GetPatternList();
            string? sErr;
            string sFileNamePath = "c:\\Users\\Tester\\Documents\\Visual Studio 2022\\Projects\\TabbedOutput\\DataWallet2\\Test\\pfl.xml";
            if (!pfl.SaveAsXml(sFileNamePath, out sErr))
            {
                MessageBox.Show(this, sErr, "Error Saving Patterns");
                return;
            }

            if (PatternFieldsList.ReadXmlList(sFileNamePath, out sErr) == null)
            {
                MessageBox.Show(this, sErr, "Error Loading Patterns");
                return;
            }

            if (PatternFieldsList.LoadPatternResources(out sErr, "DefaultPatternList.xml") == null)
            {
                MessageBox.Show(this, sErr, "Error Loading Pattern Resources");
                return;
            }
        }
        // For deliberate testing of exception handling
        private void TestException()
        {
            throw new ApplicationException("Test exception happened!");
        }
        /// <summary>
        /// Cycle document thru Import from Excel -> Export to Excel -> Save -> Open with password
        /// </summary>
        private void TestImportExportOpenClose()
        {
            // Each step reports its own error and the test goes on where it can.
            const string sPassword = "TemporaryPassword";

            string? sErr;
            DW2Doc? doc1 = null;
            DW2Doc? doc2 = null;

            // Step 1 Import
            if (!ExcelImportExport.Import(this, out doc1, out sErr))
            {
                if (sErr != null)
                    MessageBox.Show(this, sErr, "Excel Import Error");
                doc1 = null;
            }

            if (!ExcelImportExport.Export(this, doc1, out sErr))
            {
                MessageBox.Show(this, sErr, "Excel Export Error");
            }


            if (doc1 != null)
            {
                string? sfn = null;
                using (var sd = new SaveFileDialog())
                    if (sd.ShowDialog(this) == DialogResult.OK)
                    {
                        sfn = sd.FileName;
                        doc1.PrettyName = "Test Wallet";

                        if (!doc1.SaveZipEncrypt(sfn, sPassword, out sErr))
                        {
                            MessageBox.Show(this, sErr, "Document Save Error");
                        }
                    }

                // File.Exists returns false for a null path, so canceling the save dialog skips
                // the reload.
                if (File.Exists(sfn))
                {
                    if (!DW2Doc.Load(sfn, sPassword, out doc2, out sErr))
                    {
                        MessageBox.Show(this, sErr, "Document Load Error");
                    }
                }
            }
        }

        #region ZoomEtc
        /// <summary>
        /// Union keeps the smallest left and top and the largest right and bottom. The seed's left
        /// and top are int.MaxValue, so the first screen's left and top replace them.
        /// </summary>
        private Rectangle GetScreenRectangle()
        {
            Rectangle rct= new Rectangle(int.MaxValue, int.MaxValue,
                int.MinValue, int.MinValue);
            foreach (Screen scr in Screen.AllScreens)
            {
                rct = Rectangle.Union(rct, scr.Bounds);
            }
            return rct;
        }
        /// <summary>
        /// Accepts a stored position only when both the top-left and bottom-right corners fall
        /// inside the union of all screens. For a location of (100,100) and a size of 800x600, the
        /// second point tested is (900,700). A point in a gap between screens of different sizes
        /// still passes.
        /// </summary>
        private bool FormLocationValid(Point ptLocation, Size szForm)
        {
            Rectangle rctAll = GetScreenRectangle();

            // Default layout is okay when form is off screen
            if (!rctAll.Contains(ptLocation))
                return false;

            // check diagonal corner too
            var ptTest = new Point(ptLocation.X + szForm.Width, ptLocation.Y + szForm.Height);
            bool bValid = rctAll.Contains(ptTest);

            Trace.WriteLine($"FormLocationValid: stored location is {(bValid?string.Empty:"not ")}valid");
            return bValid;
        }
        private void SetFormSizeLocation()
        {
            // ignore moves when the form has been minimized
            if (WindowState != FormWindowState.Normal)
                return;

            // The stored zoom is applied before the stored size, so the final size is the one
            // saved.
            InitialZoom();

            // Sanity check stored locations against screen dimensions
            if (FormLocationValid(CurrentConfiguration.MainFormLocation, CurrentConfiguration.MainFormSize))
            {
                // A negative X or a non-positive height leaves the designer's value.
                if (CurrentConfiguration.MainFormLocation.X >= 0)
                    this.Location = CurrentConfiguration.MainFormLocation;

                if (CurrentConfiguration.MainFormSize.Height > 0)
                    this.Size = CurrentConfiguration.MainFormSize;
            }

            // The splitter distance is restored even when the stored bounds were rejected.
            if (CurrentConfiguration.SplitMainDistance > 0)
                splitMain.SplitterDistance = CurrentConfiguration.SplitMainDistance;
        }
        /// <summary>
        /// Records the bounds and splitter only in the Normal state.
        /// </summary>
        private void CaptureFormSizeLocation()
        {
            // ignore moves when the form has been minimized
            if (WindowState == FormWindowState.Normal)
            {
                CurrentConfiguration.MainFormSize = this.Size;
                CurrentConfiguration.MainFormLocation = this.Location;
                CurrentConfiguration.SplitMainDistance = splitMain.SplitterDistance;
            }
        }
        /// <summary>
        /// Applies the stored zoom factor once at startup. ZoomScale holds the factor of the most
        /// recent zoom step.
        /// </summary>
        private void InitialZoom()
        {
            if (CurrentConfiguration != null)
            {
                if (CurrentConfiguration.ZoomScale.Height > 0.0f)
                    this.Scale(CurrentConfiguration.ZoomScale);
            }
        }
        /// <summary>
        /// KeyPreview lets the form see Ctrl+plus and Ctrl+minus before the focused control does.
        /// </summary>
        private void PrepareForZooming()
        {
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = false;
            this.MouseWheel += this.MouseWheelZoomer;
            this.KeyPreview = true;
            this.KeyDown += KeyDownZoomer;
        }

        /// <summary>
        /// Ctrl plus the main or keypad plus key zooms in, and the minus keys zoom out.
        /// float.MaxValue marks that no zoom key was pressed.
        /// </summary>
        private void KeyDownZoomer(Object? sender, KeyEventArgs e)
        {
            if (!Control.ModifierKeys.HasFlag(Keys.Control))
                return;

            float fDelta = float.MaxValue;
            // The key code alone: under Mono, KeyValue also carries the modifier bits.
            switch (e.KeyCode)
            {
                case Keys.Add:
                case Keys.Oemplus:
                    fDelta = 1; break;
                case Keys.Subtract:
                case Keys.OemMinus:
                    fDelta = -1; break;
                default:
                    break;
            }
            if (fDelta != float.MaxValue)
            {
                // Marked handled so the focused control does not also act on the key.
                e.Handled = true;
                ZoomInOut(fDelta);
            }
        }
        /// <summary>
        /// One wheel notch reports a delta of 120, so each notch is one zoom step: a single notch
        /// gives 1, and a fast two-notch turn gives 2.
        /// </summary>
        private void MouseWheelZoomer(object? sender, MouseEventArgs e)
        {
            if (!Control.ModifierKeys.HasFlag(Keys.Control))
                return;

            float fDelta = (float)e.Delta / 120.0f;
            ZoomInOut(fDelta);
        }
        /// <summary>
        /// One step of +1 scales fonts by 1.05 and the form by 1 + 0.05/1.5, about 1.033. A step of
        /// -1 gives 0.95 and about 0.967; the form grows more slowly than its fonts.
        /// </summary>
        private void ZoomInOut(float fDelta)
        {
            const float fDeltaInterval = 0.05f;
            float fStep1 = fDeltaInterval * fDelta;
            float fFontScale = 1.0f + fStep1;
            float fFormScale = 1.0f + fStep1 / 1.50f;

           SizeF szZoomFactor = new SizeF(fFormScale, fFormScale);
            this.Scale(szZoomFactor);
            Font fntOld = this.Font;
            this.Font = new Font(fntOld.FontFamily, fntOld.Size * fFontScale, fntOld.Style);
            // The replaced font is disposed right after the new one takes its place.
            fntOld.Dispose();

            CurrentConfiguration.ZoomScale = szZoomFactor;
        }
        #endregion
        #region Printing and Print Preview
        private PrintDataset.DatasetTuple NamedDatasetToTuple(NamedDataset nd)
        {
            return new PrintDataset.DatasetTuple(
                nd.Name, nd.Dataset);
        }
        /// <summary>
        /// The tuple list is titled with the wallet name and holds one tuple per dataset, in the
        /// document's order.
        /// </summary>
        private PrintDataset.DatasetTupleList DocumentToTupleList(DW2Doc doc)
        {
            PrintDataset.DatasetTupleList tpl =
                new PrintDataset.DatasetTupleList(doc.PrettyName);
            if (doc != null)
                foreach (var nd in doc.Datasets)
                    tpl.Add(NamedDatasetToTuple(nd));
            return tpl;
        }
        /// <summary>
        /// Builds a printer for one dataset, with the whole wallet as context, or for the whole
        /// wallet when no dataset is given. Print parameters are taken from the grid, and page
        /// settings are shared.
        /// </summary>
        private PrintDataset GetDatasetPrinter(DW2Doc theDoc, NamedDataset theSet)
        {
            PrintDataset.PrintParams prms = new PrintDataset.PrintParams(this.TheGrid);
            PrintDataset? psd = null;

            var tplList = DocumentToTupleList(theDoc);
            if (theSet != null)
            {
                var tplData = NamedDatasetToTuple(theSet);
                psd = new PrintDataset(tplList, tplData, prms);
            }
            else
                psd = new PrintDataset(tplList, prms);

            psd.DefaultPageSettings = GetPageSettings();

            return psd;
        }
        /// <summary>
        /// Created once per session from the stored landscape flag and then reused, so other page
        /// choices last only until the program exits.
        /// </summary>
        private PageSettings GetPageSettings()
        {
            // Remember only orientation settings
            if (PrintSettings == null)
            {
                PrintSettings = new PageSettings();
                PrintSettings.Landscape = CurrentConfiguration.UseLandscapePrinting;

            }
            return PrintSettings;
        }
        private void SavePageSettings()
        {
            if (PrintSettings != null)
                CurrentConfiguration.UseLandscapePrinting = PrintSettings.Landscape;
        }
        /// <summary>
        /// SavePageSettings runs whatever the dialog returns; errors from the dialog are shown
        /// rather than thrown.
        /// </summary>
        private void HandlePrintSetup()
        {
            try
            {
                using (PageSetupDialog psd = new PageSetupDialog())
                {
                    psd.PageSettings = GetPageSettings();
                    psd.ShowDialog();
                    SavePageSettings();
                }
            }
            catch (Exception ex)
            {
                string sMsg = $"Page setup error: {ex.Message}";
                MessageBox.Show(this, sMsg, "Page Setup Error");
            }
        }
        /// <summary>
        /// Prints the whole wallet when a wallet node is selected, or one dataset when a dataset
        /// node is.
        /// </summary>
        private void HandlePrint()
        {
            if(!GetSelectedItems(out var doc, out var nd))
                return;

            HandlePrint(doc, nd);
        }
        private void HandlePrint(DW2Doc? theDoc, NamedDataset? theSet)
        {
            try
            {
                // Grid edits and the tree's datasets are brought into the document first so the
                // printout includes them.
                PrepareDocumentForSaving(null);

                PrintDataset psd = GetDatasetPrinter(theDoc, theSet);

                using (PrintDialog dlg = new PrintDialog())
                {
                    dlg.Document = psd;

                    // Note this takes a while with large amounts of data before selector appears
                    Cursor.Current = Cursors.WaitCursor;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        psd.Print();
                        // The landscape choice is stored only after a print actually runs.
                        this.SavePageSettings();
                    }

                    Cursor.Current = Cursors.Default;
                }

            }
            catch (Exception ex)
            {

                string sMsg = $"Printing error: {ex.Message}";
                MessageBox.Show(this, sMsg, "Printing Error");
            }
        }
        private void HandlePrintPreview()
        {
            if(!GetSelectedItems(out var doc, out var nd))
                return;
            HandlePrintPreview(doc, nd);
        }
        private void HandlePrintPreview(DW2Doc? theDoc, NamedDataset? theSet)
        {

            // With nothing selected, no preview is shown.
            if (theDoc == null && theSet == null)
                return;

            try
            {
                // Grid edits and the tree's datasets are brought into the document first so the
                // preview includes them.
                PrepareDocumentForSaving(null);

                float fDpiX, fDpiY;
                using (Graphics g = this.TheGrid.Grid.CreateGraphics())
                {
                    fDpiX = g.DpiX;
                    fDpiY = g.DpiY;
                }

                PrintDataset psd = GetDatasetPrinter(theDoc, theSet);

                using (var form = new PrintPreviewDialog())
                {
                    form.Document = psd;
                    // Show even if it's empty
                    form.ShowDialog();
                     
                    // The preview's orientation setting is stored after the window closes.
                    SavePageSettings();
                }
            }
            catch (Exception ex)
            {

                string sMsg = $"Print preview error: {ex.Message}";
                MessageBox.Show(this, sMsg, "Print Preview Error");
            }
        }
        #endregion
        #region Event Handlers
        private void menuFilePageSetup_Click(object sender, EventArgs e)
        {
            HandlePrintSetup();
        }
        private void menuFilePrintPreview_Click(object sender, EventArgs e)
        {
            HandlePrintPreview();
        }
        private void menuFilePrint_Click(object sender, EventArgs e)
        {
            HandlePrint();
        }
        private void menuOptionsTest_Click(object sender, EventArgs e)
        {
            HandleTest();
        }
        private void FormDataWallet2_Load(object sender, EventArgs e)
        {
            HandleLoad();
        }
        private void menuFileOpen_Click(object sender, EventArgs e)
        {
            HandleFileOpen();
        }
        private void menuFileNew_Click(object sender, EventArgs e)
        {
            HandleNewWallet();
        }
        private void menuHelpAbout_Click(object sender, EventArgs e)
        {
            HandleHelpAbout();
        }
        private void menuHelpUsersGuide_Click(object sender, EventArgs e)
        {
            ShowHelpGuide();
        }
        /// <summary>
        /// A false return from HandleClosing cancels the close, keeping the window and its wallets
        /// open.
        /// </summary>
        private void FormDataWallet2_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = !HandleClosing(); 
        }
        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HandleTreeNodeRename();
        }
        private void ctxmnuTree_Opening(object sender, CancelEventArgs e)
        {
            HandleTreeContextMenuOpening(e);
        }
        private void menuActionsExcelImport_Click(object sender, EventArgs e)
        {
            HandleImportExcel();
        }
        private void menuActionsExportExcel_Click(object sender, EventArgs e)
        {
            HandleExportExcel();
        }
        private void menuFileSave_Click(object sender, EventArgs e)
        {
            HandleFileSave(false);
        }
        private void menuFileSaveAs_Click(object sender, EventArgs e)
        {
            HandleFileSave(true);
        }
        private void menuFileExit_Click(object sender, EventArgs e)
        {
            HandleExit();
        }
        private void menuFileClose_Click(object sender, EventArgs e)
        {
           HandleFileClose();
        }
        private void menuActionsFindReplace_Click(object sender, EventArgs e)
        {
            HandleFindReplace(true);
        }
        private void ctxmnuNewDataset_Click(object sender, EventArgs e)
        {
            HandleNewDataset();
        }
        private void ctxmnuNewWallet_Click(object sender, EventArgs e)
        {
           HandleNewWallet();  
        }
        private void ctxmnuChangePassword_Click(object sender, EventArgs e)
        {
            HandleChangePassword();
        }
        private void ctxmnuTreeRemove_Click(object sender, EventArgs e)
        {
            HandleRemoveAnchorOrDatasetNode();            
        }
        private void ctxmnuCopyDataset_Click(object sender, EventArgs e)
        {
            HandleCopyDataset();
        }
        private void ctxmnuCutDataset_Click(object sender, EventArgs e)
        {
            HandleCutDataset();
        }
        private void ctxmnuPasteDataset_Click(object sender, EventArgs e)
        {
            HandlePasteDataset();
        }
        private void ctxmnuTreeSort_Click(object sender, EventArgs e)
        {
           HandleSortAnchorDatasets();
        }
        private void ctxmnuRecoverPrevious_Click(object sender, EventArgs e)
        {
            RecoverCurrentGrid();
        }
        /// <summary>
        /// Adding or removing tree controls hides the find/replace window, so it cannot keep
        /// working on a list of nodes that changed.
        /// </summary>
        private void tvSets_ControlAdded(object sender, ControlEventArgs e)
        {
            HideFindReplaceForm();
        }
        private void tvSets_ControlRemoved(object sender, ControlEventArgs e)
        {
            HideFindReplaceForm();
        }
        /// <summary>
        /// Every selection change, by click, code or keyboard, goes through ReselectTreeView.
        /// </summary>
        private void tvSets_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ReselectTreeView();
        }
        private void tvSets_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            FinishTreeNodeRename(e);
        }
        /// <summary>
        /// Only tree-node data is accepted, and only as a move.
        /// </summary>
        private void tvSets_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(typeof(TreeNode)) ?
                DragDropEffects.Move : DragDropEffects.None;
        }
        /// <summary>
        /// The drag is canceled when the sender is not this tree.
        /// </summary>
        private void tvSets_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (!(sender is TreeView tv) || tv != tvSets)
                e.Action = DragAction.Cancel;
        }
        private void tvSets_DragDrop(object sender, DragEventArgs e)
        {
            // Extract cursor position but verify that something was actually
            // at the cursor point
            Point ptClient = TheTreeView.PointToClient(new Point(e.X, e.Y));
            // The drop target is the node whose row holds the cursor's Y position; a drop over
            // empty space does nothing.
            TreeNode? tndTarget = TreeViewNodeFromPoint(TheTreeView, ptClient);
            if (tndTarget != null)
            {
                string sName = tndTarget.Text;
            }

            // If point doesn't intersect a node we don't even need to bother
            if (tndTarget != null && e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
            {
                // Remove the dragged node from its place and insert
                // it at the node under the mouse cursor.
                if (e.Data.GetData("System.Windows.Forms.TreeNode") is TreeNode tndDrop)
                {
                    HandleTreeViewDragDrop(tndTarget, tndDrop);
                }
            }
        }
        private void tvSets_DragOver(object sender, DragEventArgs e)
        {
            Point ptClient = TheTreeView.PointToClient(new Point(e.X, e.Y));
            TreeNode? tndTest = TreeViewNodeFromPoint(TheTreeView, ptClient);
            // Moves are offered only over a node.
            e.Effect = tndTest != null ? DragDropEffects.Move : DragDropEffects.None;
        }
        private void tvSets_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Dragging requires the Control modifier key
            if (!Control.ModifierKeys.HasFlag(Keys.Control))
                return;

            var ddeOps = DragDropEffects.None;
            // Wallet nodes start a drag that allows no effect, so only datasets can be dropped.
            if (e.Item is TreeNode tnd && GetNodeType(tnd) == ENodeType.Dataset)
                ddeOps |= DragDropEffects.Move;
            DoDragDrop(e.Item, ddeOps);
        }
        private void tvSets_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = false;
        }
        private void tsbutnExit_Click(object sender, EventArgs e)
        {
            HandleExit();
        }
        private void tsbutnInfo_Click(object sender, EventArgs e)
        {
            HandleHelpAbout();
        }
        private void tsbutnSettings_Click(object sender, EventArgs e)
        {
            HandleSettings();
        }
        private void tsbutnOpen_Click(object sender, EventArgs e)
        {
            HandleFileOpen();
        }
        private void tsbutnSave_Click(object sender, EventArgs e)
        {
            HandleFileSave(false);
        }
        private void tsbutnFavorite_Click(object sender, EventArgs e)
        {
            OpenMostRecentFile();
        }
        private void menuFileOpenRecent_Click(object sender, EventArgs e)
        {
            OpenMostRecentFile();
        }
        private void tsbutnClose_Click(object sender, EventArgs e)
        {
            RemoveCurrentDocumentAnchorNode();
        }
        private void tsbutnFind_Click(object sender, EventArgs e)
        {
            HandleFindReplace(true);
        }
        private void tsbutnFindInDataset_Click(object sender, EventArgs e)
        {
            HandleFindReplace(false);
        }
        private void menuOptionsRegDocTypes_Click(object sender, EventArgs e)
        {
            RegisterDocumentTypes(true);
        }
        private void menuOptionsDeregDocTypes_Click(object sender, EventArgs e)
        {
            RegisterDocumentTypes(false);
        }
        private void FormDataWallet2_Resize(object sender, EventArgs e)
        {
            UpdateStatus();
        }
        private void FormDataWallet2_Shown(object sender, EventArgs e)
        {
            HandleShown();
        }

        private void menuOptionsMinimizeTrayIcon_Click(object sender, EventArgs e)
        {
            HandleTrayIconClick();
        }
        /// <summary>
        /// Takes effect at the next password dialog, which receives no stored hash while this is
        /// set.
        /// </summary>
        private void menuOptionsIgnoreHashes_Click(object sender, EventArgs e)
        {
            CurrentConfiguration.IgnoreStoredPasswordHashes = !CurrentConfiguration.IgnoreStoredPasswordHashes;
            menuOptionsIgnoreHashes.Checked = CurrentConfiguration.IgnoreStoredPasswordHashes;
        }

        private void menuOptionsSetPasswordOptions_Click(object sender, EventArgs e)
        {
            RunPasswordGenerationOptionDialog();
        }
        private void tsbutnMenuHide_Click(object sender, EventArgs e)
        {
            HandleToggleMenu(false);
        }

        private void tsbutnMenuShow_Click(object sender, EventArgs e)
        {
            HandleToggleMenu(true);
        }

        private void menuActionsImportText_Click(object sender, EventArgs e)
        {
            HandleImportText();
        }

        private void menuActionsExportText_Click(object sender, EventArgs e)
        {
            HandleExportText();
        }

        private void tsbutnTextImport_Click(object sender, EventArgs e)
        {
            HandleImportText();
        }

        private void tsbutnTextExport_Click(object sender, EventArgs e)
        {
            HandleExportText();
        }

        private void tsbutnRecover_Click(object sender, EventArgs e)
        {
            RecoverCurrentGrid();
        }

        private void menuOptionsSettings_Click(object sender, EventArgs e)
        {
            HandleSettings();
        }

        private void menuOptionsEditPatterns_Click(object sender, EventArgs e)
        {
            HandleEditPatternFields();
        }

        /// <summary>
        /// The check mark was set from the dataset when the menu opened, so clicking flips that
        /// state.
        /// </summary>
        private void ctxmnuReadOnly_Click(object sender, EventArgs e)
        {
            SetDatasetReadOnly(!ctxmnuReadOnly.Checked);
        }
        private void ctxmnuSetAllReadOnly_Click(object sender, EventArgs e)
        {
            SetAnchorReadOnly(true);
        }
        private void ctxmnuClearAllReadOnly_Click(object sender, EventArgs e)
        {
            SetAnchorReadOnly(false);
        }

        private void savieUnencryptedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveUnencrypted();
        }
        private void menuOptionsAdvancedMode_Click(object sender, EventArgs e)
        {
            ToggleAdvancedMode();
            HandleActivation();
        }

        private void ctxmnuCreateShortcut_Click(object sender, EventArgs e)
        {
            HandleCreateShortcut();
        }

        private void menuFileOpenRecentFile_DropDownOpening(object sender, EventArgs e)
        {
            HandleFileHistoryMenu();
        }

        private void ctxmnuSetFavorite_Click(object sender, EventArgs e)
        {
            HandleSetFavoriteFile();
        }
        private void menuHelpLoadSampleWallet_DropDownOpening(object sender, EventArgs e)
        {

        }
        private void menuHelp_DropDownOpening(object sender, EventArgs e)
        {
            HandleSampleWalletsOpening();
        }
        private void tsbutnHelp_Click(object sender, EventArgs e)
        {
            ShowHelpGuide();
        }
        /// <summary>
        /// Runs every 500 ms once HandleLoad has started the timer.
        /// </summary>
        private void timerMain_Tick(object sender, EventArgs e)
        {
            HandleTimer();
        }
        #endregion
    }
    #endregion
}
