namespace TabbedControls
  {
  partial class FormRegExField
    {
    /// <summary>
    /// Required designer variable.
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
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
      {
      this.components = new System.ComponentModel.Container();
      this.butnSave = new System.Windows.Forms.Button();
      this.butnClose = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.lbxPatterns = new System.Windows.Forms.ListBox();
      this.gpbxPat = new System.Windows.Forms.GroupBox();
      this.label6 = new System.Windows.Forms.Label();
      this.lblRegExError = new System.Windows.Forms.Label();
      this.butnDelete = new System.Windows.Forms.Button();
      this.butnUpdate = new System.Windows.Forms.Button();
      this.ckbxTested = new System.Windows.Forms.CheckBox();
      this.butnTest = new System.Windows.Forms.Button();
      this.tbxTest = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.tbxPatExprs = new System.Windows.Forms.TextBox();
      this.ckbxPatIgnoreCase = new System.Windows.Forms.CheckBox();
      this.tbxPatDefault = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.tbxPatPrettyName = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.tbxPatName = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.butnUp = new System.Windows.Forms.Button();
      this.butnDown = new System.Windows.Forms.Button();
      this.butnFirst = new System.Windows.Forms.Button();
      this.butnLast = new System.Windows.Forms.Button();
      this.pbxUrl = new System.Windows.Forms.PictureBox();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.lblInfo = new System.Windows.Forms.Label();
      this.gpbxPat.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbxUrl)).BeginInit();
      this.SuspendLayout();
      // 
      // butnSave
      // 
      this.butnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.butnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.butnSave.Location = new System.Drawing.Point(589, 15);
      this.butnSave.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.butnSave.Name = "butnSave";
      this.butnSave.Size = new System.Drawing.Size(83, 30);
      this.butnSave.TabIndex = 0;
      this.butnSave.Text = "Save";
      this.butnSave.UseVisualStyleBackColor = true;
      this.butnSave.Click += new System.EventHandler(this.butnSave_Click);
      // 
      // butnClose
      // 
      this.butnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.butnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.butnClose.Location = new System.Drawing.Point(589, 49);
      this.butnClose.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.butnClose.Name = "butnClose";
      this.butnClose.Size = new System.Drawing.Size(83, 30);
      this.butnClose.TabIndex = 1;
      this.butnClose.Text = "Close";
      this.butnClose.UseVisualStyleBackColor = true;
      this.butnClose.Click += new System.EventHandler(this.butnClose_Click);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(119, 9);
      this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(168, 20);
      this.label1.TabIndex = 2;
      this.label1.Text = "Current Pattern Fields:";
      // 
      // lbxPatterns
      // 
      this.lbxPatterns.FormattingEnabled = true;
      this.lbxPatterns.ItemHeight = 20;
      this.lbxPatterns.Location = new System.Drawing.Point(119, 31);
      this.lbxPatterns.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.lbxPatterns.Name = "lbxPatterns";
      this.lbxPatterns.Size = new System.Drawing.Size(421, 124);
      this.lbxPatterns.TabIndex = 3;
      this.lbxPatterns.SelectedIndexChanged += new System.EventHandler(this.lbxPatterns_SelectedIndexChanged);
      // 
      // gpbxPat
      // 
      this.gpbxPat.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.gpbxPat.Controls.Add(this.label6);
      this.gpbxPat.Controls.Add(this.lblRegExError);
      this.gpbxPat.Controls.Add(this.butnDelete);
      this.gpbxPat.Controls.Add(this.butnUpdate);
      this.gpbxPat.Controls.Add(this.ckbxTested);
      this.gpbxPat.Controls.Add(this.butnTest);
      this.gpbxPat.Controls.Add(this.tbxTest);
      this.gpbxPat.Controls.Add(this.label5);
      this.gpbxPat.Controls.Add(this.tbxPatExprs);
      this.gpbxPat.Controls.Add(this.ckbxPatIgnoreCase);
      this.gpbxPat.Controls.Add(this.tbxPatDefault);
      this.gpbxPat.Controls.Add(this.label4);
      this.gpbxPat.Controls.Add(this.tbxPatPrettyName);
      this.gpbxPat.Controls.Add(this.label3);
      this.gpbxPat.Controls.Add(this.tbxPatName);
      this.gpbxPat.Controls.Add(this.label2);
      this.gpbxPat.Location = new System.Drawing.Point(20, 168);
      this.gpbxPat.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.gpbxPat.Name = "gpbxPat";
      this.gpbxPat.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.gpbxPat.Size = new System.Drawing.Size(652, 346);
      this.gpbxPat.TabIndex = 4;
      this.gpbxPat.TabStop = false;
      this.gpbxPat.Text = "Selected Pattern:";
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(15, 231);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(166, 20);
      this.label6.TabIndex = 16;
      this.label6.Text = "Test data for patterns:";
      // 
      // lblRegExError
      // 
      this.lblRegExError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblRegExError.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblRegExError.ForeColor = System.Drawing.Color.OrangeRed;
      this.lblRegExError.Location = new System.Drawing.Point(289, 308);
      this.lblRegExError.Name = "lblRegExError";
      this.lblRegExError.Size = new System.Drawing.Size(353, 23);
      this.lblRegExError.TabIndex = 15;
      // 
      // butnDelete
      // 
      this.butnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.butnDelete.Location = new System.Drawing.Point(402, 25);
      this.butnDelete.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.butnDelete.Name = "butnDelete";
      this.butnDelete.Size = new System.Drawing.Size(79, 22);
      this.butnDelete.TabIndex = 14;
      this.butnDelete.Text = "Delete";
      this.butnDelete.UseVisualStyleBackColor = true;
      this.butnDelete.Click += new System.EventHandler(this.butnDelete_Click_1);
      // 
      // butnUpdate
      // 
      this.butnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.butnUpdate.Location = new System.Drawing.Point(309, 25);
      this.butnUpdate.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.butnUpdate.Name = "butnUpdate";
      this.butnUpdate.Size = new System.Drawing.Size(79, 22);
      this.butnUpdate.TabIndex = 13;
      this.butnUpdate.Text = "Update";
      this.butnUpdate.UseVisualStyleBackColor = true;
      this.butnUpdate.Click += new System.EventHandler(this.butnUpdate_Click);
      // 
      // ckbxTested
      // 
      this.ckbxTested.AutoSize = true;
      this.ckbxTested.Enabled = false;
      this.ckbxTested.Location = new System.Drawing.Point(107, 196);
      this.ckbxTested.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.ckbxTested.Name = "ckbxTested";
      this.ckbxTested.Size = new System.Drawing.Size(93, 24);
      this.ckbxTested.TabIndex = 12;
      this.ckbxTested.Text = "Tested?";
      this.ckbxTested.UseVisualStyleBackColor = true;
      // 
      // butnTest
      // 
      this.butnTest.Location = new System.Drawing.Point(12, 198);
      this.butnTest.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.butnTest.Name = "butnTest";
      this.butnTest.Size = new System.Drawing.Size(79, 22);
      this.butnTest.TabIndex = 11;
      this.butnTest.Text = "Test";
      this.butnTest.UseVisualStyleBackColor = true;
      this.butnTest.Click += new System.EventHandler(this.butnTest_Click);
      // 
      // tbxTest
      // 
      this.tbxTest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.tbxTest.Location = new System.Drawing.Point(12, 254);
      this.tbxTest.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.tbxTest.Multiline = true;
      this.tbxTest.Name = "tbxTest";
      this.tbxTest.Size = new System.Drawing.Size(254, 77);
      this.tbxTest.TabIndex = 10;
      this.tbxTest.TextChanged += new System.EventHandler(this.tbxTest_TextChanged);
      this.tbxTest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxTest_KeyDown);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(289, 63);
      this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(159, 20);
      this.label5.TabIndex = 8;
      this.label5.Text = "Regular Expressions:";
      // 
      // tbxPatExprs
      // 
      this.tbxPatExprs.AcceptsReturn = true;
      this.tbxPatExprs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbxPatExprs.Location = new System.Drawing.Point(285, 86);
      this.tbxPatExprs.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.tbxPatExprs.Multiline = true;
      this.tbxPatExprs.Name = "tbxPatExprs";
      this.tbxPatExprs.Size = new System.Drawing.Size(357, 212);
      this.tbxPatExprs.TabIndex = 7;
      this.tbxPatExprs.TextChanged += new System.EventHandler(this.tbxPatExprs_TextChanged);
      // 
      // ckbxPatIgnoreCase
      // 
      this.ckbxPatIgnoreCase.AutoSize = true;
      this.ckbxPatIgnoreCase.Location = new System.Drawing.Point(20, 148);
      this.ckbxPatIgnoreCase.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.ckbxPatIgnoreCase.Name = "ckbxPatIgnoreCase";
      this.ckbxPatIgnoreCase.Size = new System.Drawing.Size(162, 24);
      this.ckbxPatIgnoreCase.TabIndex = 6;
      this.ckbxPatIgnoreCase.Text = "Ignore string case";
      this.ckbxPatIgnoreCase.UseVisualStyleBackColor = true;
      this.ckbxPatIgnoreCase.CheckedChanged += new System.EventHandler(this.ckbxPatIgnoreCase_CheckedChanged);
      // 
      // tbxPatDefault
      // 
      this.tbxPatDefault.Location = new System.Drawing.Point(107, 106);
      this.tbxPatDefault.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.tbxPatDefault.Name = "tbxPatDefault";
      this.tbxPatDefault.Size = new System.Drawing.Size(167, 26);
      this.tbxPatDefault.TabIndex = 5;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(16, 112);
      this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(110, 20);
      this.label4.TabIndex = 4;
      this.label4.Text = "Default Value:";
      // 
      // tbxPatPrettyName
      // 
      this.tbxPatPrettyName.Location = new System.Drawing.Point(107, 65);
      this.tbxPatPrettyName.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.tbxPatPrettyName.Name = "tbxPatPrettyName";
      this.tbxPatPrettyName.Size = new System.Drawing.Size(167, 26);
      this.tbxPatPrettyName.TabIndex = 3;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(28, 71);
      this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(95, 20);
      this.label3.TabIndex = 2;
      this.label3.Text = "Long Name:";
      // 
      // tbxPatName
      // 
      this.tbxPatName.Location = new System.Drawing.Point(107, 28);
      this.tbxPatName.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.tbxPatName.Name = "tbxPatName";
      this.tbxPatName.Size = new System.Drawing.Size(167, 26);
      this.tbxPatName.TabIndex = 1;
      this.tbxPatName.TextChanged += new System.EventHandler(this.tbxPatName_TextChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(59, 30);
      this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(55, 20);
      this.label2.TabIndex = 0;
      this.label2.Text = "Name:";
      // 
      // butnUp
      // 
      this.butnUp.Location = new System.Drawing.Point(20, 31);
      this.butnUp.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.butnUp.Name = "butnUp";
      this.butnUp.Size = new System.Drawing.Size(81, 25);
      this.butnUp.TabIndex = 5;
      this.butnUp.Text = "Move Up";
      this.butnUp.UseVisualStyleBackColor = true;
      this.butnUp.MouseClick += new System.Windows.Forms.MouseEventHandler(this.butnMove_MouseClick);
      // 
      // butnDown
      // 
      this.butnDown.Location = new System.Drawing.Point(20, 60);
      this.butnDown.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.butnDown.Name = "butnDown";
      this.butnDown.Size = new System.Drawing.Size(81, 25);
      this.butnDown.TabIndex = 6;
      this.butnDown.Text = "Move Down";
      this.butnDown.UseVisualStyleBackColor = true;
      this.butnDown.MouseClick += new System.Windows.Forms.MouseEventHandler(this.butnMove_MouseClick);
      // 
      // butnFirst
      // 
      this.butnFirst.Location = new System.Drawing.Point(20, 90);
      this.butnFirst.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.butnFirst.Name = "butnFirst";
      this.butnFirst.Size = new System.Drawing.Size(81, 25);
      this.butnFirst.TabIndex = 7;
      this.butnFirst.Text = "Make First";
      this.butnFirst.UseVisualStyleBackColor = true;
      this.butnFirst.MouseClick += new System.Windows.Forms.MouseEventHandler(this.butnMove_MouseClick);
      // 
      // butnLast
      // 
      this.butnLast.Location = new System.Drawing.Point(20, 119);
      this.butnLast.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.butnLast.Name = "butnLast";
      this.butnLast.Size = new System.Drawing.Size(81, 25);
      this.butnLast.TabIndex = 8;
      this.butnLast.Text = "Make Last";
      this.butnLast.UseVisualStyleBackColor = true;
      this.butnLast.MouseClick += new System.Windows.Forms.MouseEventHandler(this.butnMove_MouseClick);
      // 
      // pbxUrl
      // 
      this.pbxUrl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.pbxUrl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.pbxUrl.Image = global::TabbedControls.Properties.Resources.www;
      this.pbxUrl.Location = new System.Drawing.Point(607, 94);
      this.pbxUrl.Name = "pbxUrl";
      this.pbxUrl.Size = new System.Drawing.Size(39, 50);
      this.pbxUrl.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pbxUrl.TabIndex = 9;
      this.pbxUrl.TabStop = false;
      this.pbxUrl.Tag = "http://regexstorm.net/tester";
      this.pbxUrl.Click += new System.EventHandler(this.pbxUrl_Click);
      // 
      // lblInfo
      // 
      this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblInfo.Location = new System.Drawing.Point(20, 533);
      this.lblInfo.Name = "lblInfo";
      this.lblInfo.Size = new System.Drawing.Size(652, 85);
      this.lblInfo.TabIndex = 10;
      // 
      // FormRegExField
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.butnClose;
      this.ClientSize = new System.Drawing.Size(684, 627);
      this.Controls.Add(this.lblInfo);
      this.Controls.Add(this.pbxUrl);
      this.Controls.Add(this.butnLast);
      this.Controls.Add(this.butnFirst);
      this.Controls.Add(this.butnDown);
      this.Controls.Add(this.butnUp);
      this.Controls.Add(this.gpbxPat);
      this.Controls.Add(this.lbxPatterns);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.butnClose);
      this.Controls.Add(this.butnSave);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(690, 570);
      this.Name = "FormRegExField";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Define Pattern Fields";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormRegExField_FormClosing);
      this.Load += new System.EventHandler(this.FormRegExField_Load);
      this.gpbxPat.ResumeLayout(false);
      this.gpbxPat.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbxUrl)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

      }

    #endregion

    private System.Windows.Forms.Button butnSave;
    private System.Windows.Forms.Button butnClose;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ListBox lbxPatterns;
    private System.Windows.Forms.GroupBox gpbxPat;
    private System.Windows.Forms.TextBox tbxPatDefault;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox tbxPatPrettyName;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbxPatName;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.TextBox tbxPatExprs;
    private System.Windows.Forms.CheckBox ckbxPatIgnoreCase;
    private System.Windows.Forms.Button butnTest;
    private System.Windows.Forms.TextBox tbxTest;
    private System.Windows.Forms.CheckBox ckbxTested;
    private System.Windows.Forms.Button butnDelete;
    private System.Windows.Forms.Button butnUpdate;
    private System.Windows.Forms.Button butnUp;
    private System.Windows.Forms.Button butnDown;
    private System.Windows.Forms.Button butnFirst;
    private System.Windows.Forms.Button butnLast;
    private System.Windows.Forms.Label lblRegExError;
    private System.Windows.Forms.PictureBox pbxUrl;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label lblInfo;
    }
  }
