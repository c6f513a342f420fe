namespace ZenraTra.Forms
{
    partial class FormException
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
            this.tbxMessage = new System.Windows.Forms.TextBox();
            this.butnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbxMessage
            // 
            this.tbxMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxMessage.Location = new System.Drawing.Point(12, 12);
            this.tbxMessage.Multiline = true;
            this.tbxMessage.Name = "tbxMessage";
            this.tbxMessage.ReadOnly = true;
            this.tbxMessage.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbxMessage.Size = new System.Drawing.Size(560, 300);
            this.tbxMessage.TabIndex = 0;
            this.tbxMessage.WordWrap = false;
            // 
            // butnClose
            // 
            this.butnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butnClose.Location = new System.Drawing.Point(497, 322);
            this.butnClose.Name = "butnClose";
            this.butnClose.Size = new System.Drawing.Size(75, 27);
            this.butnClose.TabIndex = 1;
            this.butnClose.Text = "Close";
            this.butnClose.UseVisualStyleBackColor = true;
            // 
            // FormException
            // 
            this.AcceptButton = this.butnClose;
            this.CancelButton = this.butnClose;
            this.ClientSize = new System.Drawing.Size(584, 361);
            this.Controls.Add(this.tbxMessage);
            this.Controls.Add(this.butnClose);
            this.Name = "FormException";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox tbxMessage;
        private System.Windows.Forms.Button butnClose;
    }
}
