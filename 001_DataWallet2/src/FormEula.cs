using System;
using System.Windows.Forms;

namespace DataWallet2
{
  /// <summary>
  /// The end-user licence shown at startup until it is accepted. Accept closes with
  /// DialogResult.OK, Decline (or Esc, or closing the window) with DialogResult.Cancel.
  /// </summary>
  public partial class FormEula : Form
  {
    /// <summary>
    /// Kept brief on purpose: the program is offered as it is, without warranty, at the user's
    /// own risk.
    /// </summary>
    private static readonly string[] LicenceLines =
    {
      "DataWallet2 End User License Agreement",
      "",
      "1. You may install and use this program on any number of computers for your own personal or business use.",
      "",
      "2. The program is provided \"AS IS\", without warranty of any kind, express or implied, including but not limited to the warranties of merchantability, fitness for a particular purpose and non-infringement.",
      "",
      "3. You use the program at your own risk. In no event shall the authors or copyright holders be liable for any claim, damages, loss of data or other liability arising from the use of, or the inability to use, the program.",
      "",
      "4. You are responsible for keeping your passwords and backup copies of your wallet files. A wallet whose password is lost cannot be recovered.",
      "",
      "Choose Accept to agree to these terms and use the program, or Decline to close it.",
    };

    private static string LicenceText => string.Join("\r\n", LicenceLines);

    public FormEula()
    {
      InitializeComponent();
      tbxLicence.Text = LicenceText;
    }

    private void FormEula_Shown(object sender, EventArgs e)
    {
      // Show the text from its top without any of it selected.
      tbxLicence.SelectionStart = 0;
      tbxLicence.SelectionLength = 0;
      tbxLicence.ScrollToCaret();
      butnAccept.Focus();
    }
  }
}
