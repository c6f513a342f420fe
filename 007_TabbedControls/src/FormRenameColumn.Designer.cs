namespace TabbedControls
{
    partial class FormRenameColumn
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
            this.tbxName = new System.Windows.Forms.TextBox();
            this.butnOK = new System.Windows.Forms.Button();
            this.butnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbxName
            // 
            this.tbxName.Location = new System.Drawing.Point(12, 12);
            this.tbxName.Name = "tbxName";
            this.tbxName.Size = new System.Drawing.Size(260, 20);
            this.tbxName.TabIndex = 0;
            // 
            // butnOK
            // 
            this.butnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butnOK.Location = new System.Drawing.Point(116, 44);
            this.butnOK.Name = "butnOK";
            this.butnOK.Size = new System.Drawing.Size(75, 27);
            this.butnOK.TabIndex = 1;
            this.butnOK.Text = "OK";
            this.butnOK.UseVisualStyleBackColor = true;
            // 
            // butnCancel
            // 
            this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butnCancel.Location = new System.Drawing.Point(197, 44);
            this.butnCancel.Name = "butnCancel";
            this.butnCancel.Size = new System.Drawing.Size(75, 27);
            this.butnCancel.TabIndex = 2;
            this.butnCancel.Text = "Cancel";
            this.butnCancel.UseVisualStyleBackColor = true;
            // 
            // FormRenameColumn
            // 
            this.AcceptButton = this.butnOK;
            this.CancelButton = this.butnCancel;
            this.ClientSize = new System.Drawing.Size(284, 83);
            this.Controls.Add(this.tbxName);
            this.Controls.Add(this.butnOK);
            this.Controls.Add(this.butnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRenameColumn";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rename Column";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox tbxName;
        private System.Windows.Forms.Button butnOK;
        private System.Windows.Forms.Button butnCancel;
    }
}
