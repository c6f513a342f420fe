namespace DataWallet2
{
  partial class FormEula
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
      this.tbxLicence = new System.Windows.Forms.TextBox();
      this.butnAccept = new System.Windows.Forms.Button();
      this.butnDecline = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // tbxLicence
      // 
      this.tbxLicence.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbxLicence.BackColor = System.Drawing.SystemColors.Window;
      this.tbxLicence.Location = new System.Drawing.Point(12, 12);
      this.tbxLicence.Multiline = true;
      this.tbxLicence.Name = "tbxLicence";
      this.tbxLicence.ReadOnly = true;
      this.tbxLicence.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.tbxLicence.Size = new System.Drawing.Size(456, 262);
      this.tbxLicence.TabIndex = 2;
      this.tbxLicence.WordWrap = true;
      // 
      // butnAccept
      // 
      this.butnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.butnAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.butnAccept.Location = new System.Drawing.Point(312, 286);
      this.butnAccept.Name = "butnAccept";
      this.butnAccept.Size = new System.Drawing.Size(75, 23);
      this.butnAccept.TabIndex = 0;
      this.butnAccept.Text = "Accept";
      this.butnAccept.UseVisualStyleBackColor = true;
      // 
      // butnDecline
      // 
      this.butnDecline.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.butnDecline.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.butnDecline.Location = new System.Drawing.Point(393, 286);
      this.butnDecline.Name = "butnDecline";
      this.butnDecline.Size = new System.Drawing.Size(75, 23);
      this.butnDecline.TabIndex = 1;
      this.butnDecline.Text = "Decline";
      this.butnDecline.UseVisualStyleBackColor = true;
      // 
      // FormEula
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.butnDecline;
      this.ClientSize = new System.Drawing.Size(480, 321);
      this.Controls.Add(this.butnDecline);
      this.Controls.Add(this.butnAccept);
      this.Controls.Add(this.tbxLicence);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(320, 240);
      this.Name = "FormEula";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "DataWallet2 End User License Agreement";
      this.Shown += new System.EventHandler(this.FormEula_Shown);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.TextBox tbxLicence;
    private System.Windows.Forms.Button butnAccept;
    private System.Windows.Forms.Button butnDecline;
  }
}
