/*
 * Settings dialog that loads the shared configuration into its controls when the form loads and
 * writes the control values back into that same configuration object only when OK is clicked.
 * Cancel changes nothing. Fonts are edited on two working copies held in fields and become new
 * FontHelper objects only on OK. The delimiter combo's index is cast straight to and from
 * Configurator.EDelim, and the override text box is shown only while the Other entry is selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenraTra.General;

namespace DataWallet2
{
  public partial class FormSettings : Form 
  {
    /// <summary>
    /// Raised at the start of Load and lowered at its end, so it is nonzero only while Load is
    /// filling the controls.
    /// </summary>
    private int cFiddle = 0; // fiddle factor
    /// <summary>
    /// Reads the static configuration on every access, so Load, OK and this property all act on the
    /// same object.
    /// </summary>
    private Configurator CurrentConfiguration { get { return DataWallet2Main.CurrentConfiguration; } }
    /// <summary>
    /// Working fonts, taken from the configuration in Load, replaced by HandleFontEdit and written
    /// back only on OK.
    /// </summary>
    private Font CurrentGridFont;
    private Font CurrentTreeFont;

    public FormSettings()
    {
      InitializeComponent();
    }

    private void FormSettings_Load(object sender, EventArgs e)
    {
      cFiddle++;

      Configurator _config = DataWallet2Main.CurrentConfiguration;

      CurrentGridFont = _config.FontHelperGrid.GetFont();
      CurrentTreeFont = _config.FontHelperTree.GetFont();

      this.clrcbxTreeFg.SetSelectedColor(_config.TreeForeroundColor);
      this.clrcbxTreeBg.SetSelectedColor(_config.TreeBackroundColor);
      this.clrcbxTreeROFg.SetSelectedColor(_config.TreeReadOnlyForeroundColor);
      this.clrcbxTreeROBg.SetSelectedColor(_config.TreeReadOnlyBackroundColor);

      this.clrcbxGridFg.SetSelectedColor(_config.GridForegroundKnownColor);
      this.clrcbxGridBg.SetSelectedColor(_config.GridBackgroundKnownColor);
      this.clrcbxGridHdrFg.SetSelectedColor(_config.GridHeaderForegroundKnownColor);
      this.clrxbxGridHdrBg.SetSelectedColor(_config.GridHeaderBackgroundKnownColor);
      
      this.clrcbxGridClrWarn.SetSelectedColor(_config.GridCellWarningKnownColor);
      this.clrcbxGridClrError.SetSelectedColor(_config.GridCellErrorKnownColor);

      this.clrcbxGridClrSelBg.SetSelectedColor(_config.GridSelectionBackgroundColor);
      this.clrcbxGridClrSelFg.SetSelectedColor(_config.GridSelectionForegroundColor);

      // The index is cast from the enum, so the combo items Comma, Tab, Semicolon and Other must
      // stay in the same order as EDelim. A change of index here raises
      // cbxDelim_SelectedIndexChanged, which sets the override box's visibility.
      cbxDelim.SelectedIndex = (int)this.CurrentConfiguration.Delimiter;
      this.tbxOverride.Text = this.CurrentConfiguration.OverrideDelimiter.ToString();
      this.ckbxHeader.Checked = this.CurrentConfiguration.DataHasHeader;
      this.ckbxSaveNoHeader.Checked = this.CurrentConfiguration.SaveWithoutHeader;
      this.ckbxSaveMinimize.Checked = this.CurrentConfiguration.SaveMinimizeQuotes;
      this.ckbxSuppressBOM.Checked = this.CurrentConfiguration.SuppressOutputBOM;

      this.ckbxSortByType.Checked = this.CurrentConfiguration.SortFieldsByType;
      this.ckbxSortCaseIns.Checked = this.CurrentConfiguration.SortStringsCaseInsensitive;

      cFiddle--;
    }

    /// <summary>
    /// An index of -1 (nothing selected) falls back to Tab; otherwise index 2, for example, becomes
    /// the EDelim value 2.
    /// </summary>
    private Configurator.EDelim CurrentDelimiter()
    {
      if (cbxDelim.SelectedIndex < 0)
        return Configurator.EDelim.Tab;

      return (Configurator.EDelim)cbxDelim.SelectedIndex;
    }

    /// <summary>
    /// bTree picks the tree or the grid working font; if the dialog is cancelled, that font stays
    /// as it was.
    /// </summary>
    private void HandleFontEdit(bool bTree)
    {
      Font _font = bTree ? CurrentTreeFont : CurrentGridFont;

      // show the font dialog
      using (FontDialog _dlg = new FontDialog())
      {
        _dlg.Font = _font;
        _dlg.ShowEffects = false;
        _dlg.ShowColor = false;
        // Limits the choosable point size to the range 9 to 20.
        _dlg.MinSize = 9;
        _dlg.MaxSize = 20;

        if (_dlg.ShowDialog() == DialogResult.OK)
        {
          if (bTree)
              CurrentTreeFont = _dlg.Font;
          else
              CurrentGridFont = _dlg.Font;
        }
      }
    }

    /// <summary>
    /// The button's DialogResult is OK, so the form closes after this handler writes straight into
    /// the shared configuration.
    /// </summary>
    private void butnOK_Click(object sender, EventArgs e)
    {
      Configurator _config = DataWallet2Main.CurrentConfiguration;

      _config.GridForegroundKnownColor = clrcbxGridFg.GetSelectedColor();
      _config.GridBackgroundKnownColor = clrcbxGridBg.GetSelectedColor();
      _config.GridHeaderForegroundKnownColor = clrcbxGridHdrFg.GetSelectedColor();
      _config.GridHeaderBackgroundKnownColor = clrxbxGridHdrBg.GetSelectedColor();
      _config.GridCellWarningKnownColor = clrcbxGridClrWarn.GetSelectedColor();
      _config.GridCellErrorKnownColor = clrcbxGridClrError.GetSelectedColor();

      _config.TreeBackroundColor = clrcbxTreeBg.GetSelectedColor();
      _config.TreeForeroundColor = clrcbxTreeFg.GetSelectedColor();
      _config.TreeReadOnlyBackroundColor = clrcbxTreeROBg.GetSelectedColor();
      _config.TreeReadOnlyForeroundColor = clrcbxTreeROFg.GetSelectedColor();

      _config.GridSelectionForegroundColor = clrcbxGridClrSelFg.GetSelectedColor();
      _config.GridSelectionBackgroundColor = clrcbxGridClrSelBg.GetSelectedColor();

      _config.Delimiter = CurrentDelimiter(); 
      // Only the first character is stored; an empty box leaves the previous override delimiter
      // unchanged.
      if (!string.IsNullOrEmpty(tbxOverride.Text))
        _config.OverrideDelimiter = tbxOverride.Text[0];

      _config.DataHasHeader = ckbxHeader.Checked;
      _config.SaveWithoutHeader = ckbxSaveNoHeader.Checked;
      _config.SaveMinimizeQuotes = ckbxSaveMinimize.Checked;
      _config.SuppressOutputBOM = ckbxSuppressBOM.Checked;
      _config.SortFieldsByType = ckbxSortByType.Checked;
      _config.SortStringsCaseInsensitive = ckbxSortCaseIns.Checked;

      // New helpers are built even if neither font was changed.
      _config.FontHelperTree = new FontHelper(CurrentTreeFont);
      _config.FontHelperGrid = new FontHelper(CurrentGridFont);

    }

    private void butnCancel_Click(object sender, EventArgs e)
    {
      // do nothing
    }

    private void tbxOverride_TextChanged(object sender, EventArgs e)
    {
      // Keeps only the first character, so pasting ";x" leaves ";". Setting Text raises this event
      // again, but with length 1 it stops.
      if (tbxOverride.Text.Length > 1)
        tbxOverride.Text = tbxOverride.Text[0].ToString();
    }

    private void cbxDelim_SelectedIndexChanged(object sender, EventArgs e)
    {
      Configurator.EDelim _ed=CurrentDelimiter();

      // The override box and its label are visible and enabled only for Other.
      tbxOverride.Visible = _ed == Configurator.EDelim.Other;
      lblOverride.Visible = tbxOverride.Visible;
      tbxOverride.Enabled = tbxOverride.Visible;
    }

    // edit the wallet font
    private void butnFontTree_Click(object sender, EventArgs e)
    {
      HandleFontEdit(true);
    }

    // edit the data grid font
    private void butnFontGrid_Click(object sender, EventArgs e)
    {
      HandleFontEdit(false);
    }
  }
}
