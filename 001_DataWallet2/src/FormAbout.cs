using System;
using System.Windows.Forms;

namespace DataWallet2
{
  /// <summary>
  /// Help/About: shows the program's name and version, both taken from AssemblyHelper, and
  /// closes with OK.
  /// </summary>
  public partial class FormAbout : Form
  {
    public FormAbout()
    {
      InitializeComponent();
    }

    private void FormAbout_Load(object sender, EventArgs e)
    {
      // GetAssemblyName gives "Name Version" (e.g. "DataWallet2 1.0.0.0") for the title;
      // GetAssemblyVersion gives the version with the build flavour (e.g. "1.0.0.0 (Debug)").
      Text = "About " + AssemblyHelper.GetAssemblyName();
      lblVersion.Text = "Version " + AssemblyHelper.GetAssemblyVersion();
    }
  }
}
