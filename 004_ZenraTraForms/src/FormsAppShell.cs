/*
 * Runs a Windows Forms application around one main form of type TForm, kept in static state shared
 * by every caller of the same TForm. Run turns on visual styles, routes UI-thread exceptions to
 * Application_ThreadException, creates the form and pumps messages until it closes, then disposes
 * it and returns ReturnCode. Exceptions from creating the form or the loop are shown in a message
 * box titled with ApplicationName; the thread handler also exits the application.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace ZenraTra.Forms
{
	/// <summary>
	/// A Windows Forms application shell support class.
	/// This class defines a structure and supporting functionality for deriving
	///  a static main form application shell that has good default behaviors.
	/// </summary>
	public static class FormsAppShell<TForm> where TForm : Form, new()
	{
		static TForm _mainForm = null;
		public static TForm MainForm { get { return _mainForm; } }


		static string sAppName = "Forms Application";
		public static string ApplicationName { get { return sAppName; } set { sAppName = value; } }

		static int iReturnCode = 0;
		public static int ReturnCode { get { return iReturnCode; } set { iReturnCode = value; } }

		static string [] asArgs = null;
		public static string[] Arguments { get { return asArgs; } set { asArgs=value; } }

		public static int Run( )
		{
			Application.EnableVisualStyles();
			// Both calls must come before any window is created, since
			// SetCompatibleTextRenderingDefault throws once one exists.
			Application.SetCompatibleTextRenderingDefault(false);

			//
			// Exception capturing
			//
			Application.ThreadException += new ThreadExceptionEventHandler( Application_ThreadException );

			Application.SetUnhandledExceptionMode( UnhandledExceptionMode.CatchException );

			try
			{
				_mainForm = new TForm();
				Application.Run( _mainForm );
			}
			catch( Exception ex )
			{
				ShowException( ex );
			}
			finally
			{
				if( _mainForm != null )
					_mainForm.Dispose();
				// Clearing the field makes MainForm read null after Run returns.
				_mainForm = null;
			}

			// Stays 0 unless code sets ReturnCode before this point.
			return ReturnCode;
		}

		static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			ShowException( e.Exception );
			Application.Exit( );
		}
	 
		static void ShowException( Exception ex )
		{
			string s = string.Format( "Exception '{0}' occurred: {1} (source '{2}')\r\n{3}", ex.GetType().Name, 
				ZenraTra.General.FormatableException.ExtractMessages( ex ), ex.Source, ex.StackTrace );
			string sMessageBoxTitle = string.Format( "{0} Fatal Error", ApplicationName);
			MessageBox.Show( s, sMessageBoxTitle );
		}
	}
}
