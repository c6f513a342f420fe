using System.Windows.Forms;

using ZenraTra.General;

namespace ZenraTra.Forms
{
	using ZenraTra.General;

	// whenever a wait cursor controlled by this class needs to be set (not a switch in Cursor) , 
	//   show it. The wait cursor lasts until all 'locks' on the barrier have been eliminated; i.e. the wait cursor
	//   stays on until the work has been completed.
	public class WaitCursorBarrier : Barrier
	{
		private static WaitCursorBarrier _instance;
		static WaitCursorBarrier()
		{
			_instance = null;
			// A single shared instance; the protected constructor stops others being made outside
			// derived types.
			_instance = new WaitCursorBarrier();
		}
		public static WaitCursorBarrier Instance
		{
			get { return _instance; }
		}

		private Cursor cursLast = Cursors.Default;

		protected WaitCursorBarrier()
		{
		}
		// override the Allow() method that is ultimately called by all asynchronous barriers; if the count changes from 
		// 0 --> 1, show the wait cursor; if the count changes from 1 --> 0, reset the cursor;
		public override void Allow(bool b)
		{
			// Only the edges 0-->1 and 1-->0 touch the cursor, so nested guards keep the wait
			// cursor until the last one leaves.
			int cPrev = Count();
			base.Allow(b);
			int cNow = Count();
			if (cPrev == 0 && cNow == 1)
			{
				// store away the current cursor and switch to the wait type
				this.cursLast = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor; ;
			}
			else if (cPrev == 1 && cNow == 0)
			{
				// restore the previous (i.e. original cursor)
				Cursor.Current = cursLast;
			}
		}
		// reps the currently forbidden locks, collapsing back to the original cursor if needed
		public override int Reset()
		{
			int cRet = base.Reset();
			// if nothing was found, the wait cursore was not altered
			if(cRet>0)
				Cursor.Current = cursLast;
			return cRet;
		}
	}
}
