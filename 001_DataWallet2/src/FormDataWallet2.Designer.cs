namespace DataWallet2
{
    partial class FormDataWallet2
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataWallet2));
            this.statusMain = new System.Windows.Forms.StatusStrip();
            this.statusLabelLeft = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLabelCenter = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLabelRight = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileOpenRecent = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileOpenRecentFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileSaveUnencrypted = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileClose = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFilePageSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFilePrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFilePrint = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActions = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionsFindReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionsExcelImport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionsExportExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionsImportText = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionsExportText = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsTest = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsWebBrowser = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsRegDocTypes = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsDeregDocTypes = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsIgnoreHashes = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsMinimizeTrayIcon = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsSetPasswordOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsEditPatterns = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsAdvancedMode = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelpUsersGuide = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelpLoadSampleWallet = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsStripMain = new System.Windows.Forms.ToolStrip();
            this.tsbutnFavorite = new System.Windows.Forms.ToolStripButton();
            this.tsbutnOpen = new System.Windows.Forms.ToolStripButton();
            this.tsbutnSave = new System.Windows.Forms.ToolStripButton();
            this.tsbutnClose = new System.Windows.Forms.ToolStripButton();
            this.tsbutnMenuHide = new System.Windows.Forms.ToolStripButton();
            this.tsbutnMenuShow = new System.Windows.Forms.ToolStripButton();
            this.tsbutnFind = new System.Windows.Forms.ToolStripButton();
            this.tsbutnFindInDataset = new System.Windows.Forms.ToolStripButton();
            this.tsbutnTextImport = new System.Windows.Forms.ToolStripButton();
            this.tsbutnTextExport = new System.Windows.Forms.ToolStripButton();
            this.tsbutnRecover = new System.Windows.Forms.ToolStripButton();
            this.tsbutnExit = new System.Windows.Forms.ToolStripButton();
            this.tsbutnInfo = new System.Windows.Forms.ToolStripButton();
            this.tsbutnSettings = new System.Windows.Forms.ToolStripButton();
            this.tsbutnHelp = new System.Windows.Forms.ToolStripButton();
            this.tsbutnAdmin = new System.Windows.Forms.ToolStripButton();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.tvSets = new System.Windows.Forms.TreeView();
            this.ctxmnuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxmnuTreeRename = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuTreeRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuTreeSort = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuNewWallet = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuNewDataset = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuPasteDataset = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuCutDataset = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuCopyDataset = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuChangePassword = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuRecoverPrevious = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuReadOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuClearAllReadOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuSetAllReadOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuCreateShortcut = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuSetFavorite = new System.Windows.Forms.ToolStripMenuItem();
            this.tbgRight = new TabbedControls.TabbedGrid();
            this.timerMain = new System.Windows.Forms.Timer(this.components);
            this.statusMain.SuspendLayout();
            this.menuMain.SuspendLayout();
            this.toolsStripMain.SuspendLayout();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.ctxmnuTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusMain
            // 
            this.statusMain.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusMain.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.statusMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabelLeft,
            this.statusLabelCenter,
            this.statusLabelRight});
            this.statusMain.Location = new System.Drawing.Point(0, 386);
            this.statusMain.Name = "statusMain";
            this.statusMain.Size = new System.Drawing.Size(626, 35);
            this.statusMain.TabIndex = 0;
            this.statusMain.Text = "<status>";
            // 
            // statusLabelLeft
            // 
            this.statusLabelLeft.Name = "statusLabelLeft";
            this.statusLabelLeft.Size = new System.Drawing.Size(68, 28);
            this.statusLabelLeft.Text = "<left>";
            // 
            // statusLabelCenter
            // 
            this.statusLabelCenter.Name = "statusLabelCenter";
            this.statusLabelCenter.Size = new System.Drawing.Size(461, 28);
            this.statusLabelCenter.Spring = true;
            this.statusLabelCenter.Text = "<center>";
            // 
            // statusLabelRight
            // 
            this.statusLabelRight.Name = "statusLabelRight";
            this.statusLabelRight.Size = new System.Drawing.Size(82, 28);
            this.statusLabelRight.Text = "<right>";
            // 
            // menuMain
            // 
            this.menuMain.GripMargin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.menuMain.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuActions,
            this.menuOptions,
            this.menuHelp});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(626, 33);
            this.menuMain.TabIndex = 1;
            this.menuMain.Text = "menuStrip1";
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFileNew,
            this.menuFileOpen,
            this.menuFileOpenRecent,
            this.menuFileOpenRecentFile,
            this.menuFileSave,
            this.menuFileSaveAs,
            this.menuFileSaveUnencrypted,
            this.menuFileClose,
            this.menuFilePageSetup,
            this.menuFilePrintPreview,
            this.menuFilePrint,
            this.menuFileExit});
            this.menuFile.Name = "menuFile";
            this.menuFile.Size = new System.Drawing.Size(54, 29);
            this.menuFile.Text = "File";
            // 
            // menuFileNew
            // 
            this.menuFileNew.Name = "menuFileNew";
            this.menuFileNew.Size = new System.Drawing.Size(323, 34);
            this.menuFileNew.Text = "New Wallet";
            this.menuFileNew.Click += new System.EventHandler(this.menuFileNew_Click);
            // 
            // menuFileOpen
            // 
            this.menuFileOpen.Name = "menuFileOpen";
            this.menuFileOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.menuFileOpen.Size = new System.Drawing.Size(323, 34);
            this.menuFileOpen.Text = "Open...";
            this.menuFileOpen.Click += new System.EventHandler(this.menuFileOpen_Click);
            // 
            // menuFileOpenRecent
            // 
            this.menuFileOpenRecent.Name = "menuFileOpenRecent";
            this.menuFileOpenRecent.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.menuFileOpenRecent.Size = new System.Drawing.Size(323, 34);
            this.menuFileOpenRecent.Text = "Open Most Recent";
            this.menuFileOpenRecent.Click += new System.EventHandler(this.menuFileOpenRecent_Click);
            // 
            // menuFileOpenRecentFile
            // 
            this.menuFileOpenRecentFile.Name = "menuFileOpenRecentFile";
            this.menuFileOpenRecentFile.Size = new System.Drawing.Size(323, 34);
            this.menuFileOpenRecentFile.Text = "Open Recent";
            this.menuFileOpenRecentFile.DropDownOpening += new System.EventHandler(this.menuFileOpenRecentFile_DropDownOpening);
            // 
            // menuFileSave
            // 
            this.menuFileSave.Name = "menuFileSave";
            this.menuFileSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.menuFileSave.Size = new System.Drawing.Size(323, 34);
            this.menuFileSave.Text = "Save";
            this.menuFileSave.Click += new System.EventHandler(this.menuFileSave_Click);
            // 
            // menuFileSaveAs
            // 
            this.menuFileSaveAs.Name = "menuFileSaveAs";
            this.menuFileSaveAs.Size = new System.Drawing.Size(323, 34);
            this.menuFileSaveAs.Text = "Save As...";
            this.menuFileSaveAs.Click += new System.EventHandler(this.menuFileSaveAs_Click);
            // 
            // menuFileSaveUnencrypted
            // 
            this.menuFileSaveUnencrypted.Name = "menuFileSaveUnencrypted";
            this.menuFileSaveUnencrypted.Size = new System.Drawing.Size(323, 34);
            this.menuFileSaveUnencrypted.Text = "Savie Unencrypted...";
            this.menuFileSaveUnencrypted.Click += new System.EventHandler(this.savieUnencryptedToolStripMenuItem_Click);
            // 
            // menuFileClose
            // 
            this.menuFileClose.Name = "menuFileClose";
            this.menuFileClose.Size = new System.Drawing.Size(323, 34);
            this.menuFileClose.Text = "Close";
            this.menuFileClose.Click += new System.EventHandler(this.menuFileClose_Click);
            // 
            // menuFilePageSetup
            // 
            this.menuFilePageSetup.Name = "menuFilePageSetup";
            this.menuFilePageSetup.Size = new System.Drawing.Size(323, 34);
            this.menuFilePageSetup.Text = "Page Setup...";
            this.menuFilePageSetup.Click += new System.EventHandler(this.menuFilePageSetup_Click);
            // 
            // menuFilePrintPreview
            // 
            this.menuFilePrintPreview.Name = "menuFilePrintPreview";
            this.menuFilePrintPreview.Size = new System.Drawing.Size(323, 34);
            this.menuFilePrintPreview.Text = "Print Preview...";
            this.menuFilePrintPreview.Click += new System.EventHandler(this.menuFilePrintPreview_Click);
            // 
            // menuFilePrint
            // 
            this.menuFilePrint.Name = "menuFilePrint";
            this.menuFilePrint.Size = new System.Drawing.Size(323, 34);
            this.menuFilePrint.Text = "Print...";
            this.menuFilePrint.Click += new System.EventHandler(this.menuFilePrint_Click);
            // 
            // menuFileExit
            // 
            this.menuFileExit.Name = "menuFileExit";
            this.menuFileExit.Size = new System.Drawing.Size(323, 34);
            this.menuFileExit.Text = "Exit";
            this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
            // 
            // menuActions
            // 
            this.menuActions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuActionsFindReplace,
            this.menuActionsExcelImport,
            this.menuActionsExportExcel,
            this.menuActionsImportText,
            this.menuActionsExportText});
            this.menuActions.Name = "menuActions";
            this.menuActions.Size = new System.Drawing.Size(87, 29);
            this.menuActions.Text = "Actions";
            // 
            // menuActionsFindReplace
            // 
            this.menuActionsFindReplace.Name = "menuActionsFindReplace";
            this.menuActionsFindReplace.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.menuActionsFindReplace.Size = new System.Drawing.Size(287, 34);
            this.menuActionsFindReplace.Text = "Find/Replace...";
            this.menuActionsFindReplace.Click += new System.EventHandler(this.menuActionsFindReplace_Click);
            // 
            // menuActionsExcelImport
            // 
            this.menuActionsExcelImport.Name = "menuActionsExcelImport";
            this.menuActionsExcelImport.Size = new System.Drawing.Size(287, 34);
            this.menuActionsExcelImport.Text = "Import from Excel...";
            this.menuActionsExcelImport.Click += new System.EventHandler(this.menuActionsExcelImport_Click);
            // 
            // menuActionsExportExcel
            // 
            this.menuActionsExportExcel.Name = "menuActionsExportExcel";
            this.menuActionsExportExcel.Size = new System.Drawing.Size(287, 34);
            this.menuActionsExportExcel.Text = "Export to Excel...";
            this.menuActionsExportExcel.Click += new System.EventHandler(this.menuActionsExportExcel_Click);
            // 
            // menuActionsImportText
            // 
            this.menuActionsImportText.Name = "menuActionsImportText";
            this.menuActionsImportText.Size = new System.Drawing.Size(287, 34);
            this.menuActionsImportText.Text = "Import Text...";
            this.menuActionsImportText.Click += new System.EventHandler(this.menuActionsImportText_Click);
            // 
            // menuActionsExportText
            // 
            this.menuActionsExportText.Name = "menuActionsExportText";
            this.menuActionsExportText.Size = new System.Drawing.Size(287, 34);
            this.menuActionsExportText.Text = "Export Text...";
            this.menuActionsExportText.Click += new System.EventHandler(this.menuActionsExportText_Click);
            // 
            // menuOptions
            // 
            this.menuOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOptionsTest,
            this.menuOptionsWebBrowser,
            this.menuOptionsRegDocTypes,
            this.menuOptionsDeregDocTypes,
            this.menuOptionsIgnoreHashes,
            this.menuOptionsMinimizeTrayIcon,
            this.menuOptionsSetPasswordOptions,
            this.menuOptionsSettings,
            this.menuOptionsEditPatterns,
            this.menuOptionsAdvancedMode});
            this.menuOptions.Name = "menuOptions";
            this.menuOptions.Size = new System.Drawing.Size(92, 29);
            this.menuOptions.Text = "Options";
            // 
            // menuOptionsTest
            // 
            this.menuOptionsTest.Name = "menuOptionsTest";
            this.menuOptionsTest.Size = new System.Drawing.Size(391, 34);
            this.menuOptionsTest.Text = "Test";
            this.menuOptionsTest.Click += new System.EventHandler(this.menuOptionsTest_Click);
            // 
            // menuOptionsWebBrowser
            // 
            this.menuOptionsWebBrowser.Name = "menuOptionsWebBrowser";
            this.menuOptionsWebBrowser.Size = new System.Drawing.Size(391, 34);
            this.menuOptionsWebBrowser.Text = "Web Browser";
            // 
            // menuOptionsRegDocTypes
            // 
            this.menuOptionsRegDocTypes.Name = "menuOptionsRegDocTypes";
            this.menuOptionsRegDocTypes.Size = new System.Drawing.Size(391, 34);
            this.menuOptionsRegDocTypes.Text = "Register Document Types";
            this.menuOptionsRegDocTypes.Click += new System.EventHandler(this.menuOptionsRegDocTypes_Click);
            // 
            // menuOptionsDeregDocTypes
            // 
            this.menuOptionsDeregDocTypes.Name = "menuOptionsDeregDocTypes";
            this.menuOptionsDeregDocTypes.Size = new System.Drawing.Size(391, 34);
            this.menuOptionsDeregDocTypes.Text = "Deregister DocumentTypes";
            this.menuOptionsDeregDocTypes.Click += new System.EventHandler(this.menuOptionsDeregDocTypes_Click);
            // 
            // menuOptionsIgnoreHashes
            // 
            this.menuOptionsIgnoreHashes.Name = "menuOptionsIgnoreHashes";
            this.menuOptionsIgnoreHashes.Size = new System.Drawing.Size(391, 34);
            this.menuOptionsIgnoreHashes.Text = "Ignore Stored Password Hashes";
            this.menuOptionsIgnoreHashes.Click += new System.EventHandler(this.menuOptionsIgnoreHashes_Click);
            // 
            // menuOptionsMinimizeTrayIcon
            // 
            this.menuOptionsMinimizeTrayIcon.Name = "menuOptionsMinimizeTrayIcon";
            this.menuOptionsMinimizeTrayIcon.Size = new System.Drawing.Size(391, 34);
            this.menuOptionsMinimizeTrayIcon.Text = "Minimize to Tray Icon";
            this.menuOptionsMinimizeTrayIcon.Click += new System.EventHandler(this.menuOptionsMinimizeTrayIcon_Click);
            // 
            // menuOptionsSetPasswordOptions
            // 
            this.menuOptionsSetPasswordOptions.Name = "menuOptionsSetPasswordOptions";
            this.menuOptionsSetPasswordOptions.Size = new System.Drawing.Size(391, 34);
            this.menuOptionsSetPasswordOptions.Text = "Set Password Generation Options...";
            this.menuOptionsSetPasswordOptions.Click += new System.EventHandler(this.menuOptionsSetPasswordOptions_Click);
            // 
            // menuOptionsSettings
            // 
            this.menuOptionsSettings.Name = "menuOptionsSettings";
            this.menuOptionsSettings.Size = new System.Drawing.Size(391, 34);
            this.menuOptionsSettings.Text = "Settings/Preferences...";
            this.menuOptionsSettings.Click += new System.EventHandler(this.menuOptionsSettings_Click);
            // 
            // menuOptionsEditPatterns
            // 
            this.menuOptionsEditPatterns.Name = "menuOptionsEditPatterns";
            this.menuOptionsEditPatterns.Size = new System.Drawing.Size(391, 34);
            this.menuOptionsEditPatterns.Text = "Edit Pattern Fields...";
            this.menuOptionsEditPatterns.Click += new System.EventHandler(this.menuOptionsEditPatterns_Click);
            // 
            // menuOptionsAdvancedMode
            // 
            this.menuOptionsAdvancedMode.Name = "menuOptionsAdvancedMode";
            this.menuOptionsAdvancedMode.Size = new System.Drawing.Size(391, 34);
            this.menuOptionsAdvancedMode.Text = "Advanced Mode";
            this.menuOptionsAdvancedMode.Click += new System.EventHandler(this.menuOptionsAdvancedMode_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuHelpUsersGuide,
            this.menuHelpLoadSampleWallet,
            this.menuHelpAbout});
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.Size = new System.Drawing.Size(65, 29);
            this.menuHelp.Text = "Help";
            this.menuHelp.DropDownOpening += new System.EventHandler(this.menuHelp_DropDownOpening);
            // 
            // menuHelpUsersGuide
            // 
            this.menuHelpUsersGuide.Name = "menuHelpUsersGuide";
            this.menuHelpUsersGuide.Size = new System.Drawing.Size(270, 34);
            this.menuHelpUsersGuide.Text = "User\'s Guide...";
            this.menuHelpUsersGuide.Click += new System.EventHandler(this.menuHelpUsersGuide_Click);
            // 
            // menuHelpLoadSampleWallet
            // 
            this.menuHelpLoadSampleWallet.Name = "menuHelpLoadSampleWallet";
            this.menuHelpLoadSampleWallet.Size = new System.Drawing.Size(270, 34);
            this.menuHelpLoadSampleWallet.Text = "Load Sample Wallet";
            this.menuHelpLoadSampleWallet.DropDownOpening += new System.EventHandler(this.menuHelpLoadSampleWallet_DropDownOpening);
            // 
            // menuHelpAbout
            // 
            this.menuHelpAbout.Name = "menuHelpAbout";
            this.menuHelpAbout.Size = new System.Drawing.Size(270, 34);
            this.menuHelpAbout.Text = "About...";
            this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
            // 
            // toolsStripMain
            // 
            this.toolsStripMain.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolsStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbutnFavorite,
            this.tsbutnOpen,
            this.tsbutnSave,
            this.tsbutnClose,
            this.tsbutnMenuHide,
            this.tsbutnMenuShow,
            this.tsbutnFind,
            this.tsbutnFindInDataset,
            this.tsbutnTextImport,
            this.tsbutnTextExport,
            this.tsbutnRecover,
            this.tsbutnExit,
            this.tsbutnInfo,
            this.tsbutnSettings,
            this.tsbutnHelp,
            this.tsbutnAdmin});
            this.toolsStripMain.Location = new System.Drawing.Point(0, 33);
            this.toolsStripMain.Name = "toolsStripMain";
            this.toolsStripMain.Size = new System.Drawing.Size(626, 41);
            this.toolsStripMain.TabIndex = 2;
            // 
            // tsbutnFavorite
            // 
            this.tsbutnFavorite.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnFavorite.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnFavorite.Image")));
            this.tsbutnFavorite.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnFavorite.Name = "tsbutnFavorite";
            this.tsbutnFavorite.Size = new System.Drawing.Size(36, 36);
            this.tsbutnFavorite.Text = "Open Most Recent File";
            this.tsbutnFavorite.ToolTipText = "Open Most Recent File";
            this.tsbutnFavorite.Click += new System.EventHandler(this.tsbutnFavorite_Click);
            // 
            // tsbutnOpen
            // 
            this.tsbutnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnOpen.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnOpen.Image")));
            this.tsbutnOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnOpen.Name = "tsbutnOpen";
            this.tsbutnOpen.Size = new System.Drawing.Size(36, 36);
            this.tsbutnOpen.Text = "Open";
            this.tsbutnOpen.Click += new System.EventHandler(this.tsbutnOpen_Click);
            // 
            // tsbutnSave
            // 
            this.tsbutnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnSave.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnSave.Image")));
            this.tsbutnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnSave.Name = "tsbutnSave";
            this.tsbutnSave.Size = new System.Drawing.Size(36, 36);
            this.tsbutnSave.Text = "Save File";
            this.tsbutnSave.Click += new System.EventHandler(this.tsbutnSave_Click);
            // 
            // tsbutnClose
            // 
            this.tsbutnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnClose.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnClose.Image")));
            this.tsbutnClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnClose.Name = "tsbutnClose";
            this.tsbutnClose.Size = new System.Drawing.Size(36, 36);
            this.tsbutnClose.Text = "Close";
            this.tsbutnClose.Click += new System.EventHandler(this.tsbutnClose_Click);
            // 
            // tsbutnMenuHide
            // 
            this.tsbutnMenuHide.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnMenuHide.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnMenuHide.Image")));
            this.tsbutnMenuHide.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnMenuHide.Name = "tsbutnMenuHide";
            this.tsbutnMenuHide.Size = new System.Drawing.Size(36, 36);
            this.tsbutnMenuHide.Text = "Hide Menu ";
            this.tsbutnMenuHide.Click += new System.EventHandler(this.tsbutnMenuHide_Click);
            // 
            // tsbutnMenuShow
            // 
            this.tsbutnMenuShow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnMenuShow.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnMenuShow.Image")));
            this.tsbutnMenuShow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnMenuShow.Name = "tsbutnMenuShow";
            this.tsbutnMenuShow.Size = new System.Drawing.Size(36, 36);
            this.tsbutnMenuShow.Text = "Show Menu";
            this.tsbutnMenuShow.Click += new System.EventHandler(this.tsbutnMenuShow_Click);
            // 
            // tsbutnFind
            // 
            this.tsbutnFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnFind.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnFind.Image")));
            this.tsbutnFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnFind.Name = "tsbutnFind";
            this.tsbutnFind.Size = new System.Drawing.Size(36, 36);
            this.tsbutnFind.Text = "Find in Wallet...";
            this.tsbutnFind.Click += new System.EventHandler(this.tsbutnFind_Click);
            // 
            // tsbutnFindInDataset
            // 
            this.tsbutnFindInDataset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnFindInDataset.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnFindInDataset.Image")));
            this.tsbutnFindInDataset.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnFindInDataset.Name = "tsbutnFindInDataset";
            this.tsbutnFindInDataset.Size = new System.Drawing.Size(36, 36);
            this.tsbutnFindInDataset.Text = "Find in Dataset...";
            this.tsbutnFindInDataset.Click += new System.EventHandler(this.tsbutnFindInDataset_Click);
            // 
            // tsbutnTextImport
            // 
            this.tsbutnTextImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnTextImport.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnTextImport.Image")));
            this.tsbutnTextImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnTextImport.Name = "tsbutnTextImport";
            this.tsbutnTextImport.Size = new System.Drawing.Size(36, 36);
            this.tsbutnTextImport.Text = "Import Text...";
            this.tsbutnTextImport.Click += new System.EventHandler(this.tsbutnTextImport_Click);
            // 
            // tsbutnTextExport
            // 
            this.tsbutnTextExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnTextExport.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnTextExport.Image")));
            this.tsbutnTextExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnTextExport.Name = "tsbutnTextExport";
            this.tsbutnTextExport.Size = new System.Drawing.Size(36, 36);
            this.tsbutnTextExport.Text = "Export Text...";
            this.tsbutnTextExport.Click += new System.EventHandler(this.tsbutnTextExport_Click);
            // 
            // tsbutnRecover
            // 
            this.tsbutnRecover.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnRecover.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnRecover.Image")));
            this.tsbutnRecover.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnRecover.Name = "tsbutnRecover";
            this.tsbutnRecover.Size = new System.Drawing.Size(36, 36);
            this.tsbutnRecover.Text = "Recover Current Dataset";
            this.tsbutnRecover.Click += new System.EventHandler(this.tsbutnRecover_Click);
            // 
            // tsbutnExit
            // 
            this.tsbutnExit.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbutnExit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnExit.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnExit.Image")));
            this.tsbutnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnExit.Name = "tsbutnExit";
            this.tsbutnExit.Size = new System.Drawing.Size(36, 36);
            this.tsbutnExit.Text = "Exit";
            this.tsbutnExit.Click += new System.EventHandler(this.tsbutnExit_Click);
            // 
            // tsbutnInfo
            // 
            this.tsbutnInfo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbutnInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnInfo.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnInfo.Image")));
            this.tsbutnInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnInfo.Name = "tsbutnInfo";
            this.tsbutnInfo.Size = new System.Drawing.Size(36, 36);
            this.tsbutnInfo.Text = "Information";
            this.tsbutnInfo.Visible = false;
            this.tsbutnInfo.Click += new System.EventHandler(this.tsbutnInfo_Click);
            // 
            // tsbutnSettings
            // 
            this.tsbutnSettings.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbutnSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnSettings.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnSettings.Image")));
            this.tsbutnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnSettings.Name = "tsbutnSettings";
            this.tsbutnSettings.Size = new System.Drawing.Size(36, 36);
            this.tsbutnSettings.Text = "Settings";
            this.tsbutnSettings.Click += new System.EventHandler(this.tsbutnSettings_Click);
            // 
            // tsbutnHelp
            // 
            this.tsbutnHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbutnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnHelp.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnHelp.Image")));
            this.tsbutnHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnHelp.Name = "tsbutnHelp";
            this.tsbutnHelp.Size = new System.Drawing.Size(36, 36);
            this.tsbutnHelp.Text = "Help";
            this.tsbutnHelp.Click += new System.EventHandler(this.tsbutnHelp_Click);
            // 
            // tsbutnAdmin
            // 
            this.tsbutnAdmin.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbutnAdmin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnAdmin.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnAdmin.Image")));
            this.tsbutnAdmin.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnAdmin.Name = "tsbutnAdmin";
            this.tsbutnAdmin.Size = new System.Drawing.Size(36, 36);
            this.tsbutnAdmin.Text = "Admin User";
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.Snow;
            this.pnlMain.Controls.Add(this.splitMain);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 74);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(626, 312);
            this.pnlMain.TabIndex = 3;
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Location = new System.Drawing.Point(0, 0);
            this.splitMain.Name = "splitMain";
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.Controls.Add(this.tvSets);
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.tbgRight);
            this.splitMain.Size = new System.Drawing.Size(626, 312);
            this.splitMain.SplitterDistance = 208;
            this.splitMain.TabIndex = 0;
            // 
            // tvSets
            // 
            this.tvSets.AllowDrop = true;
            this.tvSets.BackColor = System.Drawing.Color.Azure;
            this.tvSets.ContextMenuStrip = this.ctxmnuTree;
            this.tvSets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvSets.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvSets.HideSelection = false;
            this.tvSets.Location = new System.Drawing.Point(0, 0);
            this.tvSets.Name = "tvSets";
            this.tvSets.Size = new System.Drawing.Size(208, 312);
            this.tvSets.TabIndex = 0;
            this.tvSets.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvSets_AfterLabelEdit);
            this.tvSets.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvSets_ItemDrag);
            this.tvSets.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSets_AfterSelect);
            this.tvSets.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.tvSets_ControlAdded);
            this.tvSets.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.tvSets_ControlRemoved);
            this.tvSets.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvSets_DragDrop);
            this.tvSets.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvSets_DragEnter);
            this.tvSets.DragOver += new System.Windows.Forms.DragEventHandler(this.tvSets_DragOver);
            this.tvSets.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.tvSets_GiveFeedback);
            this.tvSets.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.tvSets_QueryContinueDrag);
            // 
            // ctxmnuTree
            // 
            this.ctxmnuTree.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ctxmnuTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxmnuTreeRename,
            this.ctxmnuTreeRemove,
            this.ctxmnuTreeSort,
            this.ctxmnuNewWallet,
            this.ctxmnuNewDataset,
            this.ctxmnuPasteDataset,
            this.ctxmnuCutDataset,
            this.ctxmnuCopyDataset,
            this.ctxmnuChangePassword,
            this.ctxmnuRecoverPrevious,
            this.ctxmnuReadOnly,
            this.ctxmnuClearAllReadOnly,
            this.ctxmnuSetAllReadOnly,
            this.ctxmnuCreateShortcut,
            this.ctxmnuSetFavorite});
            this.ctxmnuTree.Name = "ctxmnuTree";
            this.ctxmnuTree.Size = new System.Drawing.Size(282, 484);
            this.ctxmnuTree.Opening += new System.ComponentModel.CancelEventHandler(this.ctxmnuTree_Opening);
            // 
            // ctxmnuTreeRename
            // 
            this.ctxmnuTreeRename.Name = "ctxmnuTreeRename";
            this.ctxmnuTreeRename.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuTreeRename.Text = "Rename";
            this.ctxmnuTreeRename.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // ctxmnuTreeRemove
            // 
            this.ctxmnuTreeRemove.Name = "ctxmnuTreeRemove";
            this.ctxmnuTreeRemove.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuTreeRemove.Text = "Remove";
            this.ctxmnuTreeRemove.Click += new System.EventHandler(this.ctxmnuTreeRemove_Click);
            // 
            // ctxmnuTreeSort
            // 
            this.ctxmnuTreeSort.Name = "ctxmnuTreeSort";
            this.ctxmnuTreeSort.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuTreeSort.Text = "Sort";
            this.ctxmnuTreeSort.Click += new System.EventHandler(this.ctxmnuTreeSort_Click);
            // 
            // ctxmnuNewWallet
            // 
            this.ctxmnuNewWallet.Name = "ctxmnuNewWallet";
            this.ctxmnuNewWallet.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuNewWallet.Text = "New Wallet";
            this.ctxmnuNewWallet.Click += new System.EventHandler(this.ctxmnuNewWallet_Click);
            // 
            // ctxmnuNewDataset
            // 
            this.ctxmnuNewDataset.Name = "ctxmnuNewDataset";
            this.ctxmnuNewDataset.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuNewDataset.Text = "New Dataset";
            this.ctxmnuNewDataset.Click += new System.EventHandler(this.ctxmnuNewDataset_Click);
            // 
            // ctxmnuPasteDataset
            // 
            this.ctxmnuPasteDataset.Name = "ctxmnuPasteDataset";
            this.ctxmnuPasteDataset.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuPasteDataset.Text = "Paste Dataset";
            this.ctxmnuPasteDataset.Click += new System.EventHandler(this.ctxmnuPasteDataset_Click);
            // 
            // ctxmnuCutDataset
            // 
            this.ctxmnuCutDataset.Name = "ctxmnuCutDataset";
            this.ctxmnuCutDataset.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuCutDataset.Text = "Cut Dataset";
            this.ctxmnuCutDataset.Click += new System.EventHandler(this.ctxmnuCutDataset_Click);
            // 
            // ctxmnuCopyDataset
            // 
            this.ctxmnuCopyDataset.Name = "ctxmnuCopyDataset";
            this.ctxmnuCopyDataset.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuCopyDataset.Text = "Copy Dataset";
            this.ctxmnuCopyDataset.Click += new System.EventHandler(this.ctxmnuCopyDataset_Click);
            // 
            // ctxmnuChangePassword
            // 
            this.ctxmnuChangePassword.Name = "ctxmnuChangePassword";
            this.ctxmnuChangePassword.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuChangePassword.Text = "Change Password";
            this.ctxmnuChangePassword.Click += new System.EventHandler(this.ctxmnuChangePassword_Click);
            // 
            // ctxmnuRecoverPrevious
            // 
            this.ctxmnuRecoverPrevious.Name = "ctxmnuRecoverPrevious";
            this.ctxmnuRecoverPrevious.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuRecoverPrevious.Text = "Recover Previous Version";
            this.ctxmnuRecoverPrevious.Click += new System.EventHandler(this.ctxmnuRecoverPrevious_Click);
            // 
            // ctxmnuReadOnly
            // 
            this.ctxmnuReadOnly.Name = "ctxmnuReadOnly";
            this.ctxmnuReadOnly.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuReadOnly.Text = "Read Only";
            this.ctxmnuReadOnly.Click += new System.EventHandler(this.ctxmnuReadOnly_Click);
            // 
            // ctxmnuClearAllReadOnly
            // 
            this.ctxmnuClearAllReadOnly.Name = "ctxmnuClearAllReadOnly";
            this.ctxmnuClearAllReadOnly.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuClearAllReadOnly.Text = "Clear All Read Only";
            this.ctxmnuClearAllReadOnly.Click += new System.EventHandler(this.ctxmnuClearAllReadOnly_Click);
            // 
            // ctxmnuSetAllReadOnly
            // 
            this.ctxmnuSetAllReadOnly.Name = "ctxmnuSetAllReadOnly";
            this.ctxmnuSetAllReadOnly.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuSetAllReadOnly.Text = "Set All Read Only";
            this.ctxmnuSetAllReadOnly.Click += new System.EventHandler(this.ctxmnuSetAllReadOnly_Click);
            // 
            // ctxmnuCreateShortcut
            // 
            this.ctxmnuCreateShortcut.Name = "ctxmnuCreateShortcut";
            this.ctxmnuCreateShortcut.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuCreateShortcut.Text = "Create Desktop Shortcut";
            this.ctxmnuCreateShortcut.Click += new System.EventHandler(this.ctxmnuCreateShortcut_Click);
            // 
            // ctxmnuSetFavorite
            // 
            this.ctxmnuSetFavorite.Name = "ctxmnuSetFavorite";
            this.ctxmnuSetFavorite.Size = new System.Drawing.Size(281, 32);
            this.ctxmnuSetFavorite.Text = "Set as Favorite File";
            this.ctxmnuSetFavorite.Click += new System.EventHandler(this.ctxmnuSetFavorite_Click);
            // 
            // tbgRight
            // 
            this.tbgRight.ContextMenuAllowed = true;
            this.tbgRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbgRight.DoubleClickRowEditEnabled = true;
            this.tbgRight.Location = new System.Drawing.Point(0, 0);
            this.tbgRight.Name = "tbgRight";
            this.tbgRight.Size = new System.Drawing.Size(414, 312);
            this.tbgRight.TabIndex = 0;
            // 
            // timerMain
            // 
            this.timerMain.Interval = 500;
            this.timerMain.Tick += new System.EventHandler(this.timerMain_Tick);
            // 
            // FormDataWallet2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 22F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(626, 421);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.toolsStripMain);
            this.Controls.Add(this.statusMain);
            this.Controls.Add(this.menuMain);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuMain;
            this.MinimumSize = new System.Drawing.Size(551, 370);
            this.Name = "FormDataWallet2";
            this.Text = "DataWallet2: ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDataWallet2_FormClosing);
            this.Load += new System.EventHandler(this.FormDataWallet2_Load);
            this.Shown += new System.EventHandler(this.FormDataWallet2_Shown);
            this.Resize += new System.EventHandler(this.FormDataWallet2_Resize);
            this.statusMain.ResumeLayout(false);
            this.statusMain.PerformLayout();
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.toolsStripMain.ResumeLayout(false);
            this.toolsStripMain.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.ctxmnuTree.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusMain;
        private System.Windows.Forms.ToolStripStatusLabel statusLabelLeft;
        private System.Windows.Forms.ToolStripStatusLabel statusLabelCenter;
        private System.Windows.Forms.ToolStripStatusLabel statusLabelRight;
        private System.Windows.Forms.MenuStrip menuMain;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.ToolStrip toolsStripMain;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.SplitContainer splitMain;
        private System.Windows.Forms.TreeView tvSets;
        private TabbedControls.TabbedGrid tbgRight;
        private System.Windows.Forms.ToolStripMenuItem menuActions;
        private System.Windows.Forms.ToolStripMenuItem menuOptions;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsTest;
        private System.Windows.Forms.ToolStripMenuItem menuFileOpen;
        private System.Windows.Forms.ContextMenuStrip ctxmnuTree;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuTreeRename;
        private System.Windows.Forms.ToolStripMenuItem menuFileSave;
        private System.Windows.Forms.ToolStripMenuItem menuFileSaveAs;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuTreeRemove;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuTreeSort;
        private System.Windows.Forms.ToolStripMenuItem menuActionsFindReplace;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuNewWallet;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuNewDataset;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuCopyDataset;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuCutDataset;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuPasteDataset;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuChangePassword;
        private System.Windows.Forms.ToolStripMenuItem menuActionsExcelImport;
        private System.Windows.Forms.ToolStripMenuItem menuActionsExportExcel;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsWebBrowser;
        private System.Windows.Forms.ToolStripMenuItem menuFilePageSetup;
        private System.Windows.Forms.ToolStripMenuItem menuFilePrintPreview;
        private System.Windows.Forms.ToolStripMenuItem menuFilePrint;
        private System.Windows.Forms.ToolStripMenuItem menuHelp;
        private System.Windows.Forms.ToolStripMenuItem menuHelpAbout;
        private System.Windows.Forms.ToolStripButton tsbutnExit;
        private System.Windows.Forms.ToolStripButton tsbutnOpen;
        private System.Windows.Forms.ToolStripButton tsbutnInfo;
        private System.Windows.Forms.ToolStripButton tsbutnSettings;
        private System.Windows.Forms.ToolStripButton tsbutnFavorite;
        private System.Windows.Forms.ToolStripButton tsbutnClose;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsRegDocTypes;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsDeregDocTypes;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsMinimizeTrayIcon;
        private System.Windows.Forms.ToolStripButton tsbutnAdmin;
        private System.Windows.Forms.ToolStripMenuItem menuFileExit;
        private System.Windows.Forms.ToolStripMenuItem menuFileNew;
        private System.Windows.Forms.ToolStripMenuItem menuFileClose;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsIgnoreHashes;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsSetPasswordOptions;
        private System.Windows.Forms.ToolStripMenuItem menuFileOpenRecent;
        private System.Windows.Forms.ToolStripButton tsbutnSave;
        private System.Windows.Forms.ToolStripButton tsbutnMenuHide;
        private System.Windows.Forms.ToolStripButton tsbutnFind;
        private System.Windows.Forms.ToolStripButton tsbutnFindInDataset;
        private System.Windows.Forms.ToolStripButton tsbutnMenuShow;
        private System.Windows.Forms.ToolStripMenuItem menuActionsImportText;
        private System.Windows.Forms.ToolStripMenuItem menuActionsExportText;
        private System.Windows.Forms.ToolStripButton tsbutnTextImport;
        private System.Windows.Forms.ToolStripButton tsbutnTextExport;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsSettings;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuRecoverPrevious;
        private System.Windows.Forms.ToolStripButton tsbutnRecover;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsEditPatterns;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuReadOnly;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuSetAllReadOnly;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuClearAllReadOnly;
        private System.Windows.Forms.ToolStripMenuItem menuFileSaveUnencrypted;
        private System.Windows.Forms.ToolStripMenuItem menuHelpUsersGuide;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsAdvancedMode;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuCreateShortcut;
        private System.Windows.Forms.ToolStripMenuItem menuFileOpenRecentFile;
        private System.Windows.Forms.ToolStripMenuItem ctxmnuSetFavorite;
        private System.Windows.Forms.ToolStripMenuItem menuHelpLoadSampleWallet;
        private System.Windows.Forms.ToolStripButton tsbutnHelp;
        private System.Windows.Forms.Timer timerMain;
    }
}
