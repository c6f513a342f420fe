/*
 * Wraps a FileSystemWatcher so that its created, changed, deleted and renamed events reach
 * ChangeNotify subscribers, optionally marshalled onto a Windows Forms control's thread. The
 * constructors store the path, file mask, subdirectory flag and notify filters, then
 * RecreateNotifier disposes any current watcher and builds a fresh one from those fields. All four
 * watcher events funnel through RaiseChangeNotify. Changing FileMask or FilterMask rebuilds the
 * watcher the same way, and events flow only after Enabled is set true.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;

namespace ZenraTra.Forms
{
	public class FSWatcher : IDisposable
	{
		/// <summary>
		/// Without a control, subscribers are called directly on the watcher's own thread.
		/// </summary>
		public FSWatcher( string sPath ) : this( null, sPath ) { }
		public FSWatcher( Control ctrlInvoke, string sPath ) : this( ctrlInvoke, sPath, sFileNameMaskDefault, true, ntfyFiltsDefault ) { }
		public FSWatcher( Control ctrlInvoke, string sPath, string sFilterNames, bool bIncludeSubdirectories, NotifyFilters ntfyflt )
		{
			this.ctrlInvoke = ctrlInvoke;
			this.bIncludeSubdirectories = bIncludeSubdirectories;
			ntfyFilts = ntfyflt;
			// A null filter keeps the "*.*" default.
			if( sFilterNames != null )	sFileNameMask = sFilterNames;
			this.sPath = sPath;
			// Runs last because it reads every field set above; FileSystemWatcher throws on a null
			// path or a directory that does not exist.
			RecreateNotifier();
		}
#region Attributes

		protected const NotifyFilters ntfyFiltsDefault	= NotifyFilters.CreationTime|NotifyFilters.FileName|NotifyFilters.DirectoryName|NotifyFilters.LastWrite|NotifyFilters.Size;
		protected const string sFileNameMaskDefault		= "*.*";
		protected bool	  bIncludeSubdirectories		= true;
		protected Control ctrlInvoke					= null;
		protected FileSystemWatcher fsw					= null;
		protected string  sFileNameMask					= sFileNameMaskDefault;
		protected string  sPath							= null;
		protected NotifyFilters ntfyFilts				= ntfyFiltsDefault;

#endregion Attributes
#region Properties

		public NotifyFilters FilterMask 
		{ 
			get { return ntfyFilts; } 
			set
			{ 
				ntfyFilts = value;
				fsw.NotifyFilter = ntfyFilts;
				// The rebuilt watcher starts with events off, so Enabled must be set true again
				// after changing the filters.
				RecreateNotifier();
			} 
		}
		public string FileMask
		{
			get { return sFileNameMask; }
			set 
			{
				sFileNameMask = value;
				// Rebuilding leaves the watcher stopped until Enabled is set again.
				RecreateNotifier();
			}
		}
		private void RecreateNotifier()
		{
			Reset();
			fsw	= new FileSystemWatcher( sPath, sFileNameMask );
			fsw.Filter = sFileNameMask;
			fsw.IncludeSubdirectories = bIncludeSubdirectories;
			fsw.NotifyFilter = ntfyFilts;
			WireEvents();
		}

#endregion Properties
#region Event Dispatching

		private void RaiseChangeNotify( FileSystemEventArgs efsw )
		{
			// With no subscribers, the event is dropped.
			if( ChangeNotify == null )	return;

			// Each subscriber is dispatched on its own, so each gets a separate BeginInvoke, which
			// returns without waiting for the control's thread.
			Delegate[] eds = ChangeNotify.GetInvocationList();
			foreach( ChangeNotifyEvent ed in eds )
			{
				if( ctrlInvoke != null )
				{
					ctrlInvoke.BeginInvoke( ed, new object[] { this, efsw } );
				}
				else
				{
					ed.Invoke( this, efsw );
				}
			}
		}

#endregion Event Dispatching
#region Local Implementation

		public bool Enabled
		{
			get
			{	
				// Reads false after Dispose or Reset, when no watcher exists.
				return (fsw != null) && (fsw.EnableRaisingEvents == true);
			}
			set
			{
				if( Enabled == value )	return;

				//ensure that our Notify filters always follows this base state
				fsw.NotifyFilter = value ? ntfyFilts : (NotifyFilters) 0;

				//always start or stop the watcher thread if called for
				fsw.EnableRaisingEvents = value;
			}
		}
		public static string Explain( FileSystemEventArgs fsea )
		{
			StringBuilder sb = new StringBuilder();
			
			sb.AppendFormat( "File system event '{0}': \"{1}\"", fsea.ChangeType.ToString(), fsea.FullPath );

			return sb.ToString();
		}

		private void WireEvents()
		{
			// Removing first keeps each handler attached only once; removing one that is not
			// attached does nothing.
			UnwireEvents();
			fsw.Changed += new FileSystemEventHandler(OnChanged);
			fsw.Created += new FileSystemEventHandler(OnCreated);
			fsw.Deleted += new FileSystemEventHandler(OnDeleted);
			fsw.Renamed += new RenamedEventHandler(OnRenamed);
		}
		private void UnwireEvents()
		{
			fsw.Changed -= new FileSystemEventHandler(OnChanged);
			fsw.Created -= new FileSystemEventHandler(OnCreated);
			fsw.Deleted -= new FileSystemEventHandler(OnDeleted);
			fsw.Renamed -= new RenamedEventHandler(OnRenamed);
		}
		private void OnChanged(object source, FileSystemEventArgs e)
		{
			RaiseChangeNotify( e );
		}
		private void OnRenamed(object source, RenamedEventArgs e)
		{
			// RenamedEventArgs derives from FileSystemEventArgs, so subscribers can cast to reach
			// the old name.
			RaiseChangeNotify( e );
		}
		private void OnDeleted(object source, FileSystemEventArgs e)
		{
			RaiseChangeNotify( e );
		}
		private void OnCreated(object source, FileSystemEventArgs e)
		{
			RaiseChangeNotify( e );
		}
		protected void Reset()
		{
			if( fsw == null )	return;
			
			// Handlers come off before disposing, and nulling fsw makes a repeated Reset or
			// Dispose return at the check above.
			UnwireEvents();
			fsw.Dispose();
			fsw = null;
		}

		public void Dispose()	{ Reset(); }

#endregion Local Implementation
#region Event Defintion

		#region Standard add/remove/repeater

		public delegate void ChangeNotifyEvent( object sender, FileSystemEventArgs e );
		public event ChangeNotifyEvent ChangeNotify = null;

		#endregion Standard add/remove/repeater

#endregion Event Defintion
	}
}
