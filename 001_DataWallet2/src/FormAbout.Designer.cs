namespace DataWallet2
{
  partial class FormAbout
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
      this.lblName = new System.Windows.Forms.Label();
      this.lblVersion = new System.Windows.Forms.Label();
      this.lblDescription = new System.Windows.Forms.Label();
      this.butnOK = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // lblName
      // 
      this.lblName.AutoSize = true;
      this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblName.Location = new System.Drawing.Point(16, 16);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(110, 20);
      this.lblName.TabIndex = 0;
      this.lblName.Text = "DataWallet2";
      // 
      // lblVersion
      // 
      this.lblVersion.AutoSize = true;
      this.lblVersion.Location = new System.Drawing.Point(16, 48);
      this.lblVersion.Name = "lblVersion";
      this.lblVersion.Size = new System.Drawing.Size(42, 13);
      this.lblVersion.TabIndex = 1;
      this.lblVersion.Text = "Version";
      // 
      // lblDescription
      // 
      this.lblDescription.Location = new System.Drawing.Point(16, 72);
      this.lblDescription.Name = "lblDescription";
      this.lblDescription.Size = new System.Drawing.Size(268, 42);
      this.lblDescription.TabIndex = 2;
      this.lblDescription.Text = "Keeps tables of private data (accounts, passwords, notes) in password-encrypted wallet files.";
      // 
      // butnOK
      // 
      this.butnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.butnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.butnOK.Location = new System.Drawing.Point(209, 118);
      this.butnOK.Name = "butnOK";
      this.butnOK.Size = new System.Drawing.Size(75, 23);
      this.butnOK.TabIndex = 3;
      this.butnOK.Text = "OK";
      this.butnOK.UseVisualStyleBackColor = true;
      // 
      // FormAbout
      // 
      this.AcceptButton = this.butnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.butnOK;
      this.ClientSize = new System.Drawing.Size(300, 153);
      this.Controls.Add(this.butnOK);
      this.Controls.Add(this.lblDescription);
      this.Controls.Add(this.lblVersion);
      this.Controls.Add(this.lblName);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormAbout";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "About DataWallet2";
      this.Load += new System.EventHandler(this.FormAbout_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label lblName;
    private System.Windows.Forms.Label lblVersion;
    private System.Windows.Forms.Label lblDescription;
    private System.Windows.Forms.Button butnOK;
  }
}
