using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ZenraTra.General;

using Microsoft.Win32;

namespace ZenraTra.Forms
{
	/// <summary>
	/// A central class that maintains all barrier objects for a given form or application; barriers
	/// can be retrieved by name
	/// </summary>
	public class BarrierManager
	{
		// each barrier is indepdently allowable or not
		public class EntryPair: Tuple<EGuard, Barrier>
		{
			public EntryPair(EGuard egd, Barrier bar): base(egd,bar)
			{
			}
		}
		/// <summary>
		/// One Barrier per single flag; keys are never combined flags.
		/// </summary>
		protected Dictionary<EGuard, Barrier> dictBarrier = new Dictionary<EGuard, Barrier>();
		public BarrierManager()
		{
			Initialize();
		}
		public BarrierManager(IEnumerable<EntryPair> epairs)
		{
			// Caller-supplied barriers are added first, so Initialize does not replace them; a
			// duplicate key throws ArgumentException.
			foreach (EntryPair ep in epairs)
				dictBarrier.Add(ep.Item1, ep.Item2);
			Initialize();
		}
		protected void Initialize()
		{
			// Only non-user guards are created automatically; user-defined ones exist only when
			// the caller supplies them.
			foreach (BarrierManager.EGuard egd in ActiveGuardEnumerator(false))
				if (!this.Barriers.ContainsKey(egd)) 
					Barriers.Add(egd, MakeBarrier(egd));
		}
		// for a long time, each event handler that wanted to guard against entry would maintain its own boolean
		//  field to control entry; this enum adds the possible of guards for any possible context or purposes
		[Flags]
		public enum EGuard
		{
			None = 0,
			WaitCursor = 1,

			// some named context aware guards that include all documented events
			SelfEvent = 0x2,
			FormEvent = 0x4,
			Timer = 0x8,
			Modals = 0x10,

			// these represent a user definable barrier built using the names below
			UserDefined1 = 0x20,
			FirstUserDefined = UserDefined1,
			UserDefined2 = 0x40,
			UserDefined3 = 0x80,
			UserDefined4 = 0x100,
			UserDefined5 = 0x200,
			UserDefined6 = 0x400,
			LastUserDefined = UserDefined6,
		};
		public Dictionary<EGuard, Barrier> Barriers
		{
			get { return dictBarrier; }
		}
		/// <summary>
		/// reset all existing (hence the 0) barriers to the allowed state; and return how many resets
		/// were actual lifted; exclude barries specified by the parameter
		/// </summary>
		/// <returns></returns>
		public int ResetBarriers(EGuard egdAvoid = EGuard.None)
		{
			int cRet = 0;
			foreach (KeyValuePair<EGuard, Barrier> pr in Barriers)
			{
				// A barrier is skipped if its flag overlaps egdAvoid.
				if (((int)egdAvoid & (int)pr.Key) > 0) 
					continue;
				cRet += pr.Value.Reset();
			}
			return cRet;
		}
		// return the barrier specified by the egd (or null if that barrier does not exist)
		public Barrier Get(EGuard egd)
		{
			return Barriers.ContainsKey(egd) ? Barriers[egd] : null;
		}
		// given a set of barrier enums, return a list of the found barriers
		public List<Barrier> GuardList(EGuard egd)
		{
			EGuard egd2 = EGuard.None;
			List<Barrier> lstRet = new List<Barrier>();
			foreach (KeyValuePair<EGuard, Barrier> pr in Barriers)
			{
				// Every bit requested must match a present barrier, otherwise the check below
				// throws, e.g. asking for UserDefined2 that was never supplied.
				if ((pr.Key & egd) == 0) continue;
				lstRet.Add(pr.Value);
				egd2 |= pr.Key;
			}
			if (egd2 != egd)
				throw new ApplicationException("BarrierManager: unknown barrier requested");
			return lstRet;
		}
		/// <summary>
		/// given a set of barrier enums, return a protective set the barriers
		/// </summary>
		/// <param name="egd"></param>
		/// <returns></returns>
		public BarrierGuardList GuardSet(EGuard egd)
		{
			return new BarrierGuardList(GuardList(egd));
		}
		/// <summary>
		/// given a single EGuard enum, return a protecting barrier object
		/// </summary>
		/// <param name="egd"></param>
		/// <returns></returns>
		public BarrierGuard Guard(EGuard egd)
		{
			return Barriers.ContainsKey(egd) ? new BarrierGuard(Barriers[egd]) : null;
		}
		/// <summary>
		/// given one or more barrier enums, return tue if all specified barriers are allowed access; return
		/// false otherwise
		/// </summary>
		/// <param name="egd"></param>
		/// <returns></returns>
		public bool Allowed(EGuard egd)
		{
			foreach (EGuard e in ActiveGuardEnumerator(true))
			{
				if ((egd & e) == 0) continue;
				// Walks user-defined flags too, so asking about one that was not supplied throws
				// KeyNotFoundException rather than returning true.
				if (Barriers[e].Forbidden)
					return false;
			}
			return true;
		}
		/// <summary>
		/// inverse of Allowed
		/// </summary>
		/// <param name="egd"></param>
		/// <returns></returns>
		public bool Forbidden(EGuard egd)
		{
			return !Allowed(egd);
		}

		public delegate Barrier BarrierFactory();
		protected static Dictionary<EGuard, BarrierFactory> Factories = null;
		protected static Barrier MakeNormalBarrier() { return new Barrier(); }
		/// <summary>
		/// Every manager shares the one WaitCursorBarrier, so its count reflects guards from all
		/// forms.
		/// </summary>
		protected static Barrier MakeWaitCursorBarrier() { return WaitCursorBarrier.Instance; }
		protected class FactoryPair: Tuple<EGuard, BarrierFactory>
		{
			public FactoryPair(EGuard egd, BarrierFactory barf): base(egd, barf) { }
		}
		static BarrierManager()
		{
			// the ones with special behaviour
			FactoryPair[] afpair = new FactoryPair[]
			{
				// wait cursor barrier
				new FactoryPair(EGuard.WaitCursor, MakeWaitCursorBarrier),
			};
			Dictionary <EGuard, BarrierFactory> dictSpecific = new Dictionary<EGuard, BarrierFactory>();
			foreach (FactoryPair fpr in afpair)
				dictSpecific.Add(fpr.Item1, fpr.Item2);
			// for each active barrier (some are reserved for future expansion)
			Factories = new Dictionary<EGuard, BarrierFactory>();
			// Factories are built for non-user guards only, so MakeBarrier cannot make a
			// user-defined barrier.
			foreach (EGuard egd in ActiveGuardEnumerator())
			{
				// find and add a barrier factory to the dictionary for the given barrier; if there are no
				// known or special circumstances, we can just use a normal barrier factory
				BarrierFactory barfactory = dictSpecific.ContainsKey(egd) ? dictSpecific[egd] : MakeNormalBarrier;
				Factories.Add(egd, barfactory);
			}
		}
		protected static Barrier MakeBarrier(BarrierManager.EGuard egd)
		{
			return Factories[egd].Invoke();
		}
		// which barriers are currently active (some are reserved for future expansion) and which ones should be enumerated
		// for normal purposes (some barriers are actual composites of other barriers - and so should not by the items
		// normally enumerated here)
		protected static IEnumerable<EGuard> ActiveGuardEnumerator(bool bUser = false)
		{
			// any valid enum in the EGuard (i.e. those flags that allow barriers to be procured) are legit
			//  barriers that to active;  however only those barriers that correspond directly to a Barrier object
			//  are returned; a barrier may be a composite of several simple barriers;
			foreach (EGuard egd in Enum.GetValues(typeof(EGuard)))
			{
				// exclude None (noone-barriers are bogus)
				if (egd == EGuard.None) 
					continue;
				// exclude user defined barriers?
				if (!bUser && ((int)egd >= (int)EGuard.FirstUserDefined) && ((int)egd <= (int)EGuard.LastUserDefined))
					continue;
				yield return egd;
			}
		}
	}
}
