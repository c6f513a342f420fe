using TabbedControls;

namespace DataWallet2
{
  partial class FormSettings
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
      this.gpbxColors = new System.Windows.Forms.GroupBox();
      this.clrcbxGridClrSelFg = new ColorComboBox();
      this.label10 = new System.Windows.Forms.Label();
      this.clrcbxGridClrSelBg = new ColorComboBox();
      this.label11 = new System.Windows.Forms.Label();
      this.clrcbxGridClrError = new ColorComboBox();
      this.label6 = new System.Windows.Forms.Label();
      this.clrcbxGridClrWarn = new ColorComboBox();
      this.label5 = new System.Windows.Forms.Label();
      this.clrcbxGridHdrFg = new ColorComboBox();
      this.label4 = new System.Windows.Forms.Label();
      this.clrxbxGridHdrBg = new ColorComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.clrcbxGridFg = new ColorComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.clrcbxGridBg = new ColorComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.butnOK = new System.Windows.Forms.Button();
      this.butnCancel = new System.Windows.Forms.Button();
      this.gpbxOtherColors = new System.Windows.Forms.GroupBox();
      this.label13 = new System.Windows.Forms.Label();
      this.label12 = new System.Windows.Forms.Label();
      this.clrcbxTreeROFg = new ColorComboBox();
      this.clrcbxTreeROBg = new ColorComboBox();
      this.clrcbxTreeFg = new ColorComboBox();
      this.label8 = new System.Windows.Forms.Label();
      this.clrcbxTreeBg = new ColorComboBox();
      this.label7 = new System.Windows.Forms.Label();
      this.gpbxSave = new System.Windows.Forms.GroupBox();
      this.tbxOverride = new System.Windows.Forms.TextBox();
      this.lblOverride = new System.Windows.Forms.Label();
      this.label9 = new System.Windows.Forms.Label();
      this.cbxDelim = new System.Windows.Forms.ComboBox();
      this.ckbxSuppressBOM = new System.Windows.Forms.CheckBox();
      this.ckbxSaveMinimize = new System.Windows.Forms.CheckBox();
      this.ckbxSaveNoHeader = new System.Windows.Forms.CheckBox();
      this.ckbxHeader = new System.Windows.Forms.CheckBox();
      this.gpbxDisplay = new System.Windows.Forms.GroupBox();
      this.ckbxSortCaseIns = new System.Windows.Forms.CheckBox();
      this.ckbxSortByType = new System.Windows.Forms.CheckBox();
      this.gpbxFonts = new System.Windows.Forms.GroupBox();
      this.butnFontGrid = new System.Windows.Forms.Button();
      this.butnFontTree = new System.Windows.Forms.Button();
      this.gpbxColors.SuspendLayout();
      this.gpbxOtherColors.SuspendLayout();
      this.gpbxSave.SuspendLayout();
      this.gpbxDisplay.SuspendLayout();
      this.gpbxFonts.SuspendLayout();
      this.SuspendLayout();
      // 
      // gpbxColors
      // 
      this.gpbxColors.Controls.Add(this.clrcbxGridClrSelFg);
      this.gpbxColors.Controls.Add(this.label10);
      this.gpbxColors.Controls.Add(this.clrcbxGridClrSelBg);
      this.gpbxColors.Controls.Add(this.label11);
      this.gpbxColors.Controls.Add(this.clrcbxGridClrError);
      this.gpbxColors.Controls.Add(this.label6);
      this.gpbxColors.Controls.Add(this.clrcbxGridClrWarn);
      this.gpbxColors.Controls.Add(this.label5);
      this.gpbxColors.Controls.Add(this.clrcbxGridHdrFg);
      this.gpbxColors.Controls.Add(this.label4);
      this.gpbxColors.Controls.Add(this.clrxbxGridHdrBg);
      this.gpbxColors.Controls.Add(this.label3);
      this.gpbxColors.Controls.Add(this.clrcbxGridFg);
      this.gpbxColors.Controls.Add(this.label2);
      this.gpbxColors.Controls.Add(this.clrcbxGridBg);
      this.gpbxColors.Controls.Add(this.label1);
      this.gpbxColors.Location = new System.Drawing.Point(13, 24);
      this.gpbxColors.Name = "gpbxColors";
      this.gpbxColors.Size = new System.Drawing.Size(510, 292);
      this.gpbxColors.TabIndex = 0;
      this.gpbxColors.TabStop = false;
      this.gpbxColors.Text = "Grid Colors";
      // 
      // clrcbxGridClrSelFg
      // 
      this.clrcbxGridClrSelFg.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.clrcbxGridClrSelFg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.clrcbxGridClrSelFg.FormattingEnabled = true;
      this.clrcbxGridClrSelFg.Location = new System.Drawing.Point(272, 254);
      this.clrcbxGridClrSelFg.Name = "clrcbxGridClrSelFg";
      this.clrcbxGridClrSelFg.Size = new System.Drawing.Size(216, 27);
      this.clrcbxGridClrSelFg.TabIndex = 15;
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(272, 230);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(207, 20);
      this.label10.TabIndex = 14;
      this.label10.Text = "Selection Foreground Color:";
      // 
      // clrcbxGridClrSelBg
      // 
      this.clrcbxGridClrSelBg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.clrcbxGridClrSelBg.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.clrcbxGridClrSelBg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.clrcbxGridClrSelBg.FormattingEnabled = true;
      this.clrcbxGridClrSelBg.Location = new System.Drawing.Point(23, 254);
      this.clrcbxGridClrSelBg.Name = "clrcbxGridClrSelBg";
      this.clrcbxGridClrSelBg.Size = new System.Drawing.Size(226, 27);
      this.clrcbxGridClrSelBg.TabIndex = 13;
      // 
      // label11
      // 
      this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(23, 230);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(210, 20);
      this.label11.TabIndex = 12;
      this.label11.Text = "Selection Background Color:";
      // 
      // clrcbxGridClrError
      // 
      this.clrcbxGridClrError.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.clrcbxGridClrError.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.clrcbxGridClrError.FormattingEnabled = true;
      this.clrcbxGridClrError.Location = new System.Drawing.Point(271, 190);
      this.clrcbxGridClrError.Name = "clrcbxGridClrError";
      this.clrcbxGridClrError.Size = new System.Drawing.Size(216, 27);
      this.clrcbxGridClrError.TabIndex = 11;
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(271, 166);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(119, 20);
      this.label6.TabIndex = 10;
      this.label6.Text = "Cell Error Color:";
      // 
      // clrcbxGridClrWarn
      // 
      this.clrcbxGridClrWarn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.clrcbxGridClrWarn.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.clrcbxGridClrWarn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.clrcbxGridClrWarn.FormattingEnabled = true;
      this.clrcbxGridClrWarn.Location = new System.Drawing.Point(22, 190);
      this.clrcbxGridClrWarn.Name = "clrcbxGridClrWarn";
      this.clrcbxGridClrWarn.Size = new System.Drawing.Size(226, 27);
      this.clrcbxGridClrWarn.TabIndex = 9;
      // 
      // label5
      // 
      this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(22, 166);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(143, 20);
      this.label5.TabIndex = 8;
      this.label5.Text = "Cell Warning Color:";
      // 
      // clrcbxGridHdrFg
      // 
      this.clrcbxGridHdrFg.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.clrcbxGridHdrFg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.clrcbxGridHdrFg.FormattingEnabled = true;
      this.clrcbxGridHdrFg.Location = new System.Drawing.Point(271, 127);
      this.clrcbxGridHdrFg.Name = "clrcbxGridHdrFg";
      this.clrcbxGridHdrFg.Size = new System.Drawing.Size(216, 27);
      this.clrcbxGridHdrFg.TabIndex = 7;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(271, 103);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(194, 20);
      this.label4.TabIndex = 6;
      this.label4.Text = "Header Foreground Color:";
      // 
      // clrxbxGridHdrBg
      // 
      this.clrxbxGridHdrBg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.clrxbxGridHdrBg.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.clrxbxGridHdrBg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.clrxbxGridHdrBg.FormattingEnabled = true;
      this.clrxbxGridHdrBg.Location = new System.Drawing.Point(22, 127);
      this.clrxbxGridHdrBg.Name = "clrxbxGridHdrBg";
      this.clrxbxGridHdrBg.Size = new System.Drawing.Size(226, 27);
      this.clrxbxGridHdrBg.TabIndex = 5;
      // 
      // label3
      // 
      this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(22, 103);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(197, 20);
      this.label3.TabIndex = 4;
      this.label3.Text = "Header Background Color:";
      // 
      // clrcbxGridFg
      // 
      this.clrcbxGridFg.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.clrcbxGridFg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.clrcbxGridFg.FormattingEnabled = true;
      this.clrcbxGridFg.Location = new System.Drawing.Point(271, 58);
      this.clrcbxGridFg.Name = "clrcbxGridFg";
      this.clrcbxGridFg.Size = new System.Drawing.Size(216, 27);
      this.clrcbxGridFg.TabIndex = 3;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(271, 34);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(137, 20);
      this.label2.TabIndex = 2;
      this.label2.Text = "Foreground Color:";
      // 
      // clrcbxGridBg
      // 
      this.clrcbxGridBg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.clrcbxGridBg.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.clrcbxGridBg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.clrcbxGridBg.FormattingEnabled = true;
      this.clrcbxGridBg.Location = new System.Drawing.Point(22, 58);
      this.clrcbxGridBg.Name = "clrcbxGridBg";
      this.clrcbxGridBg.Size = new System.Drawing.Size(226, 27);
      this.clrcbxGridBg.TabIndex = 1;
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(22, 34);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(140, 20);
      this.label1.TabIndex = 0;
      this.label1.Text = "Background Color:";
      // 
      // butnOK
      // 
      this.butnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.butnOK.Location = new System.Drawing.Point(537, 11);
      this.butnOK.Name = "butnOK";
      this.butnOK.Size = new System.Drawing.Size(121, 37);
      this.butnOK.TabIndex = 1;
      this.butnOK.Text = "OK";
      this.butnOK.UseVisualStyleBackColor = true;
      this.butnOK.Click += new System.EventHandler(this.butnOK_Click);
      // 
      // butnCancel
      // 
      this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.butnCancel.Location = new System.Drawing.Point(537, 58);
      this.butnCancel.Name = "butnCancel";
      this.butnCancel.Size = new System.Drawing.Size(121, 37);
      this.butnCancel.TabIndex = 2;
      this.butnCancel.Text = "Cancel";
      this.butnCancel.UseVisualStyleBackColor = true;
      this.butnCancel.Click += new System.EventHandler(this.butnCancel_Click);
      // 
      // gpbxOtherColors
      // 
      this.gpbxOtherColors.Controls.Add(this.label13);
      this.gpbxOtherColors.Controls.Add(this.label12);
      this.gpbxOtherColors.Controls.Add(this.clrcbxTreeROFg);
      this.gpbxOtherColors.Controls.Add(this.clrcbxTreeROBg);
      this.gpbxOtherColors.Controls.Add(this.clrcbxTreeFg);
      this.gpbxOtherColors.Controls.Add(this.label8);
      this.gpbxOtherColors.Controls.Add(this.clrcbxTreeBg);
      this.gpbxOtherColors.Controls.Add(this.label7);
      this.gpbxOtherColors.Location = new System.Drawing.Point(13, 332);
      this.gpbxOtherColors.Name = "gpbxOtherColors";
      this.gpbxOtherColors.Size = new System.Drawing.Size(510, 160);
      this.gpbxOtherColors.TabIndex = 3;
      this.gpbxOtherColors.TabStop = false;
      this.gpbxOtherColors.Text = "Other Colors";
      // 
      // label13
      // 
      this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.label13.AutoSize = true;
      this.label13.Location = new System.Drawing.Point(267, 84);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(188, 20);
      this.label13.TabIndex = 9;
      this.label13.Text = "Tree Read-Only Fg Color:";
      // 
      // label12
      // 
      this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.label12.AutoSize = true;
      this.label12.Location = new System.Drawing.Point(25, 84);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(197, 20);
      this.label12.TabIndex = 8;
      this.label12.Text = "Tree Read-Only Bkg Color:";
      // 
      // clrcbxTreeROFg
      // 
      this.clrcbxTreeROFg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.clrcbxTreeROFg.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.clrcbxTreeROFg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.clrcbxTreeROFg.FormattingEnabled = true;
      this.clrcbxTreeROFg.Location = new System.Drawing.Point(272, 113);
      this.clrcbxTreeROFg.Name = "clrcbxTreeROFg";
      this.clrcbxTreeROFg.Size = new System.Drawing.Size(215, 27);
      this.clrcbxTreeROFg.TabIndex = 7;
      // 
      // clrcbxTreeROBg
      // 
      this.clrcbxTreeROBg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.clrcbxTreeROBg.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.clrcbxTreeROBg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.clrcbxTreeROBg.FormattingEnabled = true;
      this.clrcbxTreeROBg.Location = new System.Drawing.Point(26, 107);
      this.clrcbxTreeROBg.Name = "clrcbxTreeROBg";
      this.clrcbxTreeROBg.Size = new System.Drawing.Size(223, 27);
      this.clrcbxTreeROBg.TabIndex = 6;
      // 
      // clrcbxTreeFg
      // 
      this.clrcbxTreeFg.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.clrcbxTreeFg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.clrcbxTreeFg.FormattingEnabled = true;
      this.clrcbxTreeFg.Location = new System.Drawing.Point(271, 46);
      this.clrcbxTreeFg.Name = "clrcbxTreeFg";
      this.clrcbxTreeFg.Size = new System.Drawing.Size(216, 27);
      this.clrcbxTreeFg.TabIndex = 5;
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(271, 22);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(173, 20);
      this.label8.TabIndex = 4;
      this.label8.Text = "Tree Foreground Color:";
      // 
      // clrcbxTreeBg
      // 
      this.clrcbxTreeBg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.clrcbxTreeBg.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.clrcbxTreeBg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.clrcbxTreeBg.FormattingEnabled = true;
      this.clrcbxTreeBg.Location = new System.Drawing.Point(25, 46);
      this.clrcbxTreeBg.Name = "clrcbxTreeBg";
      this.clrcbxTreeBg.Size = new System.Drawing.Size(223, 27);
      this.clrcbxTreeBg.TabIndex = 3;
      // 
      // label7
      // 
      this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(25, 22);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(176, 20);
      this.label7.TabIndex = 2;
      this.label7.Text = "Tree Background Color:";
      // 
      // gpbxSave
      // 
      this.gpbxSave.Controls.Add(this.tbxOverride);
      this.gpbxSave.Controls.Add(this.lblOverride);
      this.gpbxSave.Controls.Add(this.label9);
      this.gpbxSave.Controls.Add(this.cbxDelim);
      this.gpbxSave.Controls.Add(this.ckbxSuppressBOM);
      this.gpbxSave.Controls.Add(this.ckbxSaveMinimize);
      this.gpbxSave.Controls.Add(this.ckbxSaveNoHeader);
      this.gpbxSave.Controls.Add(this.ckbxHeader);
      this.gpbxSave.Location = new System.Drawing.Point(16, 583);
      this.gpbxSave.Name = "gpbxSave";
      this.gpbxSave.Size = new System.Drawing.Size(503, 214);
      this.gpbxSave.TabIndex = 23;
      this.gpbxSave.TabStop = false;
      this.gpbxSave.Text = "Text File Save/Load Options";
      // 
      // tbxOverride
      // 
      this.tbxOverride.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.tbxOverride.Location = new System.Drawing.Point(393, 56);
      this.tbxOverride.Name = "tbxOverride";
      this.tbxOverride.Size = new System.Drawing.Size(47, 30);
      this.tbxOverride.TabIndex = 30;
      this.tbxOverride.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.tbxOverride.TextChanged += new System.EventHandler(this.tbxOverride_TextChanged);
      // 
      // lblOverride
      // 
      this.lblOverride.AutoSize = true;
      this.lblOverride.Location = new System.Drawing.Point(175, 65);
      this.lblOverride.Name = "lblOverride";
      this.lblOverride.Size = new System.Drawing.Size(206, 20);
      this.lblOverride.TabIndex = 29;
      this.lblOverride.Text = "Override delimiter character:";
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(22, 34);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(71, 20);
      this.label9.TabIndex = 28;
      this.label9.Text = "Delimiter";
      // 
      // cbxDelim
      // 
      this.cbxDelim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxDelim.FormattingEnabled = true;
      this.cbxDelim.Items.AddRange(new object[] {
            "Comma",
            "Tab",
            "Semicolon",
            "Other"});
      this.cbxDelim.Location = new System.Drawing.Point(23, 60);
      this.cbxDelim.Name = "cbxDelim";
      this.cbxDelim.Size = new System.Drawing.Size(140, 28);
      this.cbxDelim.TabIndex = 27;
      this.cbxDelim.SelectedIndexChanged += new System.EventHandler(this.cbxDelim_SelectedIndexChanged);
      // 
      // ckbxSuppressBOM
      // 
      this.ckbxSuppressBOM.AutoSize = true;
      this.ckbxSuppressBOM.Checked = true;
      this.ckbxSuppressBOM.CheckState = System.Windows.Forms.CheckState.Checked;
      this.ckbxSuppressBOM.Location = new System.Drawing.Point(20, 128);
      this.ckbxSuppressBOM.Name = "ckbxSuppressBOM";
      this.ckbxSuppressBOM.Size = new System.Drawing.Size(340, 24);
      this.ckbxSuppressBOM.TabIndex = 21;
      this.ckbxSuppressBOM.Text = "Suppress Byte-order Mark for UTF8 Output";
      this.ckbxSuppressBOM.UseVisualStyleBackColor = true;
      // 
      // ckbxSaveMinimize
      // 
      this.ckbxSaveMinimize.AutoSize = true;
      this.ckbxSaveMinimize.Location = new System.Drawing.Point(20, 180);
      this.ckbxSaveMinimize.Name = "ckbxSaveMinimize";
      this.ckbxSaveMinimize.Size = new System.Drawing.Size(218, 24);
      this.ckbxSaveMinimize.TabIndex = 20;
      this.ckbxSaveMinimize.Text = "Minimize quotation marks.";
      this.ckbxSaveMinimize.UseVisualStyleBackColor = true;
      // 
      // ckbxSaveNoHeader
      // 
      this.ckbxSaveNoHeader.AutoSize = true;
      this.ckbxSaveNoHeader.Location = new System.Drawing.Point(20, 154);
      this.ckbxSaveNoHeader.Name = "ckbxSaveNoHeader";
      this.ckbxSaveNoHeader.Size = new System.Drawing.Size(280, 24);
      this.ckbxSaveNoHeader.TabIndex = 19;
      this.ckbxSaveNoHeader.Text = "Suppress header line when saving.";
      this.ckbxSaveNoHeader.UseVisualStyleBackColor = true;
      // 
      // ckbxHeader
      // 
      this.ckbxHeader.AutoSize = true;
      this.ckbxHeader.Checked = true;
      this.ckbxHeader.CheckState = System.Windows.Forms.CheckState.Checked;
      this.ckbxHeader.Location = new System.Drawing.Point(20, 102);
      this.ckbxHeader.Name = "ckbxHeader";
      this.ckbxHeader.Size = new System.Drawing.Size(208, 24);
      this.ckbxHeader.TabIndex = 11;
      this.ckbxHeader.Text = "First file record is header";
      this.ckbxHeader.UseVisualStyleBackColor = true;
      // 
      // gpbxDisplay
      // 
      this.gpbxDisplay.Controls.Add(this.ckbxSortCaseIns);
      this.gpbxDisplay.Controls.Add(this.ckbxSortByType);
      this.gpbxDisplay.Location = new System.Drawing.Point(16, 808);
      this.gpbxDisplay.Name = "gpbxDisplay";
      this.gpbxDisplay.Size = new System.Drawing.Size(503, 89);
      this.gpbxDisplay.TabIndex = 24;
      this.gpbxDisplay.TabStop = false;
      this.gpbxDisplay.Text = "Display Options";
      // 
      // ckbxSortCaseIns
      // 
      this.ckbxSortCaseIns.AutoSize = true;
      this.ckbxSortCaseIns.Checked = true;
      this.ckbxSortCaseIns.CheckState = System.Windows.Forms.CheckState.Checked;
      this.ckbxSortCaseIns.Location = new System.Drawing.Point(20, 52);
      this.ckbxSortCaseIns.Name = "ckbxSortCaseIns";
      this.ckbxSortCaseIns.Size = new System.Drawing.Size(407, 24);
      this.ckbxSortCaseIns.TabIndex = 13;
      this.ckbxSortCaseIns.Text = "Ignore string case when sorting (override string type).";
      this.ckbxSortCaseIns.UseVisualStyleBackColor = true;
      // 
      // ckbxSortByType
      // 
      this.ckbxSortByType.AutoSize = true;
      this.ckbxSortByType.Checked = true;
      this.ckbxSortByType.CheckState = System.Windows.Forms.CheckState.Checked;
      this.ckbxSortByType.Location = new System.Drawing.Point(20, 26);
      this.ckbxSortByType.Name = "ckbxSortByType";
      this.ckbxSortByType.Size = new System.Drawing.Size(434, 24);
      this.ckbxSortByType.TabIndex = 12;
      this.ckbxSortByType.Text = "Use field type when sorting (else use string comparision).";
      this.ckbxSortByType.UseVisualStyleBackColor = true;
      // 
      // gpbxFonts
      // 
      this.gpbxFonts.Controls.Add(this.butnFontGrid);
      this.gpbxFonts.Controls.Add(this.butnFontTree);
      this.gpbxFonts.Location = new System.Drawing.Point(16, 502);
      this.gpbxFonts.Name = "gpbxFonts";
      this.gpbxFonts.Size = new System.Drawing.Size(503, 72);
      this.gpbxFonts.TabIndex = 25;
      this.gpbxFonts.TabStop = false;
      this.gpbxFonts.Text = "Fonts";
      // 
      // butnFontGrid
      // 
      this.butnFontGrid.Location = new System.Drawing.Point(269, 25);
      this.butnFontGrid.Name = "butnFontGrid";
      this.butnFontGrid.Size = new System.Drawing.Size(172, 36);
      this.butnFontGrid.TabIndex = 1;
      this.butnFontGrid.Text = "Dataset Grid";
      this.butnFontGrid.UseVisualStyleBackColor = true;
      this.butnFontGrid.Click += new System.EventHandler(this.butnFontGrid_Click);
      // 
      // butnFontTree
      // 
      this.butnFontTree.Location = new System.Drawing.Point(19, 25);
      this.butnFontTree.Name = "butnFontTree";
      this.butnFontTree.Size = new System.Drawing.Size(172, 36);
      this.butnFontTree.TabIndex = 0;
      this.butnFontTree.Text = "Wallets";
      this.butnFontTree.UseVisualStyleBackColor = true;
      this.butnFontTree.Click += new System.EventHandler(this.butnFontTree_Click);
      // 
      // FormSettings
      // 
      this.AcceptButton = this.butnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(700, 906);
      this.Controls.Add(this.gpbxFonts);
      this.Controls.Add(this.gpbxDisplay);
      this.Controls.Add(this.gpbxSave);
      this.Controls.Add(this.gpbxOtherColors);
      this.Controls.Add(this.butnCancel);
      this.Controls.Add(this.butnOK);
      this.Controls.Add(this.gpbxColors);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(690, 470);
      this.Name = "FormSettings";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "DataWallet2 Settings";
      this.Load += new System.EventHandler(this.FormSettings_Load);
      this.gpbxColors.ResumeLayout(false);
      this.gpbxColors.PerformLayout();
      this.gpbxOtherColors.ResumeLayout(false);
      this.gpbxOtherColors.PerformLayout();
      this.gpbxSave.ResumeLayout(false);
      this.gpbxSave.PerformLayout();
      this.gpbxDisplay.ResumeLayout(false);
      this.gpbxDisplay.PerformLayout();
      this.gpbxFonts.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.GroupBox gpbxColors;
    private System.Windows.Forms.Button butnOK;
    private System.Windows.Forms.Button butnCancel;
    private ColorComboBox clrcbxGridBg;
    private System.Windows.Forms.Label label1;
    private ColorComboBox clrcbxGridFg;
    private System.Windows.Forms.Label label2;
    private ColorComboBox clrcbxGridClrError;
    private System.Windows.Forms.Label label6;
    private ColorComboBox clrcbxGridClrWarn;
    private System.Windows.Forms.Label label5;
    private ColorComboBox clrcbxGridHdrFg;
    private System.Windows.Forms.Label label4;
    private ColorComboBox clrxbxGridHdrBg;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.GroupBox gpbxOtherColors;
    private ColorComboBox clrcbxTreeFg;
    private System.Windows.Forms.Label label8;
    private ColorComboBox clrcbxTreeBg;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.GroupBox gpbxSave;
    private System.Windows.Forms.CheckBox ckbxSuppressBOM;
    private System.Windows.Forms.CheckBox ckbxSaveMinimize;
    private System.Windows.Forms.CheckBox ckbxSaveNoHeader;
    private System.Windows.Forms.CheckBox ckbxHeader;
    private System.Windows.Forms.TextBox tbxOverride;
    private System.Windows.Forms.Label lblOverride;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.ComboBox cbxDelim;
    private ColorComboBox clrcbxGridClrSelFg;
    private System.Windows.Forms.Label label10;
    private ColorComboBox clrcbxGridClrSelBg;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.GroupBox gpbxDisplay;
    private System.Windows.Forms.CheckBox ckbxSortCaseIns;
    private System.Windows.Forms.CheckBox ckbxSortByType;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.Label label12;
    private ColorComboBox clrcbxTreeROFg;
    private ColorComboBox clrcbxTreeROBg;
    private System.Windows.Forms.GroupBox gpbxFonts;
    private System.Windows.Forms.Button butnFontTree;
    private System.Windows.Forms.Button butnFontGrid;
  }
}
