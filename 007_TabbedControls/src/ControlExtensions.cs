/*
 * Pauses and restarts painting of a WinForms control by sending WM_SETREDRAW alongside
 * SuspendLayout and ResumeLayout; each SuspendDrawing call should be followed by a ResumeDrawing
 * call.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TabbedControls
{
	public static class ControlExtensions
	{
		private const int WM_SETREDRAW = 11; 

		[DllImport("user32.dll", EntryPoint = "SendMessageA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

		public static void SuspendDrawing(this Control target)
		{
			target.SuspendLayout();
			// A wParam of 0 turns redrawing off; 1 turns it back on.
			SendMessage(target.Handle, WM_SETREDRAW, 0, 0);
		}
		public static void ResumeDrawing(this Control target)
		{
			ResumeDrawing(target, true);
		}
		public static void ResumeDrawing(this Control target, bool redraw)
		{
			SendMessage(target.Handle, WM_SETREDRAW, 1, 0);
			target.ResumeLayout();
			if (redraw)
			{
				// Forces a repaint of changes made while redrawing was off.
				target.Refresh();
			}
		}
	}
}
