namespace ZenraTra.General
{
    using System.Collections.Generic;

    // ---------------------------------------------
    // ---------- Purpose: Lifo tallied blocks whose use can be linqed -------------- //
    // -------------------- they are allow'd and reset'd numerically Last-In-First-Out ---------------------- //
    public class Barrier
    {
        // ---------------------------------------------
        // ----------- This state, allowed or not, is characterized by the number of block tallies ------------ //
        // -----------------------------> -> 0 is the only allowance state ------------- //
        private int cBlock = 0;

        // ---------------------------------------------
        public Barrier()
        {
        }

        // ---------------------------------------------
        public Barrier(int iInitialCount)
        {
            // A positive start count creates the barrier already forbidden, needing that many
            // Allow(true) calls to open it.
            cBlock = iInitialCount;
        }

        // ---------------------------------------------
        public virtual void Allow(bool b)
        {
            // ----------- True => -1, False => 1
            cBlock += (b ? -1 : 1);
            // Clamping at zero stops extra releases from building credit. Without it, a later
            // block would not forbid.
            if (cBlock < 0) cBlock = 0;
        }

        // ---------------------------------------------
        public bool Allowed
        {
            // Any positive count forbids. This class has no locking, so counts are not safe to
            // change from several threads.
            get { return (cBlock == 0); }
        }

        // ---------------------------------------------
        public bool Forbidden
        {
            get { return !Allowed; }
        }

        // ---------------------------------------------
        public virtual int Reset()
        {
            int cBlockOrig = cBlock;
            // Reset drops all nested blocks at once and returns how many were outstanding.
            cBlock = 0;
            return cBlockOrig;
        }

        // ---------------------------------------------
        public int Count()
        {
            return cBlock;
        }

        // ---------------------------------------------
        // ------------------ Utility, whether all barriers are allowed ------------------ //
        public static bool AllAllowed(params Barrier [] abar)
        {
            // Throws on a null element. An empty array counts as all allowed.
            foreach (Barrier bar in abar)
            {
                if (!bar.Allowed) return false;
            }
            return true;
        }

        // ---------------------------------------------
        public static bool AnyForbidden(params Barrier[] abar)
        {
            return !AllAllowed(abar);
        }
    } // end of class Barrier

    // ---------------------------------------------
    // ------------ Simple IDisposable, one-barrier guard --------- //
    public class BarrierGuard : System.IDisposable
    {
        // ---------------------------------------------
        private Barrier bar = null;

        // ---------------------------------------------
        public BarrierGuard(Barrier bar)
        {
            this.bar = bar;
            // A null barrier throws NullReferenceException here. Dispose then releases exactly the
            // one block taken.
            this.bar.Allow(false);
        }

        // ---------------------------------------------
        public void Dispose()
        {
            if (bar != null) bar.Allow(true);
            // Clearing the field makes a second Dispose a no-op, so it cannot over-release.
            bar = null;
        }
    }

    // ---------------------------------------------
    public class BarrierGuardList : System.IDisposable
    {
        // ---------------------------------------------
        // ---------------- This is a list of independent barriers, so rather than using one of those below, use this ----------------- //
        // ----------------------------> they all act as LIFO guards, so that they all must be allowed for 'allowance' to be set at the end ----------- //
        private Barrier [] abar = null;

        /// <summary>
        /// The list is copied, so later changes to it do not affect which barriers get released.
        /// </summary>
        public BarrierGuardList(List<Barrier> lbar)
        {
            abar = new Barrier[lbar.Count];
            for (int c = 0; c < lbar.Count; c++)
            {
                abar[c] = lbar[c];
            }
            
            Acquire();
        }

        public BarrierGuardList(Barrier[] abar)
        {
            // The caller's array is kept by reference. Changing it before disposal changes what
            // Release unblocks.
            this.abar = abar;
            Acquire();
        }

        public BarrierGuardList(Barrier bar)
        {
            abar = new Barrier[1];
            abar[0] = bar;
            Acquire();
        }

        protected void Acquire()
        {
            // ---------- Lock every barrier, first to last
            for (int c = 0; c < abar.Length; c++)
            {
                Barrier bar = abar[c];
                // If a barrier in the middle throws, the earlier ones stay blocked, and the
                // constructor fails without a guard to dispose.
                bar.Allow(false);
            }
        }

        // ---------------------------------------------
        protected void Release()
        {
            // Release goes in reverse order. With BracketBarrier, the end callbacks then fire in
            // the opposite order of the begin callbacks.
            int c = abar.Length;

            // ---------- Carefully unlock every barrier, last to first
            while (--c >= 0)
            {
                Barrier bar = abar[c];
                bar.Allow(true);
            }
        }

        // ---------------------------------------------
        public void Dispose()
        {
            // Unlike BarrierGuard, this has no disposed flag; disposing twice releases twice,
            // though the clamp at zero limits the effect.
            Release();
        }
    }

    // ---------------------------------------------
    public class BracketBarrier : Barrier
    {
        // ---------------------------------------------
        // ------------- Delegates used for bracket events ------------ //
        // ------------ A BracketBarrier is more verbose in its locking and unlocking options ------------- //
        // -----------------> it can bracket an event in a user-supplied |{| and |}|, global or local -------------- //

        // ---------------------------------------------
        public delegate void DlgBegin();
        public delegate void DlgEnd();
        protected DlgBegin dbu = null;
        protected DlgEnd deu = null;

        // ---------------------------------------------
        public BracketBarrier(DlgBegin dbu, DlgEnd deu)
        {
            this.dbu = dbu;
            this.deu = deu;
        }

        // ---------------------------------------------
        public BracketBarrier()
        {
        }

        // ---------------------------------------------
        public override void Allow(bool b)
        {
            // Only the 0 to 1 and 1 to 0 transitions fire callbacks, so nested blocks do not
            // repeat begin or end.
            int iCountPrior = Count();
            base.Allow(b);

            int iCountPost = Count();

            // A barrier constructed with a count above zero never saw a begin. Its final release,
            // from 1 to 0, still calls the end delegate.
            if (iCountPrior == 0 && iCountPost == 1)
            {
                if (dbu != null) dbu();
            }
            else if (iCountPrior == 1 && iCountPost == 0)
            {
                if (deu != null) deu();
            }
        }

        // ---------------------------------------------
        public override int Reset()
        {
            // Reset from any positive count fires the end delegate once, matching the single begin
            // from the first block.
            int iCountPrior = base.Reset();

            // --------------- This was Allowed at one level or another, so close it if needed
            if (iCountPrior > 0 && deu != null) deu();

            return iCountPrior;
        }

    }
}
