using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ZenraTra.Forms
{
	using ZenraTra.General;
	using System.Diagnostics;
	using System.IO;
	using System.Reflection;

	public static class DisplayHelpers
	{
		// set any control's DoubleBuffered property (where I derive a UserControlDblBuffered) so I don't have to derive
		// from the simple DataGridView control
		// NOTES: beware the DataGridView; if you deactivate non-paint events, the scrollbar will no longer operation; therefore
		//        we call base.OnPaint()
		public static void SetDoubleBuffered(Control c)
		{
			// You can't do this on Terminal Services
			if (System.Windows.Forms.SystemInformation.TerminalServerSession)
				return;
			bool bSet = false;
			try
			{
				{
					// look up 'DoubleBuffered' property for type: control
					// get the property (test it's added-to in the base) and set it to true
					PropertyInfo pi = typeof(Control).GetProperty("DoubleBuffered",
							BindingFlags.Instance | BindingFlags.NonPublic);
					// The assignment records whether the non-public property was found, so a
					// missing property is traced like a failure.
					if (bSet = (pi != null))
						pi.SetValue(c, true, null);
				}
			}
			catch { bSet = false;  }
			if (!bSet)
				Trace.WriteLine(String.Format("DisplayHelpers.SetDoubleBuffered: unable to set double-buffering for control '{0}'.", c.Name));
		}

		// return the pixel width required to render the given text
		public static int MeasureDisplayStringWidth(Graphics graphics, Font font, string text)
		{
			return (int)graphics.MeasureString(text, font).Width;
		}

		// alter the sTextStart as required to have the results fit within the given accepted width ; 
		//   operates on bounded directories, not character counts
		public static string TruncatePathText(Graphics g, Font font, int iWidth, string sTextStart, int cchTrialSize = 2)
		{
			// do a simple trial run to be sure that the truncation algorithm works well for most paths
			string sTextTrial = sTextStart;
			// Text without a directory separator is returned unchanged, even if it is too wide.
			if (String.IsNullOrEmpty(sTextTrial) || !sTextTrial.Contains(Path.DirectorySeparatorChar))
				return sTextTrial;
			string sPrevText = null;
			while (DisplayHelpers.MeasureDisplayStringWidth(g, font, sTextTrial) > iWidth)
			{
				// Asks for cchTrialSize fewer characters each pass, measured from the current
				// trial but cut from the original text.
				int ixRequiredLength = sTextTrial.Length - cchTrialSize;
				sTextTrial = TextHelpers.TruncatePath(sTextStart, ixRequiredLength);
				// don't allow infinite loops - break at the very first sign of trouble
				// usually the generated text is the same as previous strings
				if (sTextTrial == sPrevText)
				{
					break;
				}
				sPrevText = sTextTrial;
			}
			return sTextTrial;
		}
		// return the truncated version of the sText to fit in the allotted space
		public static string TruncatePathText(Control ctl, string sText)
		{
			using (Graphics g = ctl.CreateGraphics())
			{
				return TruncatePathText(g, ctl.Font, ctl.Width, sText, 2);
			}
		}
		public static string TruncatePathText(ToolStripItem tsi, string sText)
		{
			// Throws if the item has no parent strip yet.
			using (Graphics g = tsi.GetCurrentParent().CreateGraphics())
			{
				return TruncatePathText(g, tsi.Font, tsi.Width, sText, 2);
			}
		}
	}
}
