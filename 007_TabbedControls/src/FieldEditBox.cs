/*
 * A user control that edits one field's text under a label showing the field's name, tinting the
 * text box pink while the field rejects the text. The constructor loads the initial value before
 * it starts listening for edits, so only later typing counts as a change. The first edit sets
 * HasChanged and raises UpdatedEvent once, and every edit re-checks validity through SetColor. The
 * Load handler records the box's normal background colour, which SetColor needs before it can
 * restore a valid look.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TabbedDataHandler;

namespace TabbedControls
{
    public class FieldEditBox : UserControl
    {
        public TabbedField Field { get; private set; }

        /// <summary>
        /// Backing store for HasChanged; it starts false and the shown code only ever sets it to
        /// true.
        /// </summary>
        bool bChanged;

        public FieldEditBox()
        {
            this.Index = -1;
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the designer layout exists before
        /// Label and Value are written. The TextChanged handler is attached last so that setting
        /// the initial value does not mark the box as changed.
        /// </summary>
        public FieldEditBox(TabbedField fld, string sData, int idx) : this()
        {
            this.Field = fld;
            this.Index = idx;
            this.Label = fld.Name;
            this.Value = sData;
            tbxField.TextChanged += tbxField_TextChanged;
        }

        /// <summary>
        /// Stays -1 when the parameterless constructor is used; the field constructor overwrites it
        /// with the caller's idx.
        /// </summary>
        public int Index { get; set; }

        public Color ColorInvalid { get; set; }
        /// <summary>
        /// Filled on Load with the text box's starting background, so a valid value shows the box's
        /// default colour.
        /// </summary>
        Color ColorOK { get; set; }
        private void SetColor()
        {
            // A box made without a field (the designer's constructor) has nothing to verify.
            tbxField.BackColor = (Field == null || Field.VerifyFieldData(tbxField.Text)) ? ColorOK : ColorInvalid;
        }

        public bool HasChanged
        {
            get
            {
                return bChanged;
            }

            // Raises UpdatedEvent only when the value actually flips, so repeated edits after the
            // first do not raise it again.
            private set
            {
                if(bChanged == value)
                    return;

                bChanged = value;
                if(UpdatedEvent != null)
                {
                    UpdatedEvent();
                }
            }
        }

        public string Label
        {
            get
            {
                return lblFieldName.Text;
            }

            set
            {
                lblFieldName.Text = value;
                Refresh();
            }
        }

        public string Value
        {
            get
            {
                return tbxField.Text;
            }

            set
            {
                tbxField.Text = value;
                Refresh();
            }
        }

        #region Event Handlers
        private void tbxField_TextChanged(object sender, EventArgs e)
        {
            HasChanged = true;
            SetColor();
        }

        /// <summary>
        /// ColorOK has to be captured before SetColor runs, or a valid field would be painted with
        /// an empty colour.
        /// </summary>
        private void FieldEditBox_Load(object sender, EventArgs e)
        {
            this.ColorOK = tbxField.BackColor;
            ColorInvalid = Color.LightPink;
            SetColor();
        }
        #endregion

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

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public delegate void Updated();

        public event Updated UpdatedEvent;

        private Label lblFieldName;
        private TextBox tbxField;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFieldName = new System.Windows.Forms.Label();
            this.tbxField = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblFieldName
            // 
            this.lblFieldName.AutoSize = true;
            this.lblFieldName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFieldName.Location = new System.Drawing.Point(5, 5);
            this.lblFieldName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFieldName.Name = "lblFieldName";
            this.lblFieldName.Size = new System.Drawing.Size(87, 18);
            this.lblFieldName.TabIndex = 0;
            this.lblFieldName.Text = "Field Name:";
            // 
            // tbxField
            // 
            this.tbxField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxField.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxField.Location = new System.Drawing.Point(0, 25);
            this.tbxField.Margin = new System.Windows.Forms.Padding(4);
            this.tbxField.Multiline = true;
            this.tbxField.Name = "tbxField";
            this.tbxField.Size = new System.Drawing.Size(392, 41);
            this.tbxField.TabIndex = 1;
            // 
            // FieldEditBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbxField);
            this.Controls.Add(this.lblFieldName);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FieldEditBox";
            this.Size = new System.Drawing.Size(397, 68);
            this.Load += new System.EventHandler(this.FieldEditBox_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
