using System;
using System.Security.Principal;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using ZenraTra.General;
using ZenraTra.Config;

namespace ZenraTra.Forms
{
    /// <summary>
    /// This class is designed to be able to return two types of conditions:
    /// The type of the "main" interface and desired configuration.
    /// The program should follow the template:
    /// class MyProgram : GenericStart  { [constructor] : base(arg) ... }
    /// 
    /// This class should be addressed as a singleton or static
    /// </summary>
    public class GenericStart<MFORM, CFG> 
        where MFORM : Form, new()
        where CFG : ConfigurationBase, new()
    {
        /// <summary>
        /// Statics are per closed generic type, so each MFORM/CFG pairing has its own singleton.
        /// </summary>
        private static GenericStart<MFORM, CFG> _Instance = null;
        public static GenericStart<MFORM, CFG> Instance 
        { 
            get => _Instance; 
            set
            {
                // Assignment is allowed once. Constructing a second GenericStart of the same type
                // arguments throws here.
                if (_Instance != null) throw new ApplicationException("GenericStart: attempt to create multiple instances");
                _Instance = value;
            }
        }

        /// <summary>
        /// Constructs a singleton generic start
        /// </summary>
        /// <param name="asArgs"></param>
        public GenericStart(string[] asArgs)
        {
            // This runs before any other field is set, so a rejected second construction leaves no
            // partial state.
            Instance = this;
            RestartRequested = RequireSingleInstance = false;
            TheMainForm = null;
            // The arguments are copied into a new list. A null array throws ArgumentNullException.
            Arguments = new List<string>(asArgs);
        }

        /// <summary>
        /// Placeholder that should be code dependent (and never checked into source
        /// control, please).
        /// </summary>
        public static bool IsTestingMode
        {
            get
            {
                return false;   // NEVER CHECK THIS IN AS TRUE
            }
        }

        /// <summary>
        /// Returns a barrier callback for placement in a C# "using" structure
        /// to set the cursor to a daisy and restoring when reset.
        /// User: using (GenericStart.CursorGuard()) { /* different cursor in here */}
        /// </summary>
        /// <returns>Guard object.</returns>
        private static WaitCursorBarrier CursorBarrier
        {
            get
            {
                return WaitCursorBarrier.Instance;
            }
        }
        /// <summary>
        /// Returns a new guard on each call, all wrapping the one shared WaitCursorBarrier.
        /// </summary>
        public static BarrierGuard CursorGuard()
        {
            return new BarrierGuard(CursorBarrier);
        }

        /// <summary>
        /// Ask a Yes/No question with forms
        /// </summary>
        /// <param name="sQuestion"></param>
        /// <param name="sCaption"></param>
        /// <returns></returns>
        public static bool YesNoQuestion(string sQuestion, string sCaption)
        {
            var dr = MessageBox.Show(sQuestion, sCaption, MessageBoxButtons.YesNo);
            return dr == DialogResult.Yes;
        }

        /// <summary>
        /// Ask a Yes/No/Cancel question with forms
        /// </summary>
        /// <param name="sQuestion"></param>
        /// <param name="sCaption"></param>
        /// <returns></returns>
        public static DialogResult YesNoCancelQuestion(string sQuestion, string sCaption)
        {
            return MessageBox.Show(sQuestion, sCaption, MessageBoxButtons.YesNoCancel);
        }

        /// <summary>
        /// Returns the user displayable and descriptive name of the assembly.
        /// </summary>
        /// <returns></returns>
        public string GetAssemblyName()
        {
            // GetExecutingAssembly is the assembly holding this code, which may not be the
            // application's entry assembly.
            AssemblyName an = Assembly.GetExecutingAssembly().GetName();
            string sResult = String.Format("{0} {1}", an.Name, an.Version);
            return sResult;
        }

        /// <summary>
        /// Gets the assembly version as a string, marked as a debug build.
        /// </summary>
        /// <returns></returns>
        public string GetAssemblyVersion()
        {
            AssemblyName an = Assembly.GetExecutingAssembly().GetName();
            string sResult = GetVersion(an) + " (Debug)";
            return sResult;
        }

        /// <summary>
        /// Returns the version for any assembly
        /// </summary>
        /// <param name="an"></param>
        /// <returns></returns>
        public string GetVersion(AssemblyName an)
        {
            string sResult = an.Version.ToString();
            return sResult;

        }

        /// <summary>
        /// Gets the assembly version as in instantiated assembly object. 
        /// </summary>
        /// <param name="asm"></param>
        /// <returns></returns>
        public string GetAssemblyVersion(Assembly asm)
        {
            string sResult = GetVersion(asm.GetName());
            return sResult;
        }

        /// <summary>
        /// Gets the version of the assembly from the given type.
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public string GetAssemblyVersion(Type t)
        {
            AssemblyName an = Assembly.GetAssembly(t).GetName();
            string sResult = GetVersion(an);
            return sResult;
        }

        /// <summary>
        /// Returns the names of the things that we depend on.
        /// </summary>
        /// <returns></returns>
        public AssemblyName[] GetDependencyNames()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            AssemblyName[] dependencies = asm.GetReferencedAssemblies();
            return dependencies;
        }

        /// <summary>
        /// Returns true if the current user is in the administrator role
        /// </summary>
        public static bool IsAdministrator()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            bool isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
            return isAdmin;
        }

        /// <summary>
        /// Verifies that there is only one instance of the application
        /// This means that the resource files must be incorporated
        /// into the application as well
        /// </summary>
        /// <returns>true if this is an allowable instance</returns>
        public bool VerifySingleInstance()
        {
            // If another copy is detected, the user decides. Answering Yes lets this copy run
            // anyway.
            bool bok = SingleInstanceHelper.VerifySingleInstance();
            if (!bok)
                bok = YesNoQuestion
                    ("This program is already running.  Continue anyway?", 
                     "Application Already Running");
            return bok;
        }



        /// <summary>
        /// All Data involving the Configuration should be in the following way:
        /// </summary>
        public CFG CurrentConfiguration
        {
            get => ConfigurationHolder<CFG>.TheConfiguration;
        }

        /// <summary>
        /// Performs an attempt to read the configuration from environmentally
        /// based configuration locations.  Stores the results to the statically
        /// known CurrentConfiguration.
        /// </summary>
        public void LoadConfiguration()
        {
            ConfigurationHolder<CFG>.LoadConfiguration();
        }

        /// <summary>
        /// Stores the given configuration to environmentally determined
        /// locations.  If data cannot be stored, this is manifested as
        /// an exception.
        /// </summary>
        /// 
        public bool SaveConfiguration(out string sMsg)
        {
            sMsg = null;
            bool result = ConfigurationHolder<CFG>.SaveConfiguration(out sMsg);
            return result;
        }

        /// <summary>
        /// Returns true iff the application has a data configuration already
        /// </summary>
        /// <returns></returns>
        public bool HasConfiguration()
        {
            return CurrentConfiguration != null;
        }

        /// <summary>
        /// Displays the exception data.
        /// </summary>
        /// <param name="ex"></param>
        private void ShowExceptionDialog(Exception ex)
        {
            string sName = string.Format("{0}", GetAssemblyName());

            // A form shown with ShowDialog is not disposed when it closes, so the using block
            // releases it.
            using (var ofrm = new FormException(sName, ex))
            {
                ofrm.ShowDialog();
            }
        }

        /// <summary>
        /// The parsed arguments with which the program was called
        /// </summary>
        public List<string> Arguments { get; private set; }

        /// <summary>
        /// The main form constructed in the run.
        /// This acts like a singleton as well
        /// </summary>
        public MFORM TheMainForm { get; private set; }

        /// <summary>
        /// This is true if the Main() routine should be allowed only one instance
        /// </summary>
        public bool RequireSingleInstance { get; set; }

        /// <summary>
        /// Set to true if the application has been asked to restart
        /// </summary>
        public bool RestartRequested { get; set; }

        /// <summary>
        /// This is where execution actually takes place.
        /// </summary>
        /// <returns></returns>
        public int PseudoMain()
        {
            int retval = 0;

            // These three calls must come before any window is created, or WinForms throws
            // InvalidOperationException. ThrowException makes UI-thread exceptions leave
            // Application.Run and reach the catch below.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                // This is cleared at the start of each run, so only a request made during this run
                // triggers a restart.
                RestartRequested = false;
                if (!RequireSingleInstance || VerifySingleInstance())
                {
                    // The form is built inside the try, so a failing constructor is reported
                    // through the dialog and gives return code 3.
                    TheMainForm = new MFORM();

                    OnBeforeRun();

                    Application.Run(TheMainForm);

                    // Restart closes this run and starts a new copy. OnAfterRun still executes
                    // afterwards.
                    if (RestartRequested) Application.Restart();

                    OnAfterRun();

                    retval = 0;
                }
                else
                {
                    // A return of 1 means the user declined to run a second copy. 0 means the form
                    // ran, and 3 means an exception was caught.
                    retval = 1;
                }
            }
            catch (Exception exRun)
            {
                // The dialog is shown before the ExceptionThrown hook. TheMainForm is still
                // assigned while the hook runs, because disposal waits for finally.
                ShowExceptionDialog(exRun);
                ExceptionThrown(exRun);
                Application.Exit();

                retval = 3;
            }
            finally
            {
                // The main form is disposed on every path and the property is cleared, so nothing
                // sees a disposed form afterwards.
                if (TheMainForm != null)
                {
                    TheMainForm.Dispose();
                    TheMainForm = null;
                }
            }
            return retval;
        }

        /// <summary>
        /// This routine is not always called, but is called by default.
        /// It should be overridden to allow access to the main form or
        /// so on.
        /// </summary>
        protected virtual void ExceptionThrown(Exception ex)
        {}

        /// <summary>
        /// This routine is called after the main form object has been
        /// constructed and just before the run statement is actually invoked.
        /// Optional.
        /// </summary>
        protected virtual void OnBeforeRun() { }

        /// <summary>
        /// This routine is called after the form has returned from its run 
        /// but before any clean up or any placement of any other dialog boxes or so on.
        /// Optional.
        /// 
        /// The derived implementation should "carry this with itself"
        /// </summary>
        protected virtual void OnAfterRun() { }
    }
}
