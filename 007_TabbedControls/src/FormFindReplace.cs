/*
 * Gathers find and replace settings from the dialog's controls into a shared FindReplaceParameters
 * object and passes the actual search to subscribers of FindReplaceRequestEvent and
 * PrepareParametersEvent. Every control change increments ParameterChangeCount. PerformFindReplace
 * compares that count with Parameters.Version: a mismatch rebuilds the parameters and restarts
 * from the initial row and column, while a match continues from NextRow and NextColumn. cFiddle
 * silences the find-text change handlers while code refills that combo box. The constructor
 * subscribes to a static TabbedGrid event, and closing unsubscribes; a user close instead hides
 * and resets the dialog so the same instance can be reused.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ZenraTra.Forms;
using ZenraTra.General;
using TabbedControls;

namespace TabbedControls
{
	public partial class FormFindReplace : Form
	{
		#region Public Interface

		#region Events
		/// <summary>
		/// A handler returns true and supplies sTitle, which SetTitle appends to the caption; with
		/// no handler the result is false and the title is null.
		/// </summary>
		public delegate bool TitleRequest(FormFindReplace form, TabbedGrid theGrid, out string sTitle);
		public event TitleRequest TitleRequestEvent = null;
		private bool RaiseTitleRequestEvent(TabbedGrid theGrid, out string sTitle)
		{
			sTitle = null;
			if (TitleRequestEvent == null)
				return false;
			return TitleRequestEvent(this, theGrid, out sTitle);
		}

		/// <summary>
		/// Raised with true from Activated and with false from Deactivate.
		/// </summary>
		public delegate void FormActivationChange(bool bHasFocus);
		public event FormActivationChange FormActivationChangeEvent = null;
		private void RaiseFormActivationChangeEvent(bool bActivated)
		{
			if (FormActivationChangeEvent == null)
				return;
			FormActivationChangeEvent(bActivated);
		}

		/// <summary>
		/// The subscriber runs the search or replace described by frp and fills fresult;
		/// PerformFindReplace treats true as "text found". With no subscriber the result is an
		/// empty result object and false, shown as "Not found."
		/// </summary>
		public delegate bool FindReplaceRequest(FindReplaceParameters frp, out TabbedGrid.FindReplaceResults fresult);
		public event FindReplaceRequest FindReplaceRequestEvent = null;
		public void ClearFindReplaceRequestEvent()
		{
			this.FindReplaceRequestEvent = null;
		}
		private bool RaiseFindReplaceRequest(FindReplaceParameters frp, out TabbedGrid.FindReplaceResults fresult)
		{
			if (FindReplaceRequestEvent == null)
			{
				fresult = new TabbedGrid.FindReplaceResults();
				return false;
			}
			return FindReplaceRequestEvent(frp, out fresult);
		}

		/// <summary>
		/// Called after the fields are copied from the controls and before NextRow and NextColumn
		/// are set. A false return, or having no subscriber, ends the request with no message
		/// shown.
		/// </summary>
		public delegate bool PrepareParameters(FindReplaceParameters frp);
		public event PrepareParameters PrepareParametersEvent = null;
		private bool RaisePrepareParametersEvent()
		{
			if (PrepareParametersEvent == null)
				return false;
			return PrepareParametersEvent(Parameters);
		}
		#endregion

		/// <summary>
		/// Kept between requests so that repeated Find Next calls continue from the stored NextRow
		/// and NextColumn.
		/// </summary>
		private FindReplaceParameters Parameters { get; set; }

		/// <summary>
		/// Assigning the same grid does nothing. Assigning a different grid, or null to search all
		/// grids, reloads both combo boxes, clears the replacement text and invalidates the
		/// parameters.
		/// </summary>
		public TabbedGrid TheGrid// Grid is null if not for a single grid
		{
			get { return this.tabbedGrid; }
			set
			{
				if (this.tabbedGrid == value)
					return;

				this.tabbedGrid = value;
				this.Reinitialize();
			}
		}

		/// <summary>
		/// True only when a grid is bound and All Fields is unchecked. The setter also raises the
		/// checkbox's CheckedChanged, so the count can rise by two.
		/// </summary>
		public bool SingleColumn
		{
			get { return SingleGrid && !(ckbxAllColumns.Checked); }
			set
			{
				bool newCheck = !value;
				if (ckbxAllColumns.Checked == newCheck)
					return;

				ckbxAllColumns.Checked = newCheck;
				++this.ParameterChangeCount;
			}
		}

		/// <summary>
		/// Any difference between this count and Parameters.Version forces the next request to
		/// rebuild its parameters.
		/// </summary>
		private int ParameterChangeCount
		{
			get { return cParameterChanges; }
			set { cParameterChanges = value; }
		}

		public bool SingleGrid { get { return this.TheGrid != null; } }

		// These are here so if the user hits Find/Replace with only the last string entered changed, it will look for the last found string.
		public static string LastSearch { get; private set; } = null; 
		/// <summary>
		/// Shared by all instances. The set drops duplicates and does not keep insertion order.
		/// </summary>
		public static HashSet<string> hshSearches = new HashSet<string>();
		public static HashSet<string> PriorSearches { get { return hshSearches; } }
		public static void UpdatePriorSearches(List<string> lstSearch)
		{
			if (lstSearch == null || lstSearch.Count == 0)
				return;

			lstSearch.ForEach(s => hshSearches.Add(s));
		}
		/// <summary>
		/// Returns at most 20 entries; with 25 stored, only the first 20 in enumeration order are
		/// returned.
		/// </summary>
		public static List<string> GetPriorSearches()
		{
			List<string> lstSearches = new List<string>();
			int k = 0;
			foreach (string s in hshSearches)
			{
				lstSearches.Add(s);
				if (++k >= 20)
					break;
			}
			return lstSearches;
		}
		#endregion

		/// <summary>
		/// Nonzero while code is changing cbxFind, so its change handlers skip HandleChange. It is
		/// a counter so that nested updates keep working.
		/// </summary>
		int cFiddle = 0;
		public FormFindReplace() : this(new FindReplaceParameters()) { }
		string sTitle;
		int cParameterChanges = 0;
		TabbedGrid tabbedGrid;
		/// <summary>
		/// The static event holds a reference to this form until HandleClose removes it in
		/// FormClosed.
		/// </summary>
		public FormFindReplace(FindReplaceParameters frp)
		{
			InitializeComponent();
			this.sTitle = this.Text;
			this.Parameters = frp;
			TabbedGrid.TabbedGridChangedEvent += this.TabbedGrid_TabbedGridChangedEvent;
		}

		private void HandleClose()
		{
			TabbedGrid.TabbedGridChangedEvent -= this.TabbedGrid_TabbedGridChangedEvent;
		}

		/// <summary>
		/// Only structural changes to the grid this form is bound to trigger a reload; in all-grids
		/// mode, where TheGrid is null, every change is ignored.
		/// </summary>
		private void TabbedGrid_TabbedGridChangedEvent(TabbedGrid tbg, bool bStructureChanged)
		{
			if (!bStructureChanged)
				return;

			if (tbg == null || this.TheGrid == null || tbg != this.TheGrid)
				return;

			this.Reinitialize();
		}

		/// <summary>
		/// F3 runs Find Next only while the Find button is enabled, which means the find text is
		/// non-empty; otherwise the key goes through normal processing.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.F3)
			{
				if (this.butnFind.Enabled)
				{
					this.PerformFindReplace(FindReplaceParameters.EAction.Find);
					return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Each time the form is shown it reloads, which discards any search position left from the
		/// last showing.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
				this.Reinitialize();
		}

		/// <summary>
		/// Re-entry guard for HandleTimer.
		/// </summary>
		int cTimerEntry = 0;

		public void SetTitle()
		{
			string sOtherTitle;
			if (!this.RaiseTitleRequestEvent(this.TheGrid, out sOtherTitle))
				sOtherTitle = null;
			// For example, with a bound grid and a handler that returns "Sheet1", the caption
			// reads "Find/Replace: Single Grid:  Sheet1".
			this.Text = String.Format("Find/Replace: {0} {1}", this.TheGrid != null ? "Single Grid: " : "All Grids", sOtherTitle);
		}

		/// <summary>
		/// The counter is incremented first, and after Reset the Version is stamped with the new
		/// count.
		/// </summary>
		public void ResetParameters()
		{
			++ParameterChangeCount;
			this.Parameters.Reset();
			this.Parameters.Version = this.ParameterChangeCount;
			this.ShowParameterVersion();
		}
		private void ShowParameterVersion()
		{
		}

		/// <summary>
		/// Clearing the grid first triggers Reinitialize when a grid was bound, and the form is
		/// hidden only after that.
		/// </summary>
		public void HideAndReset()
		{
			this.TheGrid = null;
			this.ResetParameters();
			this.Hide();
		}
		
		/// <summary>
		/// Clearing tbxReplace raises TextChanged, which increments the count again. The final
		/// increment and Reset make the next request rebuild its parameters.
		/// </summary>
		void Reinitialize()
		{
			this.LoadFieldsComboBox();
			this.LoadFindTextComboBox();

			tbxReplace.Text = null;
			++ParameterChangeCount;
			this.Parameters.Reset();

			SetTitle();
		}

		/// <summary>
		/// Moves the current text to the top and keeps the other entries in order: items [a, b, c]
		/// with text "b" become [b, a, c] with index 0 selected. It then records the entries in the
		/// shared history and sets LastSearch. Empty text leaves everything unchanged.
		/// </summary>
		void UpdateFindTextComboBox()
		{
			string sLastFindText = cbxFind.Text;
			if (String.IsNullOrEmpty(sLastFindText))
				return;

			++cFiddle;
			cbxFind.BeginUpdate();

			List<string> lstOld = new List<string>();
			lstOld.Add(sLastFindText);
			foreach (string s in cbxFind.Items)
			{
				if (!lstOld.Contains(s))
					lstOld.Add(s);
			}
			cbxFind.Items.Clear();
			lstOld.ForEach(s => cbxFind.Items.Add(s));
			cbxFind.SelectedIndex = 0;
			cbxFind.EndUpdate();
			lstOld.ForEach(s => PriorSearches.Add(s));

			LastSearch = sLastFindText;
			--cFiddle;
		}
		/// <summary>
		/// Refills the list from the shared history and selects LastSearch if it is present;
		/// otherwise the text stays empty.
		/// </summary>
		private void LoadFindTextComboBox()
		{
			++cFiddle;

			cbxFind.Items.Clear();
			cbxFind.Text = String.Empty;

			if (PriorSearches.Count > 0)
			{
				int iPrior = -1;
				int index = 0;
				foreach (string s in PriorSearches)
				{
					if (s == LastSearch)
						iPrior = index;
					cbxFind.Items.Add(s);
					++index;
				}
				// If the last search text was found in the List, select it
				if (iPrior >= 0)
					cbxFind.SelectedIndex = iPrior;
			}
			--cFiddle;
		}

		/// <summary>
		/// Item positions follow the grid's column order, and a selected index is later used as
		/// Parameters.ColumnIndex. Selecting the first item happens after EndUpdate and raises a
		/// Field change.
		/// </summary>
		private void LoadFieldsComboBox()
		{
			++cFiddle;

			cbxFields.BeginUpdate();
			cbxFields.Items.Clear();
			if (TheGrid != null)
			{
				var columns = TheGrid.Grid.EnumerateColumnsInOrder();
				foreach (DataGridViewColumn col in columns)
					cbxFields.Items.Add(col.Name);
			}
			cbxFields.EndUpdate();
			--cFiddle;
			if (cbxFields.Items.Count > 0)
				cbxFields.SelectedIndex = 0;
		}

		enum EChange { None, FindText, ReplaceText, Field, FieldRange, Other, Close};
		/// <summary>
		/// Most changes only increment the count. FieldRange also stores the column, using -1 for
		/// all fields. Close hides and resets the form, and None clears the message. Button and
		/// field enabling is refreshed in every case.
		/// </summary>
		private void HandleChange(EChange echg)
		{
			switch (echg)
			{
				case EChange.FindText:
				case EChange.ReplaceText:
				case EChange.Field:
				case EChange.Other:
					++ParameterChangeCount;
					break;

				case EChange.FieldRange:
					++ParameterChangeCount;
					Parameters.ColumnIndex = ckbxAllColumns.Checked ? -1 : cbxFields.SelectedIndex;
					break;

				case EChange.Close:
					this.HideAndReset();
					break;

				default:
					this.SetMessage(null, false);
					break;
			}
			this.HandleActivation();
		}

		Color clrMessageBg = Color.Transparent;
		/// <summary>
		/// A highlighted message gets a yellow background; otherwise the background captured in
		/// HandleLoad is restored.
		/// </summary>
		private void SetMessage(string sMsg, bool bHighlight = false)
		{
			lblMessage.Text = sMsg;
			lblMessage.BackColor = bHighlight ? Color.LightYellow : clrMessageBg;
		}

		/// <summary>
		/// The background colour is captured before any highlight can be applied. Each checkbox
		/// assignment that changes a value raises its own change handler.
		/// </summary>
		private void HandleLoad()
		{
			this.clrMessageBg = lblMessage.BackColor;
			Reinitialize();

			ckbxIgnoreCase.Checked = true;
			ckbxPartial.Checked = true;
			ckbxRegEx.Checked = false;
			ckbxAllColumns.Checked = false;
			this.HandleActivation();
		}

		private void HandleTimer()
		{
			if (cTimerEntry > 0)
				return;
			++cTimerEntry;
			this.ShowParameterVersion();
			--cTimerEntry;
		}


		/// <summary>
		/// Trimmed, so "  foo " becomes "foo", and a null or empty box gives String.Empty.
		/// </summary>
		private string CurrentReplacementString()
		{
			if (!String.IsNullOrEmpty(tbxReplace.Text))
				return tbxReplace.Text.Trim();
			return String.Empty;
		}
		private string CurrentSearchString()
		{
			if (!String.IsNullOrEmpty(cbxFind.Text))
				return cbxFind.Text.Trim();
			return String.Empty;
		}

		/// <summary>
		/// The buttons depend on the raw, untrimmed find text. Field selection needs single-column
		/// mode, and the All Fields box needs a bound grid.
		/// </summary>
		private void HandleActivation()
		{
			bool bFilled = !String.IsNullOrEmpty(cbxFind.Text);

			this.butnFind.Enabled = bFilled;
			this.butnReplace.Enabled = this.butnReplaceAll.Enabled = bFilled;

			this.cbxFields.Enabled = this.SingleColumn && this.SingleGrid;
			this.ckbxAllColumns.Enabled = this.SingleGrid;
			this.lblFieldColumn.Enabled = this.SingleGrid;
		}

		private bool YesNoQuestion(string sQuestion, string sCaption)
		{
			return System.Windows.Forms.MessageBox.Show(sQuestion, sCaption, MessageBoxButtons.YesNo) == DialogResult.Yes;
		}

		private void PerformFindReplace(FindReplaceParameters.EAction action)
		{
			bool bPrepareOk = true;
			// Confirmation is asked only for Replace All with an empty replacement; answering No
			// returns before any state changes.
			if (action == FindReplaceParameters.EAction.ReplaceAll && this.CurrentReplacementString() == String.Empty)
			{
				string sSearch = this.CurrentSearchString();
				string sQuestion = String.Format("Replace all occurrences of '{0}' with nothing? Are you sure?", sSearch);
				if (!YesNoQuestion(sQuestion, "Warning: Empty Replacement String"))
					return;
			}

			// The guard's scope also covers the early returns inside this block.
			using (new BarrierGuard(WaitCursorBarrier.Instance))
			{
				// Check if fundamental state has changed and update Parameters
				if (this.ParameterChangeCount != this.Parameters.Version ||	this.Parameters.Action != action)
				{
					// For example, Version 3 with a count of 4, or a different button than last
					// time, rebuilds everything. A repeated Find Next with nothing changed skips
					// this block and continues from the stored position.
					this.Parameters.Reset();
					this.Parameters.Action = action;
					this.Parameters.FindText = this.CurrentSearchString();
					// Runs under cFiddle, so reordering the combo box does not increment the
					// count.
					this.UpdateFindTextComboBox();
					this.Parameters.ReplaceText = this.CurrentReplacementString();
					this.Parameters.ColumnIndex = this.SingleColumn && this.SingleGrid ? this.cbxFields.SelectedIndex : -1;
					this.Parameters.IsPartialMatch = ckbxPartial.Checked;
					this.Parameters.IsCaseInsensitive = ckbxIgnoreCase.Checked;
					this.Parameters.IsRegularExpression = ckbxRegEx.Checked;
					this.Parameters.TheGrid = this.TheGrid;

					// An early return here leaves Version stale, so the next click tries the
					// rebuild again.
					bPrepareOk = RaisePrepareParametersEvent();
					if (!bPrepareOk)
						return;
					// The column chosen in the combo box overrides InitialColumn only in
					// single-column mode.
					if (this.SingleColumn)
						this.Parameters.InitialColumn = Parameters.ColumnIndex;
					this.Parameters.NextColumn = this.Parameters.InitialColumn;
					this.Parameters.NextRow = this.Parameters.InitialRow;
					// Version is stamped last, so only a complete rebuild counts as current.
					this.Parameters.Version = this.ParameterChangeCount;
				}

				string sMsgInitial = "Not ready.";
				// The expression is compiled on every request; a failure skips the search and
				// shows a highlighted error.
				if (Parameters.IsRegularExpression && !Parameters.CompileRegEx())
				{
					sMsgInitial = "Invalid regular expression.";
					bPrepareOk = false;
				}

				if (bPrepareOk)
				{
					TabbedGrid.FindReplaceResults resulto;
					bool bChanges = RaiseFindReplaceRequest(this.Parameters, out resulto);
					StringBuilder sb = new StringBuilder();
					sb.Append("Not found.");
					// The column and row are added only when LastFindColumn is 0 or more.
					if (bChanges)
					{
						sb.Length = 0;
						sb.AppendFormat("Text found. {0} replacements made.", resulto.ChangeCount);
						if (resulto.LastFindColumn >= 0)
							sb.AppendFormat(" Last location was column {0}, row {1}.", resulto.LastFindColumn, resulto.LastFindRow);
						sMsgInitial = sb.ToString();
						bPrepareOk = true;
					}
					else
					{
						// A miss increments the count, so the next request rebuilds and starts
						// again from the initial position.
						++ParameterChangeCount;
						bPrepareOk = false;
						if (resulto.Abort)
						{
							sb.Length = 0;
							sb.AppendFormat("Error: {0}.", resulto.ErrorMessage);
						}
					}
					// UserText is appended on both the found and not-found paths.
					if (!String.IsNullOrEmpty(resulto.UserText))
						sb.AppendFormat(" ({0})", resulto.UserText);
					sMsgInitial = sb.ToString();
				}
				// The message is highlighted when the request was not ready, hit an invalid
				// expression or found nothing.
				SetMessage(sMsgInitial, !bPrepareOk);
			}
			this.HandleActivation();
		}

		private void FormFindReplace_Load(object sender, EventArgs e)
		{
			HandleLoad();
		}

		private void butnFind_Click(object sender, EventArgs e)
		{
			PerformFindReplace(FindReplaceParameters.EAction.Find);
		}

		private void butnReplace_Click(object sender, EventArgs e)
		{
			PerformFindReplace(FindReplaceParameters.EAction.Replace);
		}

		private void butnReplaceAll_Click(object sender, EventArgs e)
		{
			PerformFindReplace(FindReplaceParameters.EAction.ReplaceAll);
		}

		private void tbxReplace_TextChanged(object sender, EventArgs e)
		{
			HandleChange(EChange.ReplaceText);
		}

		private void cbxFields_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.HandleChange(EChange.Field);
		}

		private void ckbxAllColumns_CheckedChanged(object sender, EventArgs e)
		{
			this.HandleChange(EChange.FieldRange);
		}

		private void butnClose_Click(object sender, EventArgs e)
		{
			this.HandleChange(EChange.Close);
		}

		/// <summary>
		/// In single-column mode focus goes to the field list; otherwise it goes to the find text.
		/// </summary>
		private void FormFindReplace_Activated(object sender, EventArgs e)
		{
			if (SingleColumn)
				cbxFields.Focus();
			else
				cbxFind.Focus();
			RaiseFormActivationChangeEvent(true);
		}

		private void FormFindReplace_Deactivate(object sender, EventArgs e)
		{
			RaiseFormActivationChangeEvent(false);
		}

		private void FormFindReplace_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing by the user is cancelled: the dialog is hidden and reset so the same instance
			// can be shown again. Other closes (owner closing, application exit) go ahead, so
			// FormClosed removes the static subscription.
			if (e.CloseReason != CloseReason.UserClosing)
				return;
			e.Cancel = true;
			this.HandleChange(EChange.Close);
		}

		private void FormFindReplace_Shown(object sender, EventArgs e)
		{
		}

		private void ckbxPartial_CheckedChanged(object sender, EventArgs e)
		{
			this.HandleChange(EChange.Other);
		}

		private void ckbxIgnoreCase_CheckedChanged(object sender, EventArgs e)
		{
			this.HandleChange(EChange.Other);
		}

		private void ckbxRegEx_CheckedChanged(object sender, EventArgs e)
		{
			this.HandleChange(EChange.Other);
		}

		private void FormFindReplace_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.HandleClose();
		}

		/// <summary>
		/// Selections made by code while cFiddle is raised are ignored.
		/// </summary>
		private void cbxFind_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cFiddle > 0)
				return;
			this.HandleChange(EChange.FindText);
		}

		private void cbxFind_TextChanged(object sender, EventArgs e)
		{
			if (cFiddle > 0)
				return;
			this.HandleChange(EChange.FindText);
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			HandleTimer();
		}
	}


}
