using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TabbedDataHandler;

namespace TabbedControls
{
    /// <summary>
    /// This Form manages a set of FieldEditBox controls for editing an entire row of data in a TabbedField
    /// type data table.
    /// </summary>

    public partial class FormEditRow : Form
    {
        /// <summary>
        /// Flag to indicate whether or not any of the row's data was updated in one of the FieldEditBox controls.
        /// </summary>

        public bool Updated { get; set; }

        /// <summary>
        /// Flag to indicate whether or not the data is verified before the form is closed with OK. It sets and is set by the Auto-Verify check box.
        /// </summary>

        public bool AutoVerify { get; set; }

        /// <summary>
        /// DataList of data for a row in a tabbed data table. The fields for the data are stored in the FieldList Fields member.
        /// </summary>

        public DataList FieldData { get; set; }

        /// <summary>
        /// FieldList of field descriptors for the data, one field for each data item in the FieldData DataList. 
        /// </summary>

        public FieldList Fields { get; set; }

        /// <summary>
        /// List of FieldEditBox controls (one for each data item) for editing the FieldData.
        /// </summary>
        
        public List<FieldEditBox> Boxes { get; set; }

        /// <summary>
        /// Default constructor for the FormEditRow form. The DataList dl has to contain exactly one cell for each field in
        /// the FieldList fldlst, otherwise FieldData will be set to an empty (all empty) DataList. The bVisibleOnly flag determines whether or not every field is displayed for editting or only those fields which are visible. 
        /// </summary>

        public FormEditRow(FieldList fldlst, DataList dl, bool bVisibleOnly = true)
        {
            Updated = false;
            AutoVerify = true;

            Fields = fldlst;
            FieldData = dl;

            // This must run before InitializeFields, which reads FieldData[i] for every field
            // index and needs exactly one entry per field.
            PrepareDataList();

            Boxes = new List<FieldEditBox>();

            // pnlMain is created here, so InitializeFields must come after it.
            InitializeComponent();

            InitializeFields(bVisibleOnly);
        }

        /// <summary>
        /// Helper method that checks to see whether the content of the DataList FieldData actually corresponds to the data in the FieldList Fields.
        /// If FieldList doesn't correspond or FieldData is null, FieldData is re-initialized to be a DataList with the appropriate number of columns.
        /// </summary>

        private void PrepareDataList()
        {
            // A list of the right length is kept as given. A null list or one of any other length
            // is replaced, and its values are dropped.
            if( FieldData != null && FieldData.Count == Fields.Count)
                return;

            FieldData = new DataList();
            Fields.ForEach(f => FieldData.Add(string.Empty));
        }

        /// <summary>
        /// Set the color used to mark invalid data in the panel.
        /// </summary>

        public void SetColorInvalid(Color clr)
        {
            foreach (FieldEditBox fedbox in Boxes)
                fedbox.ColorInvalid = clr;

            pnlMain.Invalidate();
        }
        /// <summary>
        /// If the data has been updated, return a DataList with the updated values; otherwise return null.
        /// </summary>
        
        public DataList GetUpdatedData()
        {
            // Updated is set only by a box's UpdatedEvent, so an unchanged row gives null even
            // after OK.
            if( !Updated )
                return null;

            // Start from FieldData so fields that have no box (hidden ones when bVisibleOnly is
            // set) keep their original values.
            DataList dlst = new DataList(FieldData);

            foreach(FieldEditBox fedbox in Boxes)
            {
                // Boxes can skip hidden fields, so a box's position in Boxes need not match its
                // field position. The index comes from the box instead.
                dlst[fedbox.Index] = fedbox.Value;
            }

            return dlst;
        }

        /// <summary>
        /// Initialize the panel pnlMain to be filled with an orderly column of FieldEditBox
        /// controls - one for each field;
        /// </summary>

        private void InitializeFields(bool bVisibleOnly)
        {
            Point point = new Point(0,0);

            // Layout is held off while boxes are added and anchored, then done once at
            // ResumeLayout.
            pnlMain.SuspendLayout();

            for(int i = 0; i < Fields.Count; i++)
            {
                if (bVisibleOnly && !Fields[i].Visible) 
                    continue;
                
                TabbedField tfld = Fields[i];
                string sDisplayData = FieldData[i];

                FieldEditBox fedbox = new FieldEditBox(tfld, sDisplayData, i);
                fedbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

                pnlMain.Controls.Add(fedbox);

                fedbox.Location = point;
                fedbox.Width = pnlMain.ClientSize.Width;

                Boxes.Add(fedbox);

                fedbox.UpdatedEvent += new FieldEditBox.Updated(fedbox_UpdatedEvent);

                // Boxes stack top to bottom. For example, three boxes 30 high sit at Y 0, 30 and
                // 60, and point.Y ends at 90.
                point.Y += fedbox.Height;
            }

            pnlMain.VerticalScroll.Enabled = true;
            pnlMain.AutoScroll = true;

            pnlMain.ResumeLayout();

            Size sz = this.ClientSize;
            // Fit the form to the stacked boxes, e.g. pnlMain.Top 1 plus 90 gives 91.
            sz.Height = pnlMain.Top + point.Y;

            // At 600 or more the designer size is kept and the panel scrolls instead.
            if( sz.Height < 600)
                this.ClientSize = sz;
        }
                
        void fedbox_UpdatedEvent()
        {
            Updated = true;
        }
        /// <summary>
        /// Handle the click of the OK button. If Auto-Verify is selected, check that the data items pass verification; if not don't close the form. If
        /// verified or if Auto-Verify is not checked, close the form with DialogResult set to OK.
        /// </summary>

        private void butnOK_Click(object sender, EventArgs e)
        {
            // This reads the check box, not AutoVerify, because AutoVerify is only synced on Load
            // and FormClosing.
            if (ckbxAutoVerify.Checked && !HandleVerify())
                return;

            // Setting DialogResult on a modal form closes it.
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// When the form is loaded, set the Auto-Verify check-box accordingly.
        /// </summary>

        private void FormEditRow_Load(object sender, EventArgs e)
        {
            // A value the caller assigns to AutoVerify after construction still takes effect here.
            ckbxAutoVerify.Checked = AutoVerify;
        }
        /// <summary>
        /// When the form is closed, make sure that AutoVerify is set corresponding to the Auto-Verify check box.
        /// </summary>

        private void FormEditRow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This runs on every close, Cancel included, so the caller can read the choice
            // afterwards.
            AutoVerify = ckbxAutoVerify.Checked;
        }
        /// <summary>
        /// Handle Cancel button click. Sets the form return DialogResult to Cancel, thereby closing the form.
        /// </summary>

        private void butnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Handle Verify button click. Simply check that all the current values in the FieldEditBox boxes are verified. Don't close
        /// the form.
        /// </summary>

        private void butnVerify_Click(object sender, EventArgs e)
        {
            HandleVerify();
        }
        /// <summary>
        /// Handle the Clear All button click. This simply sets all the values of the FieldEditBox boxes to the empty string;
        /// </summary>

        private void butnClear_Click(object sender, EventArgs e)
        {
            HandleClear();
        }
        /// <summary>
        /// This method sets all the values of the FieldEditBox boxes to the empty string;
        /// </summary>

        private void HandleClear()
        {
            foreach(FieldEditBox fedbox in Boxes)
                fedbox.Value = string.Empty;
        }
        /// <summary>
        /// This method verifies the values of the FieldEditBox boxes by verifying each field.
        /// If a field doesn't verify, display a message box giving the user information about that field. Return true if every value is verified.
        /// </summary>
        
        private bool HandleVerify()
        {
            bool bVerified = true;
            TabbedField field = null;

            foreach(FieldEditBox fedbox in Boxes)
            {
                field = fedbox.Field;

                // Checking stops at the first failing box, and field is left pointing at it, so
                // only one message is shown. With no boxes, this returns true and no message
                // appears.
                if( !(bVerified = field.VerifyFieldData(fedbox.Value)) )
                    break;
            }

            if(!bVerified)
            {
                string sMessage = string.Format("Data for field '{0}' doesn't match field type '{1}'", field.Name, field.Base.ToString());
                MessageBox.Show(this, sMessage, "Data Verification Error");
            }

            return bVerified;
        }
    }
}
