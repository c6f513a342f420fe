using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Text;
using System.Diagnostics;

namespace ZenraTra.Forms
{
	/// <summary>
	/// A debug message sink facility suitable for some limited situations.
	/// </summary>
	public class FormsDebugger : IDisposable
	{
		/// <summary>
		/// Chooses which of the bDebug and bTrace flags IsActive depends on; Never and Always
		/// ignore both.
		/// </summary>
		public enum EActive
		{
			Never,
			IfDebug,
			IfTrace,
			IfEither,
			IfBoth,
			Always
		}
		/// <summary>
		/// Both flags start true and nothing shown here changes them, so every IfXxx mode except
		/// Never is active by default.
		/// </summary>
		protected bool		bDebug			= true;
		protected bool		bTrace			= true;
		protected FileStream	fsDebug		= null;
		protected StreamWriter	swDebug		= null;
		protected bool		bDebugDesignModeKnown = false;
		protected string	sfnPrefix		= null;
		protected string	sfnDebug		= null;
		protected EActive	eActive			= EActive.IfTrace;
		protected int		iMsg			= 0;
		protected Hashtable	hshCtl			= new Hashtable();

		public FormsDebugger( string sfnPrefix )
		{
			if( sfnPrefix == null )	sfnPrefix = "DbgOut"; 
			this.sfnPrefix = sfnPrefix;
		}
    
		public static string GetTempPath()
		{
			string sPath = Path.GetTempPath();
			if( (sPath == null) || (sPath.Length == 0) )	sPath = Environment.GetEnvironmentVariable("tmp");
			if( (sPath == null) || (sPath.Length == 0) )	sPath = Environment.GetEnvironmentVariable("temp");
			return sPath;
		}
		private string GetDebugFileName( string sPath, string sExt )
		{
			if( sPath == null )	sPath = GetTempPath();
			if( sExt == null )	sExt = "txt";

			// Tries names Prefix_dbgout_000.txt through Prefix_dbgout_099.txt in the temp folder,
			// for example "DbgOut_dbgout_007.txt"; when all 100 exist the result is null.
			for( int i=0; i<100; i++ )
			{
				string s = string.Format( "{0}_dbgout_{1:000}.{2}", sfnPrefix, i, sExt );
				s = Path.Combine( sPath, s );
				if( File.Exists( s ) == false ) //this number is not used in the directory?
					return s;
			}

			return null;
		}
		private string GetDebugFileName()
		{
			return GetDebugFileName( null, null );
		}
		public string DebugFileName { get { return sfnDebug; } }

		//Only matters when .IsActive property is called in IfXxx... cases, above
		public void SetActive( EActive eAct ) { eActive = eAct; }
		public bool IsActive
		{
			get
			{
				bool b = false;
				switch( eActive )
				{
					case EActive.Never:		b = false;				break;
					case EActive.Always:	b = true;				break;
					
					case EActive.IfBoth:	b = bDebug && bTrace;	break;
					case EActive.IfDebug:	b = bDebug;				break;
					case EActive.IfEither:	b = bDebug || bTrace;	break;
					case EActive.IfTrace:	b = bTrace;				break;
				}
				return b;
			}
		}


		public int MessageCount	{ get { return iMsg; } }
		/// <summary>
		/// Only clears the per-control counters; MessageCount is not affected.
		/// </summary>
		public void ResetCounts()
		{	
			hshCtl = new Hashtable();
		}
		/// <summary>
		/// Returns the count before any increment, so the first message for a control is numbered
		/// 0.
		/// </summary>
		private int ControlMessageCount( Control ctl, bool bIncrement )
		{
			if( hshCtl.ContainsKey( ctl ) == false )
				hshCtl[ ctl ] = 0;

			int i = (int) hshCtl[ ctl ];
			if( bIncrement )
				hshCtl[ ctl ] = i+1;

			return i;
		}

		public void DebugDisplay( Control ctl, string sFmt, params object[] oparms )
		{
			if( IsActive == false )	return;

			StringBuilder sb = new StringBuilder();

			// Requires a non-null control, since its type and name go into the prefix.
			sb.AppendFormat( "{0} debug: {1}, {2} [{3}]: ", sfnPrefix, ctl.GetType().Name, ctl.Name, ControlMessageCount( ctl, true ) );
			sb.AppendFormat( sFmt, oparms );

			// Design mode is checked only once, on the first message of this instance; later
			// messages reuse that result even if they come from another control.
			if( bDebugDesignModeKnown == false )
			{
				// Any failure to open the file is swallowed and output falls back to Trace; the
				// flag is already set, so the attempt is not repeated.
				try
				{
					bDebugDesignModeKnown = true;
					if( (ctl.Site != null) && (ctl.Site.DesignMode == true) )
					{
						//Optionally we can put this behind an event because
						// it is easy for some client app to delete the file (last line of DoneDebug)
						// and then both DisplayDebug and DoneDebug would silently fail if there
						// were no street debug output (file, or whatever) set up
						sfnDebug = GetDebugFileName();
						// Append mode keeps earlier content in the file if one with this name
						// appears between the check and the open.
						fsDebug  = new FileStream( sfnDebug, FileMode.Append, FileAccess.Write );
						swDebug  = new StreamWriter( fsDebug );
						swDebug.WriteLine( string.Format( "[{0}] ******************   DEBUG OUTPUT BEGUN  ******************", DateTime.Now ));
					}
				}
				catch{} //just don't...
			}
			
			if( swDebug != null )
			{
				//here we have access to a debug (output text) file.  Do our own output to it
				string s = string.Format( "[{0}]", DateTime.Now );

				swDebug.Write( s );
				swDebug.WriteLine( sb.ToString() );
				// Flushing after every message keeps the file complete if the process ends without
				// Dispose.
				swDebug.Flush();
				fsDebug.Flush();
			}
			else
			{
				//no text output mechanism currently attached; just go to debugger trace...
				System.Diagnostics.Trace.WriteLine( sb.ToString() );
			}
		}

		/// <summary>
		/// Writes the end marker only when a file was opened; setting the fields to null makes a
		/// second Dispose do nothing.
		/// </summary>
		void System.IDisposable.Dispose()
		{
			if( swDebug != null )
			{
				swDebug.WriteLine( string.Format( "[{0}] ******************  DEBUG OUTPUT ENDED ******************", DateTime.Now ));
				swDebug.Flush();
				fsDebug.Flush();
				swDebug.Close();
				swDebug.Dispose();
				fsDebug.Dispose();
				swDebug = null;
				fsDebug = null;
			}
		}
	}
}
