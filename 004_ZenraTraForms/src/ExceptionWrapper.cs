using System;
using System.Runtime.Remoting.Contexts;
using System.Threading;
using System.Windows.Forms;

using ZenraTra.General;

namespace ZenraTra.Forms
{
	// an exception wrapper specific to the additional files included by Forms.dll
	public class ExceptionWrapper : ExceptionWrapperBase
	{
		public ExceptionWrapper(bool bAutomaticError = true, String sCaption = null): base(bAutomaticError, sCaption)
		{
		}
		public ExceptionWrapper(ZenraTra.General.Barrier[] abar, bool bAutomaticError = true, String sCaption = null): base(abar, bAutomaticError, sCaption)
		{
		}

		// override the message box function to use my routines
		public override void MessageBox(String sCaption)
		{
			// Without a captured exception no box is shown.
			if (Exception == null) return;
			System.Windows.Forms.MessageBox.Show(ExceptionMessage, sCaption);
		}
	}
}
