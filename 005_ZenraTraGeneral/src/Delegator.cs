namespace ZenraTra.General
{
    using System;

    /// <summary>
    /// Runs delegates while a set of barriers is held forbidden, and returns any exception instead
    /// of throwing it.
    /// </summary>
    public class Delegator
    {
        // ---------------------------------------------
        // ----------------- No parameter, unreturning delegates ----------------- //
        // ---------------------------------------------
        // ------------------ No return, void param delegates ------------------ //
        public class Actor0
        {
            // ------------------ The original, each wrapped delegate has its own delegate typed item ------------------ //
            private Barrier [] abar = new Barrier[0];
            /// <summary>
            /// The empty default array means Run blocks nothing.
            /// </summary>
            private GenericAction0 act0 = null;

            public Actor0(GenericAction0 act0)
            {
                this.act0 = act0;
            }

            public Actor0(Barrier [] abar, GenericAction0 act0)
            {
                this.abar = abar;
                this.act0 = act0;
            }

            public Exception Run()
            {
                // Run returns null on success. A null act0 shows up as a returned
                // NullReferenceException, not as a throw.
                return Delegator.PerformAction0(this.abar, this.act0);
            }
        }

        // ---------------------------------------------
        // ---------------- No return delegates with one parameter ----------------- //
        public class Actor1<T>
        {
            // ------------------ The original, each wrapped delegate has its own delegate typed item ------------------ //
            private Barrier[] abar = new Barrier[0];
            private GenericAction1<T> actt = null;

            // ---------------------------------------------
            public Actor1(GenericAction1<T> actt)
            {
                this.actt = actt;
            }

            // ---------------------------------------------
            public Actor1(Barrier[] abar, GenericAction1<T> actt)
            {
                this.abar = abar;
                this.actt = actt;
            }

            // ---------------------------------------------
            public Exception Run(T t)
            {
                return PerformAction1<T>(this.abar, this.actt, t);
            }
        }

        // ---------------------------------------------
        // ---------------- No return delegates with two parameters ----------------- //
        public class Actor2<T, U>
        {
            // ------------------ The original, each wrapped delegate has its own delegate typed item ------------------ //
            private Barrier[] abar = new Barrier[0];
            private GenericAction2<T, U> actt = null;

            // ---------------------------------------------
            public Actor2(GenericAction2<T, U> actt)
            {
                this.actt = actt;
            }

            // ---------------------------------------------
            public Actor2(Barrier[] abar, GenericAction2<T, U> actt)
            {
                this.abar = abar;
                this.actt = actt;
            }

            // ---------------------------------------------
            public Exception Run(T t, U u)
            {
                return PerformAction2<T, U>(this.abar, this.actt, t, u);
            }
        }

        // ---------------------------------------------
        // ---------------- No return delegates with three parameters ----------------- //
        public class Actor3<T, U, V>
        {
            // ------------------ The original, each wrapped delegate has its own delegate typed item ------------------ //
            private Barrier[] abar = new Barrier[0];
            private GenericAction3<T, U, V> actt = null;

            // ---------------------------------------------
            public Actor3(GenericAction3<T, U, V> actt)
            {
                this.actt = actt;
            }

            // ---------------------------------------------
            public Actor3(Barrier[] abar, GenericAction3<T, U, V> actt)
            {
                this.abar = abar;
                this.actt = actt;
            }

            // ---------------------------------------------
            public Exception Run(T t, U u, V v)
            {
                return PerformAction3<T, U, V>(this.abar, this.actt, t, u, v);
            }
        }

        // ---------------------------------------------
        // ------------------ Main Entry Point: Performance Delegates --------------- //
        // ------------------ Analogous Delegator for a simple bar, 
        // ------------------ used to wrap a delegate so that bar is forbidden during the delegate call,
        // ------------------ and allowed again after the call ------------------ //
        // ------------------ Creating a barrier guard requires declaring two-identical delegate arguments, 
        // ------------------ one for IDisposable, one for the actor call, 
        // ------------------ wrapping it in using () - ugly - this is a solution ------------------ //

        // ---------------------------------------------
        // ------------------ Performance (Information) Delegates ------------------ //
        // ------------------ Here are some predefined delegate styles ------------------ //
        public delegate void GenericAction0();
        public delegate void GenericAction1<T>(T t);
        public delegate void GenericAction2<T, U>(T t, U u);
        public delegate void GenericAction3<T, U, V>(T t, U u, V v);

        // ---------------------------------------------
        // ------------------ Explanatory static utilies ------------------ //
        // ------------------> Exception traces carry InnerException: [arguments bad] ([file not found])... ------------------ //
        public static string ExtractMessages(Exception ex)
        {
            // Recursion nests inner messages in parentheses: "outer (middle (inner))".
            string sMsg = "";
            if (ex.InnerException != null)
            {
                sMsg = string.Format(" ({0})", ExtractMessages(ex.InnerException));
            }

            return string.Format("{0}{1}", ex.Message, sMsg);
        }

        // ---------------------------------------------
        // ---------------- Perform a no-paramater function, no return ----------------- //
        // ---------------- Delegator.PerformAction0(act); ----------------- //
        public static Exception PerformAction0(GenericAction0 act0)
        {
            // An empty barrier array keeps the single code path while blocking nothing.
            return PerformAction0(new Barrier[0], act0);
        }

        // ---------------------------------------------
        // ---------------- Perform a no-paramater function, no return ----------------- //
        // ---------------- Delegator.PerformAction0(act); ----------------- //
        public static Exception PerformAction0(Barrier[] abar, GenericAction0 act0)
        {
            // The barriers are released even when the action throws, because catching happens
            // inside the using block.
            Exception ex = null;

            // ------------ Lock any and all existing barriers
            using (BarrierGuardList bgl = new BarrierGuardList(abar))
            {
                try
                {
                    // The barriers are forbidden for the whole call, so the action itself sees
                    // Forbidden on them.
                    act0();
                }
                catch (Exception exCaught)
                {
                    // Every exception is caught and returned; callers must check the result, or
                    // failures pass unnoticed.
                    ex = exCaught;
                }
            }

            return ex;
        }

        // ---------------------------------------------
        // ---------------- Perform a one-paramater function, no return ----------------- //
        public static Exception PerformAction1<T>(GenericAction1<T> actt, T t)
        {
            return PerformAction1<T>(new Barrier[0], actt, t);
        }

        // ---------------------------------------------
        // ---------------- Perform a one-paramater function, no return ----------------- //
        public static Exception PerformAction1<T>(Barrier[] abar, GenericAction1<T> actt, T t)
        {
            // The same pattern as PerformAction0: release on exit, exception returned rather than
            // thrown.
            Exception ex = null;

            // ------------ Lock any and all existing barriers
            using (BarrierGuardList bgl = new BarrierGuardList(abar))
            {
                try
                {
                    actt(t);
                }
                catch (Exception exCaught)
                {
                    ex = exCaught;
                }
            }

            return ex;
        }

        // ---------------------------------------------
        // ---------------- Perform a two-paramater function, no return ----------------- //
        public static Exception PerformAction2<T, U>(GenericAction2<T, U> acttu, T t, U u)
        {
            return PerformAction2<T, U>(new Barrier[0], acttu, t, u);
        }

        // ---------------------------------------------
        // ---------------- Perform a two-paramater function, no return ----------------- //
        public static Exception PerformAction2<T, U>(Barrier[] abar, GenericAction2<T, U> acttu, T t, U u)
        {
            // The same pattern as PerformAction0: release on exit, exception returned rather than
            // thrown.
            Exception ex = null;

            // ------------ Lock any and all existing barriers
            using (BarrierGuardList bgl = new BarrierGuardList(abar))
            {
                try
                {
                    acttu(t, u);
                }
                catch (Exception exCaught)
                {
                    ex = exCaught;
                }
            }

            return ex;
        }

        // ---------------------------------------------
        // ---------------- Perform a three-paramater function, no return ----------------- //
        public static Exception PerformAction3<T, U, V>(GenericAction3<T, U, V> acttuv, T t, U u, V v)
        {
            return PerformAction3<T, U, V>(new Barrier[0], acttuv, t, u, v);
        }

        // ---------------------------------------------
        // ---------------- Perform a three-paramater function, no return ----------------- //
        public static Exception PerformAction3<T, U, V>(Barrier[] abar, GenericAction3<T, U, V> acttuv, T t, U u, V v)
        {
            // The same pattern as PerformAction0: release on exit, exception returned rather than
            // thrown.
            Exception ex = null;

            // ------------ Lock any and all existing barriers
            using (BarrierGuardList bgl = new BarrierGuardList(abar))
            {
                try
                {
                    acttuv(t, u, v);
                }
                catch (Exception exCaught)
                {
                    ex = exCaught;
                }
            }

            return ex;
        }
    }
}
