using System;
using System.Windows.Forms;
using System.Threading;

namespace ZenraTra.Forms
{
	/// <summary>
	/// A Windows Forms application instance support class (vs static shell).
	/// This class defines a structure and supporting functionality for deriving
	///  a static main form application instance that has good default behaviors.
	/// </summary>
	public class FormsAppInstance<TForm> where TForm : Form, new()
	{
		TForm _mainForm = null;
		public TForm MainForm { get { return _mainForm; } }


		string sAppName = "Forms Application";
		public string ApplicationName { get { return sAppName; } }

		int iReturnCode = 0;
		public int ReturnCode { get { return iReturnCode; } set { iReturnCode = value; } }

		string [] asArgs = null;
		public string[] Arguments { get { return asArgs; } }


		/// <summary>
		/// Called to enable standard application styles for the instance.
		/// Defaults to standard Windows style set.
		/// </summary>
		protected virtual void EnableApplicationStyles()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
		}
		/// <summary>
		/// Sets up basic application-wide exception handling.
		/// Defaults to simple container message box popup.
		/// </summary>
		protected virtual void SetExceptionHandling()
		{
			Application.ThreadException += new ThreadExceptionEventHandler( Application_ThreadException );

			Application.SetUnhandledExceptionMode( UnhandledExceptionMode.CatchException );
		}
		protected virtual void ParseCommandLine()
		{
		}

		/// <summary>
		/// Order matters: styles and the text rendering default must be set before any window is
		/// created, so both run before the main form is constructed. Returns ReturnCode as set
		/// during the run, 0 by default.
		/// </summary>
		public virtual int Run( string sApplicationName, string[] args )
		{
			asArgs   = args;
			sAppName = sApplicationName;

			EnableApplicationStyles();
			SetExceptionHandling();

			try
			{
				// The form is built before ParseCommandLine, so an override can apply arguments to
				// MainForm; exceptions from the constructor, parsing or Run all land in the catch
				// below.
				_mainForm = new TForm();
				ParseCommandLine();
				Application.Run( _mainForm );
			}
			catch( Exception ex )
			{
				ShowException( ex );
			}
			finally
			{
				// The form is disposed and the reference cleared even after a failure, so MainForm
				// is null once Run returns.
				if( _mainForm != null )
					_mainForm.Dispose();
				_mainForm = null;
			}

			return ReturnCode;
		}

		/// <summary>
		/// Reached for exceptions on the UI thread because CatchException mode was set; after the
		/// dialog the message loop is ended rather than resumed.
		/// </summary>
		protected virtual void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			ShowException( e.Exception );
			Application.Exit( );
		}
	 
		protected virtual void ShowException( Exception ex )
		{
			// ExtractMessages supplies the message text; the stack trace follows on its own line.
			string s = string.Format( "Exception '{0}' occurred: {1} (source '{2}')\r\n{3}", ex.GetType().Name, 
				ZenraTra.General.FormatableException.ExtractMessages( ex ), ex.Source, ex.StackTrace );
			string sMessageBoxTitle = string.Format( "{0} Fatal Error", ApplicationName);
			MessageBox.Show( s, sMessageBoxTitle );
		}
	}
}
