namespace TabbedControls
{
	partial class FormFindReplace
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
			this.butnFind = new System.Windows.Forms.Button();
			this.butnReplace = new System.Windows.Forms.Button();
			this.butnReplaceAll = new System.Windows.Forms.Button();
			this.butnClose = new System.Windows.Forms.Button();
			this.lblFieldColumn = new System.Windows.Forms.Label();
			this.cbxFields = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.tbxReplace = new System.Windows.Forms.TextBox();
			this.lblMessage = new System.Windows.Forms.Label();
			this.ckbxPartial = new System.Windows.Forms.CheckBox();
			this.ckbxIgnoreCase = new System.Windows.Forms.CheckBox();
			this.ckbxRegEx = new System.Windows.Forms.CheckBox();
			this.ckbxAllColumns = new System.Windows.Forms.CheckBox();
			this.cbxFind = new System.Windows.Forms.ComboBox();
			this.lblSerial = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// butnFind
			// 
			this.butnFind.Location = new System.Drawing.Point(316, 11);
			this.butnFind.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.butnFind.Name = "butnFind";
			this.butnFind.Size = new System.Drawing.Size(144, 27);
			this.butnFind.TabIndex = 8;
			this.butnFind.Text = "Find Next";
			this.butnFind.UseVisualStyleBackColor = true;
			this.butnFind.Click += new System.EventHandler(this.butnFind_Click);
			// 
			// butnReplace
			// 
			this.butnReplace.Location = new System.Drawing.Point(316, 46);
			this.butnReplace.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.butnReplace.Name = "butnReplace";
			this.butnReplace.Size = new System.Drawing.Size(144, 27);
			this.butnReplace.TabIndex = 9;
			this.butnReplace.Text = "Replace";
			this.butnReplace.UseVisualStyleBackColor = true;
			this.butnReplace.Click += new System.EventHandler(this.butnReplace_Click);
			// 
			// butnReplaceAll
			// 
			this.butnReplaceAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.butnReplaceAll.Location = new System.Drawing.Point(316, 79);
			this.butnReplaceAll.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.butnReplaceAll.Name = "butnReplaceAll";
			this.butnReplaceAll.Size = new System.Drawing.Size(144, 27);
			this.butnReplaceAll.TabIndex = 10;
			this.butnReplaceAll.Text = "Replace All";
			this.butnReplaceAll.UseVisualStyleBackColor = true;
			this.butnReplaceAll.Click += new System.EventHandler(this.butnReplaceAll_Click);
			// 
			// butnClose
			// 
			this.butnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butnClose.Location = new System.Drawing.Point(316, 112);
			this.butnClose.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.butnClose.Name = "butnClose";
			this.butnClose.Size = new System.Drawing.Size(144, 27);
			this.butnClose.TabIndex = 11;
			this.butnClose.Text = "Close";
			this.butnClose.UseVisualStyleBackColor = true;
			this.butnClose.Click += new System.EventHandler(this.butnClose_Click);
			// 
			// lblFieldColumn
			// 
			this.lblFieldColumn.AutoSize = true;
			this.lblFieldColumn.Location = new System.Drawing.Point(22, 11);
			this.lblFieldColumn.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblFieldColumn.Name = "lblFieldColumn";
			this.lblFieldColumn.Size = new System.Drawing.Size(120, 22);
			this.lblFieldColumn.TabIndex = 8;
			this.lblFieldColumn.Text = "Field/Column:";
			// 
			// cbxFields
			// 
			this.cbxFields.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxFields.FormattingEnabled = true;
			this.cbxFields.Location = new System.Drawing.Point(22, 41);
			this.cbxFields.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.cbxFields.Name = "cbxFields";
			this.cbxFields.Size = new System.Drawing.Size(204, 30);
			this.cbxFields.TabIndex = 1;
			this.cbxFields.SelectedIndexChanged += new System.EventHandler(this.cbxFields_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(22, 84);
			this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(105, 22);
			this.label2.TabIndex = 9;
			this.label2.Text = "Text to find:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(22, 143);
			this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(118, 22);
			this.label3.TabIndex = 11;
			this.label3.Text = "Replace with:";
			// 
			// tbxReplace
			// 
			this.tbxReplace.Location = new System.Drawing.Point(22, 169);
			this.tbxReplace.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.tbxReplace.Name = "tbxReplace";
			this.tbxReplace.Size = new System.Drawing.Size(278, 28);
			this.tbxReplace.TabIndex = 3;
			this.tbxReplace.TextChanged += new System.EventHandler(this.tbxReplace_TextChanged);
			// 
			// lblMessage
			// 
			this.lblMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblMessage.Location = new System.Drawing.Point(22, 287);
			this.lblMessage.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(438, 56);
			this.lblMessage.TabIndex = 7;
			// 
			// ckbxPartial
			// 
			this.ckbxPartial.AutoSize = true;
			this.ckbxPartial.Location = new System.Drawing.Point(22, 217);
			this.ckbxPartial.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.ckbxPartial.Name = "ckbxPartial";
			this.ckbxPartial.Size = new System.Drawing.Size(140, 26);
			this.ckbxPartial.TabIndex = 4;
			this.ckbxPartial.Text = "Partial Match";
			this.ckbxPartial.UseVisualStyleBackColor = true;
			this.ckbxPartial.CheckedChanged += new System.EventHandler(this.ckbxPartial_CheckedChanged);
			// 
			// ckbxIgnoreCase
			// 
			this.ckbxIgnoreCase.AutoSize = true;
			this.ckbxIgnoreCase.Location = new System.Drawing.Point(167, 217);
			this.ckbxIgnoreCase.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.ckbxIgnoreCase.Name = "ckbxIgnoreCase";
			this.ckbxIgnoreCase.Size = new System.Drawing.Size(133, 26);
			this.ckbxIgnoreCase.TabIndex = 5;
			this.ckbxIgnoreCase.Text = "Ignore Case";
			this.ckbxIgnoreCase.UseVisualStyleBackColor = true;
			this.ckbxIgnoreCase.CheckedChanged += new System.EventHandler(this.ckbxIgnoreCase_CheckedChanged);
			// 
			// ckbxRegEx
			// 
			this.ckbxRegEx.AutoSize = true;
			this.ckbxRegEx.Location = new System.Drawing.Point(22, 249);
			this.ckbxRegEx.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.ckbxRegEx.Name = "ckbxRegEx";
			this.ckbxRegEx.Size = new System.Drawing.Size(338, 26);
			this.ckbxRegEx.TabIndex = 6;
			this.ckbxRegEx.Text = "Regular Expression (find and replace)";
			this.ckbxRegEx.UseVisualStyleBackColor = true;
			this.ckbxRegEx.CheckedChanged += new System.EventHandler(this.ckbxRegEx_CheckedChanged);
			// 
			// ckbxAllColumns
			// 
			this.ckbxAllColumns.AutoSize = true;
			this.ckbxAllColumns.Location = new System.Drawing.Point(167, 7);
			this.ckbxAllColumns.Name = "ckbxAllColumns";
			this.ckbxAllColumns.Size = new System.Drawing.Size(109, 26);
			this.ckbxAllColumns.TabIndex = 0;
			this.ckbxAllColumns.Text = "All Fields";
			this.ckbxAllColumns.UseVisualStyleBackColor = true;
			this.ckbxAllColumns.CheckedChanged += new System.EventHandler(this.ckbxAllColumns_CheckedChanged);
			// 
			// cbxFind
			// 
			this.cbxFind.FormattingEnabled = true;
			this.cbxFind.Location = new System.Drawing.Point(22, 109);
			this.cbxFind.Name = "cbxFind";
			this.cbxFind.Size = new System.Drawing.Size(278, 30);
			this.cbxFind.TabIndex = 2;
			this.cbxFind.SelectedIndexChanged += new System.EventHandler(this.cbxFind_SelectedIndexChanged);
			this.cbxFind.TextChanged += new System.EventHandler(this.cbxFind_TextChanged);
			// 
			// lblSerial
			// 
			this.lblSerial.AutoSize = true;
			this.lblSerial.Location = new System.Drawing.Point(414, 253);
			this.lblSerial.Name = "lblSerial";
			this.lblSerial.Size = new System.Drawing.Size(46, 22);
			this.lblSerial.TabIndex = 12;
			this.lblSerial.Text = "xxxx";
			// 
			// timer1
			// 
			this.timer1.Interval = 500;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// FormFindReplace
			// 
			this.AcceptButton = this.butnFind;
			this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 22F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butnClose;
			this.ClientSize = new System.Drawing.Size(474, 357);
			this.Controls.Add(this.lblSerial);
			this.Controls.Add(this.cbxFind);
			this.Controls.Add(this.ckbxAllColumns);
			this.Controls.Add(this.ckbxRegEx);
			this.Controls.Add(this.ckbxIgnoreCase);
			this.Controls.Add(this.ckbxPartial);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.tbxReplace);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cbxFields);
			this.Controls.Add(this.lblFieldColumn);
			this.Controls.Add(this.butnClose);
			this.Controls.Add(this.butnReplaceAll);
			this.Controls.Add(this.butnReplace);
			this.Controls.Add(this.butnFind);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormFindReplace";
			this.Text = "Find and Replace";
			this.Activated += new System.EventHandler(this.FormFindReplace_Activated);
			this.Deactivate += new System.EventHandler(this.FormFindReplace_Deactivate);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFindReplace_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormFindReplace_FormClosed);
			this.Load += new System.EventHandler(this.FormFindReplace_Load);
			this.Shown += new System.EventHandler(this.FormFindReplace_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button butnFind;
		private System.Windows.Forms.Button butnReplace;
		private System.Windows.Forms.Button butnReplaceAll;
		private System.Windows.Forms.Button butnClose;
		private System.Windows.Forms.Label lblFieldColumn;
		private System.Windows.Forms.ComboBox cbxFields;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbxReplace;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.CheckBox ckbxPartial;
		private System.Windows.Forms.CheckBox ckbxIgnoreCase;
		private System.Windows.Forms.CheckBox ckbxRegEx;
		private System.Windows.Forms.CheckBox ckbxAllColumns;
		private System.Windows.Forms.ComboBox cbxFind;
		private System.Windows.Forms.Label lblSerial;
		private System.Windows.Forms.Timer timer1;
	}
}
