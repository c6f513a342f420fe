namespace TabbedControls
{
  partial class FormEditFields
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

    private void InitializeComponent()
    {
      this.butnOK = new System.Windows.Forms.Button();
      this.butnCancel = new System.Windows.Forms.Button();
      this.lbxFields = new System.Windows.Forms.ListBox();
      this.label1 = new System.Windows.Forms.Label();
      this.butnAdd = new System.Windows.Forms.Button();
      this.butnDelete = new System.Windows.Forms.Button();
      this.cbxFieldType = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.tbxFieldName = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.butnSaveField = new System.Windows.Forms.Button();
      this.label3 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // butnOK
      // 
      this.butnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.butnOK.Location = new System.Drawing.Point(699, 14);
      this.butnOK.Name = "butnOK";
      this.butnOK.Size = new System.Drawing.Size(109, 33);
      this.butnOK.TabIndex = 0;
      this.butnOK.Text = "OK";
      this.butnOK.UseVisualStyleBackColor = true;
      this.butnOK.Click += new System.EventHandler(this.butnOK_Click);
      // 
      // butnCancel
      // 
      this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.butnCancel.Location = new System.Drawing.Point(699, 57);
      this.butnCancel.Name = "butnCancel";
      this.butnCancel.Size = new System.Drawing.Size(109, 33);
      this.butnCancel.TabIndex = 1;
      this.butnCancel.Text = "Cancel";
      this.butnCancel.UseVisualStyleBackColor = true;
      this.butnCancel.Click += new System.EventHandler(this.butnCancel_Click);
      // 
      // lbxFields
      // 
      this.lbxFields.AllowDrop = true;
      this.lbxFields.FormattingEnabled = true;
      this.lbxFields.ItemHeight = 22;
      this.lbxFields.Location = new System.Drawing.Point(16, 48);
      this.lbxFields.Name = "lbxFields";
      this.lbxFields.Size = new System.Drawing.Size(304, 180);
      this.lbxFields.TabIndex = 2;
      this.lbxFields.SelectedIndexChanged += new System.EventHandler(this.lbxFields_SelectedIndexChanged);
      this.lbxFields.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbxFields_DragDrop);
      this.lbxFields.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbxFields_DragEnter);
      this.lbxFields.DragOver += new System.Windows.Forms.DragEventHandler(this.lbxFields_DragOver);
      this.lbxFields.DragLeave += new System.EventHandler(this.lbxFields_DragLeave);
      this.lbxFields.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.lbxFields_QueryContinueDrag);
      this.lbxFields.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbxFields_MouseDoubleClick);
      this.lbxFields.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbxFields_MouseDown);
      this.lbxFields.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbxFields_MouseMove);
      this.lbxFields.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbxFields_MouseUp);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 23);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(198, 22);
      this.label1.TabIndex = 3;
      this.label1.Text = "Current Fields/Columns";
      // 
      // butnAdd
      // 
      this.butnAdd.Location = new System.Drawing.Point(658, 160);
      this.butnAdd.Name = "butnAdd";
      this.butnAdd.Size = new System.Drawing.Size(150, 33);
      this.butnAdd.TabIndex = 4;
      this.butnAdd.Text = "Add FIeld";
      this.butnAdd.UseVisualStyleBackColor = true;
      this.butnAdd.Click += new System.EventHandler(this.butnAdd_Click);
      // 
      // butnDelete
      // 
      this.butnDelete.Location = new System.Drawing.Point(658, 200);
      this.butnDelete.Name = "butnDelete";
      this.butnDelete.Size = new System.Drawing.Size(150, 33);
      this.butnDelete.TabIndex = 5;
      this.butnDelete.Text = "Delete FIeld";
      this.butnDelete.UseVisualStyleBackColor = true;
      this.butnDelete.Click += new System.EventHandler(this.butnDelete_Click);
      // 
      // cbxFieldType
      // 
      this.cbxFieldType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxFieldType.FormattingEnabled = true;
      this.cbxFieldType.Location = new System.Drawing.Point(345, 146);
      this.cbxFieldType.Name = "cbxFieldType";
      this.cbxFieldType.Size = new System.Drawing.Size(289, 30);
      this.cbxFieldType.TabIndex = 6;
      this.cbxFieldType.SelectedIndexChanged += new System.EventHandler(this.cbxFieldTypes_SelectedIndexChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(341, 119);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(100, 22);
      this.label2.TabIndex = 7;
      this.label2.Text = "Field Type:";
      // 
      // tbxFieldName
      // 
      this.tbxFieldName.Location = new System.Drawing.Point(345, 72);
      this.tbxFieldName.Name = "tbxFieldName";
      this.tbxFieldName.Size = new System.Drawing.Size(289, 28);
      this.tbxFieldName.TabIndex = 11;
      this.tbxFieldName.TextChanged += new System.EventHandler(this.tbxFieldName_TextChanged);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(341, 47);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(106, 22);
      this.label4.TabIndex = 10;
      this.label4.Text = "Field Name:";
      // 
      // butnSaveField
      // 
      this.butnSaveField.Location = new System.Drawing.Point(658, 121);
      this.butnSaveField.Name = "butnSaveField";
      this.butnSaveField.Size = new System.Drawing.Size(150, 33);
      this.butnSaveField.TabIndex = 12;
      this.butnSaveField.Text = "Save Field";
      this.butnSaveField.UseVisualStyleBackColor = true;
      this.butnSaveField.Click += new System.EventHandler(this.butnSaveField_Click);
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(12, 231);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(302, 22);
      this.label3.TabIndex = 13;
      this.label3.Text = "Use Drag-and-Drop to reorder fields.";
      // 
      // FormEditFields
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 22F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(824, 268);
      this.ControlBox = false;
      this.Controls.Add(this.label3);
      this.Controls.Add(this.butnSaveField);
      this.Controls.Add(this.tbxFieldName);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.cbxFieldType);
      this.Controls.Add(this.butnDelete);
      this.Controls.Add(this.butnAdd);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.lbxFields);
      this.Controls.Add(this.butnCancel);
      this.Controls.Add(this.butnOK);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "FormEditFields";
      this.Text = "Edit Fields/Columns";
      this.Load += new System.EventHandler(this.FormEditFields_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Button butnOK;
    private System.Windows.Forms.Button butnCancel;
    private System.Windows.Forms.ListBox lbxFields;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button butnAdd;
    private System.Windows.Forms.Button butnDelete;
    private System.Windows.Forms.ComboBox cbxFieldType;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox tbxFieldName;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Button butnSaveField;
    private System.Windows.Forms.Label label3;
  }
}
