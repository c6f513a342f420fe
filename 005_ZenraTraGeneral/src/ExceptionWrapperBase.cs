using System;
using System.Linq;

namespace ZenraTra.General
{
    /// <summary>
    /// Runs an action or function, catching any Exception it throws so that it
    /// can be examined afterwards, optionally holding Barriers while it runs and
    /// reporting errors through MessageBox.
    /// </summary>
    public abstract class ExceptionWrapperBase
    {
        #region constructor

        /// <summary>
        /// Details of any Exception that occurred will be available from "Exception" property.
        /// </summary>
        /// <param name="bAutomaticError">= true, so call MessageBox on error</param>
        /// <param name="sCaption">What to call any error</param>
        public ExceptionWrapperBase(bool bAutomaticError = true, string sCaption = null)
        {
            // Each instance holds one outcome: Exception is never cleared between runs, so a
            // failure stays in place after a later successful run.
            Exception = null;

            Barriers = null;
            BarrierList = null;

            AutomaticError = bAutomaticError;
            ErrorCaption = sCaption != null ? sCaption : "Exception Occurred";
        }

        /// <summary>
        /// Details of any Exception that occurred will be available from "Exception" property.
        /// </summary>
        /// <param name="abar">set Barrier list appropriately for the operation bing undertaken</param>
        /// <param name="bAutomaticError">= true, so call MessageBox on error</param>
        /// <param name="sCaption">What to call any error</param>
        public ExceptionWrapperBase(Barrier[] abar, bool bAutomaticError = true, string sCaption = null)
            : this(bAutomaticError, sCaption)
        {
            Barriers = abar;
        }

        #endregion

        #region Public Framework for defining an action

        /// <summary>
        /// Public access to exception that might have occurred
        /// </summary>
        public Exception Exception { get; internal set; }
        public bool Success { get { return Exception == null; } }

        /// <summary>
        /// What message shall be displayed if the practitioner/programmer wants
        /// us to be "loud" about errors.
        /// </summary>
        public string ErrorCaption { get; set; }
        public bool AutomaticError { get; set; }

        /// <summary>
        /// Some number of barriers that ought to be constructed (?) while we do this job!
        /// In other words, indicate what resources and memory fundamentally control in
        /// this operation.
        /// </summary>
        public Barrier[] Barriers { get; set; }
        protected BarrierGuardList BarrierList { get; set; }

        protected virtual void Start()
        {
            // Guards are built before the action runs and disposed in Finish, so the barriers are
            // held only while it runs.
            BarrierList = Barriers != null ? new BarrierGuardList(Barriers) : null;
        }
        protected virtual void Finish()
        {
            if (BarrierList != null)
            {
                // This runs before the message box so the barriers are not held while the user
                // reads it.
                BarrierList.Dispose();
                BarrierList = null;
            }

            // Errors are reported only after barriers are released, and only when AutomaticError
            // is set.
            if (AutomaticError && !Success)
                MessageBox(ErrorCaption);
        }

        /// <summary>
        /// Firstly, run the action that this object calls us to run.
        /// If there is an exception, take notice of and reflect it.
        /// </summary>
        /// <param name="act"></param>
        public void RunAction(Action act)
        {
            Start();
            try
            {
                act();
            }
            catch (Exception x)
            {
                Exception = x;
            }
            Finish();
        }

        public void RunAction<T1>(Action<T1> act, T1 t1)
        {
            Start();
            try
            {
                act(t1);
            }
            catch (Exception x)
            {
                Exception = x;
            }
            Finish();
        }

        public delegate void InOutAction<T1, T2>(T1 a, out T2 b);

        public void RunAction<T1, T2>(InOutAction<T1,T2> act, T1 a, out T2 b)
        {
            Start();
            // The out value is set before the call so it is defined even when the action throws
            // before assigning it.
            b = default(T2);
            try
            {
                act(a, out b);
            }
            catch (Exception x)
            {
                Exception = x;
            }
            Finish();
        }

        public TResult RunFunction<TResult>(Func<TResult> fun)
        {
            Start();
            // When the function throws, the caller gets default(TResult) and has to check Success
            // to tell it from a real result.
            TResult tvret = default(TResult);
            try
            {
                tvret = fun();
            }
            catch (Exception x)
            {
                Exception = x;
            }
            Finish();
            return tvret;
        }

        public TResult RunFunction<T1, TResult>(Func<T1, TResult> fun, T1 t1)
        {
            Start();
            TResult tvret = default(TResult);
            try
            {
                tvret = fun(t1);
            }
            catch (Exception x)
            {
                Exception = x;
            }
            Finish();
            return tvret;
        }

        public TResult RunFunction<T1, T2, TResult>(Func<T1, T2, TResult> fun, T1 t1, T2 t2)
        {
            Start();
            TResult tvret = default(TResult);
            try
            {
                tvret = fun(t1, t2);
            }
            catch (Exception x)
            {
                Exception = x;
            }
            Finish();
            return tvret;
        }

        public delegate TResult InOutFunction<T1, T2, TResult>(T1 a, out T2 b);

        public TResult RunFunction<T1, T2, TResult>(InOutFunction<T1, T2, TResult> fun, T1 t1, out T2 t2)
        {
            t2 = default(T2);
            Start();
            TResult tvret = default(TResult);
            try
            {
                tvret = fun(t1, out t2);
            }
            catch (Exception x)
            {
                Exception = x;
            }
            Finish();
            return tvret;
        }

        public delegate TResult InInOutFunction<T1, T2, T3, TResult>(T1 a, T2 b, out T3 c);

        public TResult RunFunction<T1, T2, T3, TResult>(InInOutFunction<T1, T2, T3, TResult> fun, T1 t1, T2 t2, out T3 t3)
        {
            t3 = default(T3);
            Start();
            TResult tvret = default(TResult);
            try
            {
                tvret = fun(t1, t2, out t3);
            }
            catch (Exception x)
            {
                Exception = x;
            }
            Finish();
            return tvret;
        }

        #endregion

        public string ExceptionMessage
        {
            get
            {
                // Uses an empty string when there is no error, so the result is never null.
                return Exception == null ? String.Empty : FormatableException.ExtractMessages(Exception);
            }
        }
        /// <summary>
        /// Examine the caller's enforcement preferences and present the user the
        /// opportunity to proceed or not.
        /// </summary>
        /// <param name="sCaption">Truly optional</param>
        public abstract void MessageBox(string sCaption);
    }
}
