using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using myGwu = ZenraTra.General;
using TabbedDataHandler;


namespace TabbedControls
  {
  /// <summary>
  /// Represents a field whose values are determined using regular expressions
  /// </summary>
  public partial class FormRegExField : Form
    {
    /// <summary>
    /// Shows a Yes/No question
    /// </summary>
    /// <param name="sQuestion"></param>
    /// <param name="sCaption"></param>
    /// <returns></returns>
    public static bool YesNoQuestion(string sQuestion, string sCaption)
      {
      // Only Yes returns true. Any other result counts as No.
      DialogResult drRes = System.Windows.Forms.MessageBox.Show(sQuestion, sCaption,
       MessageBoxButtons.YesNo);
      return drRes == DialogResult.Yes;
      }

    /// <summary>
    /// Used to indicate movement type
    /// </summary>
    public enum EMove { None, Up, Down, First, Last }

    private int cFiddle;
    private int cUpdate;
    private bool bNormalClose = false;
    private List<MovePair> lstMovePair = new List<MovePair>();
    /// <summary>
    /// Callback for browsing call - 
    /// </summary>
    /// <param name="sUrl"></param>
    public delegate void BrowseUrl(string sUrl);
    /// <summary>
    /// Event triggered for user input to browse to a url</summary>
    public event BrowseUrl BrowseUrlEvent;

    /// <summary>
    /// The type of field display
    /// </summary>
    public PatternFieldsList Patterns { get; private set; }
    /// <summary>
    /// ctor - optionally may add a field to be edited
    /// </summary>
    public FormRegExField(PatternFieldsList pfList)
      {
      // The dialog edits a clone, so the caller's list is untouched on Cancel. Patterns is
      // replaced only by HandleSave.
      Patterns = pfList.Clone();
      InitializeComponent();
      // The Save and Close handlers set DialogResult and close the form themselves. A button's
      // own DialogResult (CancelButton gives Close one too) closes a modal form under Mono before
      // its Click handler runs, so FormClosing would ask before bNormalClose is set.
      butnSave.DialogResult = butnClose.DialogResult = DialogResult.None;
      }

    private void FormRegExField_Load(object sender, EventArgs e)
      {
      // butnMove_MouseClick casts each Tag to EMove, so these must be set before any move button
      // can be clicked.
      butnUp.Tag = EMove.Up;
      butnDown.Tag = EMove.Down;
      butnFirst.Tag = EMove.First;
      butnLast.Tag = EMove.Last;

      // Must run before LoadInitialPatterns: setting the first selection calls HandleActivation,
      // and EnableMoves walks lstMovePair.
      PrepareMoves();
      LoadInitialPatterns();
      ApplyToolTips();
      HandleActivation();
      }

    /// <summary>
    /// Applies tooltips
    /// </summary>
    private void ApplyToolTips()
      {
      toolTip1.AutoPopDelay = 1000;
      toolTip1.InitialDelay = 1000;
      toolTip1.ReshowDelay = 500;
      toolTip1.SetToolTip(pbxUrl, "Use web-based RegEx tester");
      string sInfo = "Patterns should be arranged with the most complex pattern last.\r" +
       "Patterns must be tested before a pattern can be created or updated.\r" +
       "Click on the image above to use RegexStorm.net to test your patterns.";
      lblInfo.Text = sInfo;
      }

    /// <summary>
    /// Handles activation control
    /// </summary>
    private void HandleActivation()
      {
      // Save stays disabled until at least one modification has been counted.
      butnSave.Enabled = cUpdate > 0;
      // IsCurrentEditPatternOK also refreshes lblRegExError, so every activation pass updates the
      // error text.
      bool bSel = IsCurrentEditPatternOK() || GetCurrentSelectedPattern() != null;
      butnTest.Enabled = bSel && !string.IsNullOrEmpty(tbxTest.Text);
      butnDelete.Enabled = bSel;
      // ckbxTested is only ever set by a successful test and is cleared when the expressions,
      // ignore-case box or test text change, so Update needs a fresh passing test.
      butnUpdate.Enabled = bSel && ckbxTested.Checked;
      // Re-evaluated on each pass, so the browse icon appears only while a handler is attached.
      pbxUrl.Visible = BrowseUrlEvent != null;
      EnableMoves();
      }

    /// <summary>
    /// Retrieves current pattern difinition
    /// </summary>
    private RegExFieldParameters GetCurrentSelectedPattern()
      {
      if (lbxPatterns.SelectedIndex >= 0)
        return (RegExFieldParameters)lbxPatterns.SelectedItem;
      return null;
      }

    /// <summary>
    /// Returns reference to pattern in list by name
    /// </summary>
    /// <param name="sName"></param>
    /// <returns></returns>
    private RegExFieldParameters FindPatternByName(string sName)
      {
      foreach (RegExFieldParameters rxfp in lbxPatterns.Items)
        if (string.Compare(rxfp.ShortName, sName, true) == 0)
          return rxfp;
      return null;
      }

    /// <summary>
    /// Loads intial patterns into list
    /// </summary>
    private void LoadInitialPatterns()
      {
      // Selects the first pattern when there is one.
      LoadPatternList(Patterns, 0);
      }

    /// <summary>
    /// Loads list of patterns into list stuff
    /// </summary>
    /// <param name="pflst"></param>
    private void LoadPatternList(PatternFieldsList pflst, int iSel)
      {
      // Suppresses lbxPatterns_SelectedIndexChanged while the items are rebuilt, so the clearing
      // does not reload or blank the edit fields. The counter is lowered again before the final
      // selection is set, so that selection does load them.
      cFiddle++;
      lbxPatterns.BeginUpdate();
      lbxPatterns.Items.Clear();
      foreach (RegExFieldParameters rxfp in pflst)
        lbxPatterns.Items.Add(rxfp);
      lbxPatterns.EndUpdate();
      cFiddle--;
      // An index past the end leaves nothing selected. For example, an empty list with iSel 0
      // gives -1.
      lbxPatterns.SelectedIndex = pflst.Count > iSel ? iSel : - 1;
      }

    /// <summary>
    /// Clears definition
    /// </summary>
    private void ClearPattern()
      {
      tbxPatExprs.Text = string.Empty;
      tbxPatName.Text = string.Empty;
      tbxPatPrettyName.Text = string.Empty;
      tbxPatDefault.Text = string.Empty;
      ckbxPatIgnoreCase.Checked = false;
      ckbxTested.Checked = false;
      gpbxPat.Tag = null;
      }

    private RegExFieldParameters CurrentEditPattern()
      {
      return gpbxPat.Tag as RegExFieldParameters;
      }

    /// <summary>
    /// Loads up current selected pattern - or clears pattern if none selected
    /// </summary>
    private void LoadCurrentSelectedPattern()
      {
      // Clearing first also unchecks ckbxTested, so a loaded pattern must be tested again before
      // Update. cFiddle keeps the ignore-case box it sets from counting as a change.
      cFiddle++;
      ClearPattern();
      //
      RegExFieldParameters rxfp = GetCurrentSelectedPattern();
      if (rxfp != null)
        {
        gpbxPat.Tag = rxfp;
        tbxPatName.Text = rxfp.ShortName;
        tbxPatPrettyName.Text = rxfp.PrettyName;
        tbxPatDefault.Text = rxfp.DefaultString;
        ckbxPatIgnoreCase.Checked = rxfp.IgnoreCase;
        tbxPatExprs.Text = ConvertExpressions(rxfp);
        }
      cFiddle--;
      HandleActivation();
      }

    /// <summary>
    /// Returns true if the pattern being edited is OK
    /// </summary>
    /// <returns></returns>
    private bool IsCurrentEditPatternOK()
      {
      RegExFieldDynamic rxfd;
      bool bTested;
      string sMsg;
      RegExFieldParameters rxfp = GetCurrentEditPattern(out rxfd, out bTested, out sMsg);
      lblRegExError.Text = (sMsg == null ? "Patterns OK" : sMsg);
      return (rxfp != null && rxfd != null && sMsg == null);
      }

    /// <summary>
    /// Gets initial lists of buttons
    /// </summary>
    private void PrepareMoves()
      {
      lstMovePair.Clear();
      lstMovePair.Add(new MovePair(EMove.Up, butnUp));
      lstMovePair.Add(new MovePair(EMove.Down, butnDown));
      lstMovePair.Add(new MovePair(EMove.First, butnFirst));
      lstMovePair.Add(new MovePair(EMove.Last, butnLast));
      }

    /// <summary>
    /// User control, tied to currently selected pattern (at least is should be)
    /// </summary>
    private void EnableMoves()
      {
      // create list of buttons that are good to go
      List<EMove> lstAllow = new List<EMove>();
      int cPat = lbxPatterns.Items.Count;
      // With fewer than two patterns, every move button is disabled.
      if (cPat > 1)
        {
        int iSel = lbxPatterns.SelectedIndex;  // add conditions where we won't let edit button happen
        if (iSel > 0)
          {
          lstAllow.Add(EMove.Up);
          lstAllow.Add(EMove.First);
          }
        if (iSel < (cPat - 1))    // less than means we can do this
          {
          lstAllow.Add(EMove.Down);
          lstAllow.Add(EMove.Last);
          }
        }

      // Buttons not in lstAllow are disabled.
      foreach (MovePair mp in lstMovePair)
        {
        bool bEn = lstAllow.Contains(mp.Move);
        mp.Button.Enabled = bEn;
        }
      }

    /// <summary>
    /// Reorders a pattern in the output list
    /// </summary>
    /// <param name="emv"></param>
    private void MoveReorderPatterns(EMove emv)
      {
      // The move is made on a copy and the list box is rebuilt from it, keeping the moved item
      // selected at its new index.
      PatternFieldsList pfl = new PatternFieldsList();
      foreach (RegExFieldParameters rxfp in lbxPatterns.Items)
        pfl.Add(rxfp);
      //
      int iSel = lbxPatterns.SelectedIndex;
      // With no selection, nothing is moved or counted.
      if (iSel < 0)
        return;
      RegExFieldParameters rxfpSel = pfl[iSel];
      pfl.RemoveAt(iSel);
      //
      bool bMove = false;
      int iNewPos = -1;
      switch (emv)
        {
        case EMove.Up:
          // The assignment records in bMove whether a move happened, so the list is reloaded and
          // counted only then.
          if (bMove = (iSel > 0))
            pfl.Insert(iNewPos = (iSel - 1), rxfpSel);
          break;
        case EMove.Down:
          // pfl has already lost the selected item, so this holds only if it was not last. With 3
          // items and iSel 1, the count is now 2, and inserting at 2 makes it last.
          if (bMove = (iSel < pfl.Count))
            pfl.Insert(iNewPos = (iSel + 1), rxfpSel);
          break;
        case EMove.First:
          if (bMove = (iSel != 0))
            pfl.Insert(iNewPos = 0, rxfpSel);
          break;
        case EMove.Last:
          // Same test as Down: an item that was already last is not moved.
          if (bMove = (iSel < pfl.Count))
            {
            pfl.Add(rxfpSel);
            iNewPos = pfl.Count - 1;
            }
          break;
        }

      if (bMove)
        {
        cUpdate++;
        LoadPatternList(pfl, iNewPos);
        HandleActivation();
        }
      }

    /// <summary>
    /// Retrieves a pattern definition from the gui stuff
    /// </summary>
    /// <returns></returns>
    private RegExFieldParameters GetCurrentEditPattern(out RegExFieldDynamic rxfd,
     out bool bTested, out string sMsg)
      {
      RegExFieldParameters rxfp = null;
      rxfd = null;
      bTested = ckbxTested.Checked;
      sMsg = null;
      //
      string sName = tbxPatName.Text;
      string sPrettyName = tbxPatPrettyName.Text;
      string sDefault = tbxPatDefault.Text;
      bool bIgnCase = ckbxPatIgnoreCase.Checked;
      List<string> lstStr = GetCurrentEditExpressions();
      FieldTypeInventory ftInv = TabbedField.Inventory;
      TabbedField.EDataType edt = default(TabbedField.EDataType);
      // Checks run in order, and only the first failure is reported.
      if (lstStr.Count == 0)
        sMsg = "No expressions entered.";
      else if (string.IsNullOrEmpty(sName))
        sMsg = "Name not entered.";
      else if (ftInv.GetFieldDataType(sName, out edt) && !ftInv.IsDynamicDataType(edt))
        sMsg = "Field name is pre-defined (not allowed).";
      else
        {
        // The long name falls back to the short name.
        if (string.IsNullOrEmpty(sPrettyName))
          sPrettyName = sName;
        try
          {
          rxfp = new RegExFieldParameters(sName, lstStr, sPrettyName, sDefault, bIgnCase);
          rxfd = rxfp.GetField();
          // A shorter list from GetField means at least one expression was rejected.
          if (rxfd.Expressions.Count != lstStr.Count)  // mismatch is ineligible expression
            sMsg = "Some expressions are invalid.";
          }
        catch (Exception x)
          {
          // Any construction error becomes the message shown to the user.
          sMsg = x.Message;
          }
        }
      // Callers treat a null pattern as failure and read sMsg for the reason.
      if (sMsg != null)
        {
        rxfp = null;
        }
      return rxfp;
      }

    /// <summary>
    /// Returns list of strings entered into expression box
    /// </summary>
    /// <returns></returns>
    private List<string> GetCurrentEditExpressions()
      {
      // NEW lines in a text area box are always \r\n so split like this
      string sAll = tbxPatExprs.Text;
      List<string> lst = new List<string>();
      if (!string.IsNullOrEmpty(sAll))
        {
        StringBuilder sbTemp = new StringBuilder();
        // '\r' is dropped and '\n' ends an expression. Blank lines are skipped and other
        // whitespace is kept, so "a\r\n\r\nb" gives ["a", "b"] and empty text gives an empty list.
        foreach (char ch in sAll)
          {
          switch (ch)
            {
            case '\r': continue;
            case '\n':
              if (sbTemp.Length > 0)
                {
                lst.Add(sbTemp.ToString());
                sbTemp.Length = 0;
                }
              continue;
            default:
              sbTemp.Append(ch);
              continue;
            }
          }
        // Keeps the last line when the text has no trailing newline.
        if (sbTemp.Length > 0)
          lst.Add(sbTemp.ToString());
        }

      return lst;
      }

    /// <summary>
    /// Handles Save button
    /// </summary>
    private void HandleSave()
      {
      // here is where we'd save all definitions, and the current field type
      PatternFieldsList pat = new PatternFieldsList();
      // The saved order is the list box order, which the move buttons control.
      for (int i = 0; i < lbxPatterns.Items.Count; i++)
        {
        RegExFieldParameters rxfp = lbxPatterns.Items[i] as RegExFieldParameters;
        pat.Add(rxfp);
        }

      Patterns = pat;
      }

    /// <summary>
    /// Handles delete button
    /// </summary>
    private void HandleDelete()
      {
      RegExFieldParameters rxfp = GetCurrentSelectedPattern();
      if (rxfp == null)
        return;
      if (YesNoQuestion("Permanently delete pattern '" + rxfp.ShortName + "'?", "Delete Pattern"))
        {
        int iPatSel = lbxPatterns.SelectedIndex;
        lbxPatterns.Items.RemoveAt(iPatSel);
        cUpdate++;
        }
      HandleActivation();
      }

    private void HandleIgnoreCaseChanged()
      {
      // Loading a pattern sets the checkbox too, which is no change.
      if (cFiddle > 0)
        return;
      // Toggling the checkbox counts as a change, even before Update, and the pattern must be
      // tested again.
      cUpdate++; // recognizes a modification
      ckbxTested.Checked = false;
      HandleActivation();
      }

    /// <summary>
    /// Handles update button
    /// </summary>
    private void HandleUpdate()
      {
      RegExFieldDynamic rxfd;
      bool bTested;
      string sMsg;
      RegExFieldParameters rxfp = GetCurrentEditPattern(out rxfd, out bTested, out sMsg);
      if (rxfp == null)
        return;
      // check for duplicates
      int idxExist = -1;
      for (int i = 0; i < lbxPatterns.Items.Count; i++)
        {
        RegExFieldParameters rxfpTst = lbxPatterns.Items[i] as RegExFieldParameters;
        if (rxfpTst == null)
          throw new ApplicationException("HandleUpdate: contents of pattern list invalid");
        // Duplicate names are matched ignoring case, so "Abc" replaces "ABC" in place.
        if (string.Compare(rxfpTst.ShortName, rxfp.ShortName, true) == 0) // case of doesn't matter here
          {
          idxExist = i;
          break;
          }
        }
      string sQue = null;
      if (idxExist >= 0)
        sQue = "Pattern name is a duplicate. Replace current pattern?";
      else
        sQue = "Add pattern '" + rxfp.ShortName + "'?";

      if (YesNoQuestion(sQue, "Update Pattern"))
        {
        int iSel = -1;
        if (idxExist >= 0)  // means a replacement mode
          {
          lbxPatterns.Items[idxExist] = rxfp;
          iSel = idxExist;
          }
        else
          {
          // A new pattern is appended and selected at the end.
          iSel = lbxPatterns.Items.Count;
          lbxPatterns.Items.Add(rxfp);
          }
        lbxPatterns.SelectedIndex = iSel;
        cUpdate++;
        }

      HandleActivation();
      }

    /// <summary>
    /// Handles test button
    /// </summary>
    private void HandleTest()
      {
      RegExFieldDynamic rxfd;
      bool bTested;
      string sMsg;      
      RegExFieldParameters rxfp = GetCurrentEditPattern(out rxfd, out bTested, out sMsg);
      if (rxfp == null)
        MessageBox.Show(this, sMsg, "Test Error");
      else
        {
        string sTest = tbxTest.Text;
        // rxfd is set whenever rxfp is non-null here, because sMsg was null.
        bool bTestResult = rxfd.IsValid(sTest);
        MessageBox.Show(this, (bTestResult ? "Test Successful" : "Test Failed"), "Test Results");
        // A failed test clears the flag, which disables Update.
        ckbxTested.Checked = bTestResult;
        }
      HandleActivation();
      }

    /// <summary>
    /// Concatenates list of expressions into a display string - for the multline text box
    /// </summary>
    /// <param name="rxfp"></param>
    /// <returns></returns>
    private string ConvertExpressions(RegExFieldParameters rxfp)
      {
      StringBuilder sb = new StringBuilder();
      foreach (string sExpr in rxfp.Expressions)
        {
        // Newlines go only between expressions, so GetCurrentEditExpressions reads back the same
        // list.
        if (sb.Length > 0)
          sb.Append(Environment.NewLine);
        sb.Append(sExpr);
        }
      return sb.ToString();
      }

    /// <summary>
    /// Handles click from url browse icon - fires up event if defined
    /// </summary>
    private void HandleBrowseUrl()
      {
      if (BrowseUrlEvent != null)
        BrowseUrlEvent((string)pbxUrl.Tag);
      }

    private void lbxPatterns_SelectedIndexChanged(object sender, EventArgs e)
      {
      if (cFiddle > 0) 
        return;
      LoadCurrentSelectedPattern();
      }

    private void FormRegExField_FormClosing(object sender, FormClosingEventArgs e)
      {
      // The Save and Close buttons set bNormalClose, so only other ways of closing ask before
      // discarding counted changes.
      if (cUpdate > 0 && !bNormalClose)
        e.Cancel = !YesNoQuestion("Changes were made.  Discard them?", "Close Pattern Editor");
      }

    private void butnSave_Click(object sender, EventArgs e)
      {
      // Must be set before Close so FormClosing skips the discard prompt.
      bNormalClose = true;
      HandleSave();
      DialogResult = DialogResult.OK;
      Close();
      }

    private void butnClose_Click(object sender, EventArgs e)
      {
      bNormalClose = true;
      DialogResult = DialogResult.Cancel;
      Close();
      }

    private void butnTest_Click(object sender, EventArgs e)
      {
      HandleTest();
      }

    private void butnDelete_Click_1(object sender, EventArgs e)
      {
      HandleDelete();
      }

    private void butnUpdate_Click(object sender, EventArgs e)
      {
      HandleUpdate();
      }

    private void tbxTest_TextChanged(object sender, EventArgs e)
      {
      // Changing the test text invalidates the previous test.
      ckbxTested.Checked = false;
      HandleActivation();
      }

    private void tbxPatName_TextChanged(object sender, EventArgs e)
      {
      HandleActivation();
      }

    private void tbxTest_KeyDown(object sender, KeyEventArgs e)
      {
      // Pressing Return in the test box runs the test.
      if (e.KeyCode == Keys.Return)
        butnTest_Click(sender, e);
      }

    private void butnMove_MouseClick(object sender, MouseEventArgs e)
      {
      Button btn = sender as Button;
      if (btn == null)
        return;
      // Relies on the Tag values assigned in FormRegExField_Load.
      EMove emv = (EMove)btn.Tag;
      MoveReorderPatterns(emv);
      }

    private void tbxPatExprs_TextChanged(object sender, EventArgs e)
      {
      ckbxTested.Checked = false;
      HandleActivation();
      }

    private void ckbxPatIgnoreCase_CheckedChanged(object sender, EventArgs e)
      {
      HandleIgnoreCaseChanged();
      }

    /// <summary>
    /// Handles browse URL stuff
    /// </summary>
    private void pbxUrl_Click(object o, EventArgs e)
      {
      HandleBrowseUrl();
      }

    /// <summary>
    /// Used to define button/movement pairs for use in enabling and disabling
    /// </summary>
    private class MovePair : System.Tuple<EMove, Button>
      {
      /// <summary>
      /// The move type
      /// </summary>
      public EMove Move { get { return Item1; } }
      /// <summary>
      /// The associated button reference
      /// </summary>
      public Button Button { get { return Item2; } }
      /// <summary>
      /// ctor
      /// </summary>
      /// <param name="btn"></param>
      public MovePair(EMove emv, Button btn) : base(emv, btn)
        {

        }
      }

    }
  }
