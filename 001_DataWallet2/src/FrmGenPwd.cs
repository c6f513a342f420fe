using System;
using System.Windows.Forms;

namespace DataWallet2
{
  /// <summary>
  /// Options/Set Password Generation Options: the character set and the minimum and maximum
  /// password length used by PasswordGenerator. The caller presets the three properties from
  /// PasswordGenerator and, on DialogResult.OK, writes them back; OK is refused (with a message)
  /// while the values are ones PasswordGenerator would not take.
  /// </summary>
  public partial class FrmGenPwd : Form
  {
    public FrmGenPwd()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The characters passwords are drawn from (PasswordGenerator.CharSet).
    /// </summary>
    public string CharacterSet
    {
      get { return tbxCharSet.Text; }
      set { tbxCharSet.Text = value ?? ""; }
    }

    /// <summary>
    /// The shortest password length (PasswordGenerator.MinChars).
    /// </summary>
    public int MinChars
    {
      get { return ReadValue(nudMinChars); }
      set { SetValue(nudMinChars, value); }
    }

    /// <summary>
    /// The longest password length (PasswordGenerator.MaxChars).
    /// </summary>
    public int MaxChars
    {
      get { return ReadValue(nudMaxChars); }
      set { SetValue(nudMaxChars, value); }
    }

    /// <summary>
    /// The box's range is widened when needed, so any preset value is shown and read back
    /// unchanged; butnOK_Click then decides whether it is acceptable.
    /// </summary>
    private static void SetValue(NumericUpDown nud, int value)
    {
      if (value < nud.Minimum)
        nud.Minimum = value;
      if (value > nud.Maximum)
        nud.Maximum = value;
      nud.Value = value;
    }

    /// <summary>
    /// Text typed into the box and not yet committed is taken into account.
    /// </summary>
    private static int ReadValue(NumericUpDown nud)
    {
      if (int.TryParse(nud.Text.Trim(), out int iTyped) && iTyped >= nud.Minimum && iTyped <= nud.Maximum)
        return iTyped;
      return (int)nud.Value;
    }

    /// <summary>
    /// PasswordGenerator's rules (PasswordGenerator.Ready): a valid character set (at least 20
    /// characters, none repeated, none of the invalid ones), a minimum of at least 2 and a maximum
    /// of at least 4.
    /// </summary>
    private bool ValidateSettings(out string sMsg)
    {
      sMsg = null;
      string sCharSet = CharacterSet;
      int iMin = MinChars;
      int iMax = MaxChars;

      if (!PasswordGenerator.ValidCharSet(sCharSet))
        sMsg = "The character set must hold at least 20 characters, each only once, and none of these: "
          + DescribeInvalidChars() + ".";
      else if (iMin < 2)
        sMsg = "The minimum length must be at least 2.";
      else if (iMax < 4)
        sMsg = "The maximum length must be at least 4.";

      return sMsg == null;
    }

    private static string DescribeInvalidChars()
    {
      string[] asNames = Array.ConvertAll(PasswordGenerator.InvalidChars(),
        ch => ch == ' ' ? "space" : ch.ToString());
      return string.Join(" ", asNames);
    }

    /// <summary>
    /// The dialog closes with OK only when the values pass ValidateSettings; otherwise the reason
    /// is shown and the dialog stays open.
    /// </summary>
    private void butnOK_Click(object sender, EventArgs e)
    {
      if (!ValidateSettings(out string sMsg))
      {
        DialogResult = DialogResult.None;
        MessageBox.Show(this, sMsg, "Password Generation Options", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      DialogResult = DialogResult.OK;
    }
  }
}
