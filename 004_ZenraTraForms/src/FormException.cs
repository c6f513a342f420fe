using System;
using System.Windows.Forms;

using ZenraTra.General;

namespace ZenraTra.Forms
{
    /// <summary>
    /// Shows an unhandled exception: the application name as caption, the messages of the exception
    /// and its inner exceptions, and the stack trace.
    /// </summary>
    public partial class FormException : Form
    {
        public FormException(string sAppName, Exception ex)
        {
            InitializeComponent();
            Text = sAppName;
            tbxMessage.Text = FormatableException.ExtractMessages(ex) + Environment.NewLine + Environment.NewLine + ex.StackTrace;
        }
    }
}
