namespace DataWallet2
{
  partial class FrmGenPwd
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
      this.lblCharSet = new System.Windows.Forms.Label();
      this.tbxCharSet = new System.Windows.Forms.TextBox();
      this.lblMinChars = new System.Windows.Forms.Label();
      this.nudMinChars = new System.Windows.Forms.NumericUpDown();
      this.lblMaxChars = new System.Windows.Forms.Label();
      this.nudMaxChars = new System.Windows.Forms.NumericUpDown();
      this.butnOK = new System.Windows.Forms.Button();
      this.butnCancel = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.nudMinChars)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudMaxChars)).BeginInit();
      this.SuspendLayout();
      // 
      // lblCharSet
      // 
      this.lblCharSet.AutoSize = true;
      this.lblCharSet.Location = new System.Drawing.Point(12, 12);
      this.lblCharSet.Name = "lblCharSet";
      this.lblCharSet.Size = new System.Drawing.Size(75, 13);
      this.lblCharSet.TabIndex = 0;
      this.lblCharSet.Text = "Character Set:";
      // 
      // tbxCharSet
      // 
      this.tbxCharSet.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.tbxCharSet.Location = new System.Drawing.Point(12, 30);
      this.tbxCharSet.Name = "tbxCharSet";
      this.tbxCharSet.Size = new System.Drawing.Size(536, 21);
      this.tbxCharSet.TabIndex = 1;
      // 
      // lblMinChars
      // 
      this.lblMinChars.AutoSize = true;
      this.lblMinChars.Location = new System.Drawing.Point(12, 86);
      this.lblMinChars.Name = "lblMinChars";
      this.lblMinChars.Size = new System.Drawing.Size(87, 13);
      this.lblMinChars.TabIndex = 3;
      this.lblMinChars.Text = "Minimum Length:";
      // 
      // nudMinChars
      // 
      this.nudMinChars.Location = new System.Drawing.Point(120, 84);
      this.nudMinChars.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
      this.nudMinChars.Name = "nudMinChars";
      this.nudMinChars.Size = new System.Drawing.Size(60, 20);
      this.nudMinChars.TabIndex = 4;
      // 
      // lblMaxChars
      // 
      this.lblMaxChars.AutoSize = true;
      this.lblMaxChars.Location = new System.Drawing.Point(12, 114);
      this.lblMaxChars.Name = "lblMaxChars";
      this.lblMaxChars.Size = new System.Drawing.Size(90, 13);
      this.lblMaxChars.TabIndex = 5;
      this.lblMaxChars.Text = "Maximum Length:";
      // 
      // nudMaxChars
      // 
      this.nudMaxChars.Location = new System.Drawing.Point(120, 112);
      this.nudMaxChars.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
      this.nudMaxChars.Name = "nudMaxChars";
      this.nudMaxChars.Size = new System.Drawing.Size(60, 20);
      this.nudMaxChars.TabIndex = 6;
      // 
      // butnOK
      // 
      this.butnOK.Location = new System.Drawing.Point(392, 144);
      this.butnOK.Name = "butnOK";
      this.butnOK.Size = new System.Drawing.Size(75, 23);
      this.butnOK.TabIndex = 7;
      this.butnOK.Text = "OK";
      this.butnOK.UseVisualStyleBackColor = true;
      this.butnOK.Click += new System.EventHandler(this.butnOK_Click);
      // 
      // butnCancel
      // 
      this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.butnCancel.Location = new System.Drawing.Point(473, 144);
      this.butnCancel.Name = "butnCancel";
      this.butnCancel.Size = new System.Drawing.Size(75, 23);
      this.butnCancel.TabIndex = 8;
      this.butnCancel.Text = "Cancel";
      this.butnCancel.UseVisualStyleBackColor = true;
      // 
      // FrmGenPwd
      // 
      this.AcceptButton = this.butnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.butnCancel;
      this.ClientSize = new System.Drawing.Size(560, 179);
      this.Controls.Add(this.butnCancel);
      this.Controls.Add(this.butnOK);
      this.Controls.Add(this.nudMaxChars);
      this.Controls.Add(this.lblMaxChars);
      this.Controls.Add(this.nudMinChars);
      this.Controls.Add(this.lblMinChars);
      this.Controls.Add(this.tbxCharSet);
      this.Controls.Add(this.lblCharSet);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FrmGenPwd";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Password Generation Options";
      ((System.ComponentModel.ISupportInitialize)(this.nudMinChars)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudMaxChars)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label lblCharSet;
    private System.Windows.Forms.TextBox tbxCharSet;
    private System.Windows.Forms.Label lblMinChars;
    private System.Windows.Forms.NumericUpDown nudMinChars;
    private System.Windows.Forms.Label lblMaxChars;
    private System.Windows.Forms.NumericUpDown nudMaxChars;
    private System.Windows.Forms.Button butnOK;
    private System.Windows.Forms.Button butnCancel;
  }
}
