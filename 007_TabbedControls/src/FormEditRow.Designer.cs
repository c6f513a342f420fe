namespace TabbedControls
{
    partial class FormEditRow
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
            this.pnlMain = new System.Windows.Forms.Panel();
            this.butnOK = new System.Windows.Forms.Button();
            this.butnCancel = new System.Windows.Forms.Button();
            this.butnVerify = new System.Windows.Forms.Button();
            this.ckbxAutoVerify = new System.Windows.Forms.CheckBox();
            this.butnClear = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlMain.Location = new System.Drawing.Point(-1, 1);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(532, 391);
            this.pnlMain.TabIndex = 0;
            // 
            // butnOK
            // 
            this.butnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butnOK.Location = new System.Drawing.Point(562, 15);
            this.butnOK.Name = "butnOK";
            this.butnOK.Size = new System.Drawing.Size(87, 27);
            this.butnOK.TabIndex = 1;
            this.butnOK.Text = "OK";
            this.butnOK.UseVisualStyleBackColor = true;
            this.butnOK.Click += new System.EventHandler(this.butnOK_Click);
            // 
            // butnCancel
            // 
            this.butnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butnCancel.Location = new System.Drawing.Point(562, 48);
            this.butnCancel.Name = "butnCancel";
            this.butnCancel.Size = new System.Drawing.Size(87, 27);
            this.butnCancel.TabIndex = 2;
            this.butnCancel.Text = "Cancel";
            this.butnCancel.UseVisualStyleBackColor = true;
            this.butnCancel.Click += new System.EventHandler(this.butnCancel_Click);
            // 
            // butnVerify
            // 
            this.butnVerify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butnVerify.Location = new System.Drawing.Point(562, 82);
            this.butnVerify.Name = "butnVerify";
            this.butnVerify.Size = new System.Drawing.Size(87, 27);
            this.butnVerify.TabIndex = 3;
            this.butnVerify.Text = "Verify";
            this.butnVerify.UseVisualStyleBackColor = true;
            this.butnVerify.Click += new System.EventHandler(this.butnVerify_Click);
            // 
            // ckbxAutoVerify
            // 
            this.ckbxAutoVerify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckbxAutoVerify.AutoSize = true;
            this.ckbxAutoVerify.Location = new System.Drawing.Point(537, 129);
            this.ckbxAutoVerify.Name = "ckbxAutoVerify";
            this.ckbxAutoVerify.Size = new System.Drawing.Size(125, 26);
            this.ckbxAutoVerify.TabIndex = 4;
            this.ckbxAutoVerify.Text = "Auto-Verify";
            this.ckbxAutoVerify.UseVisualStyleBackColor = true;
            // 
            // butnClear
            // 
            this.butnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butnClear.Location = new System.Drawing.Point(562, 281);
            this.butnClear.Name = "butnClear";
            this.butnClear.Size = new System.Drawing.Size(87, 27);
            this.butnClear.TabIndex = 5;
            this.butnClear.Text = "Clear All";
            this.butnClear.UseVisualStyleBackColor = true;
            this.butnClear.Click += new System.EventHandler(this.butnClear_Click);
            // 
            // FormEditRow
            // 
            this.AcceptButton = this.butnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 22F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Snow;
            this.CancelButton = this.butnCancel;
            this.ClientSize = new System.Drawing.Size(663, 390);
            this.Controls.Add(this.butnClear);
            this.Controls.Add(this.ckbxAutoVerify);
            this.Controls.Add(this.butnVerify);
            this.Controls.Add(this.butnCancel);
            this.Controls.Add(this.butnOK);
            this.Controls.Add(this.pnlMain);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(685, 446);
            this.Name = "FormEditRow";
            this.Text = "Edit the Row";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormEditRow_FormClosing);
            this.Load += new System.EventHandler(this.FormEditRow_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Button butnOK;
        private System.Windows.Forms.Button butnCancel;
        private System.Windows.Forms.Button butnVerify;
        private System.Windows.Forms.CheckBox ckbxAutoVerify;
        private System.Windows.Forms.Button butnClear;
    }
}
