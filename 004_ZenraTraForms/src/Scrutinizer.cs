/*
 * Routes exception text to a replaceable popup: the static constructor installs a default WinForms
 * message box, PopupDelegate lets callers swap it, and ProcessException builds text with
 * Delegator.ExtractMessages and shows it through whichever delegate is current.
 */
using System;

using ZenraTra.General;

namespace ZenraTra.Forms
{
	public class Scrutinizer: Delegator
	{
		public delegate System.Windows.Forms.DialogResult MessageBoxDelegate(String sMessage, string sCaption);
		protected static MessageBoxDelegate dlgMsgBox;

		protected static System.Windows.Forms.DialogResult DefaultMessageBox(string sMessage, string sCaption)
		{
			return System.Windows.Forms.MessageBox.Show(sMessage, sCaption);
		}
		static Scrutinizer()
		{
			dlgMsgBox = null;
			dlgMsgBox = new MessageBoxDelegate(DefaultMessageBox);
		}
		public static MessageBoxDelegate PopupDelegate
		{
			get { return dlgMsgBox; }
			set { dlgMsgBox = value; }
		}
		public static System.Windows.Forms.DialogResult ProcessException(Exception ex, string sErrorCaption)
		{
			System.Windows.Forms.DialogResult drRet = System.Windows.Forms.DialogResult.OK;
			// A null exception shows nothing and returns OK.
			if (ex != null)
			{
				string sMsg = Delegator.ExtractMessages(ex);
				// The caller gets back the delegate's DialogResult.
				drRet = dlgMsgBox.Invoke(sMsg, sErrorCaption);
			}
			return drRet;
		}
	}
}
