namespace DataWallet2
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Security.Principal;
  using System.Windows.Forms;

  using ZenraTra;
  using ZenraTra.Config;
  using ZenraTra.Forms;
  using ZenraTra.General;

  using WinFormsApp = System.Windows.Forms.Application;

  /// <summary>
  /// DataWallet2Main - Main class connecting all the classes that implement 
  /// DataWallet2.
  /// </summary>
  internal static class DataWallet2Main
  {

    #region Public properties

    /// <summary>
    /// Gets or sets the current configuration.
    /// </summary>
    public static Configurator CurrentConfiguration { get; set; }

    /// <summary>
    /// Gets or sets the main form.
    /// </summary>
    public static FormDataWallet2 MainForm { get; set; }

    /// <summary>
    /// Gets or sets the command line arguments.
    /// </summary>
    public static String[] CommandLineArguments { get; set; }

    /// <summary>
    /// Gets a value indicating whether we have administrator privilege. Only
    /// if we have this privilege will we bother with trying to use the registry.
    /// </summary>
    public static Boolean HaveAdministratorPrivilege
    {
      // Stays false until Main checks the role, so anything reading it earlier sees false.
      get;
      private set;
    }

    /// <summary>
    /// Gets a value indicating whether excel is installed.
    /// </summary>
    public static Boolean IsExcelInstalled
    {
      // Evaluated once in the static constructor by looking up the Excel ProgID, so an install
      // made while the app runs is not seen.
      get;
      private set;
    }

    /// <summary>
    /// Gets the option string for registering the document hooks.
    /// </summary>
    public static String OptionRegister
    {
      // Must differ from OptionDeregister and OptionNoMessages, since each is found by exact match
      // in the same argument list.
      get
      {
        // Matched only as a whole argument with exact, case-sensitive comparison. Since it starts
        // with '-', it is forwarded unchanged to a running copy.
        return "-r";
      }
    }

    /// <summary>
    /// Gets the option string for deregistering the document hooks.
    /// </summary>
    public static String OptionDeregister
    {
      get
      {
        // If both -r and -d are given, -r wins, because it is checked first.
        return "-d";
      }
    }

    /// <summary>
    /// Gets the option string for disabling message boxes when used in tandem with
    /// a registration option.
    /// </summary>
    public static String OptionNoMessages
    {
      get
      {
        // Only read when -r or -d is also present and the user is an administrator.
        return "-n";
      }
    }

    /// <summary>
    /// Does this run in Testing mode? If we have a configuration, we return the setting
    /// of there. Otherwise, we look the registry of via the command line.
    /// </summary>
    public static Boolean Testing
    {
      get
      {
        // We have a current configuration.
        if (CurrentConfiguration != null)
        {
          // Once a configuration is loaded, its flag decides. Before that, IsTestingSet is used,
          // and it always returns false.
          return CurrentConfiguration.TestingMode;
        }

        // Return the current state in the registry.
        return IsTestingSet();
      }
    }

    /// <summary>
    /// Gets the MXP facilitating running a single instance of the application.
    /// </summary>
    public static MXPBasic Mutexor
    {
      // Main disposes this and sets it to null when it finishes, so it is null after Main returns.
      get;
      set;
    }

    /// <summary>
    /// Gets the cursor barrier (wait cursor) for this application.
    /// </summary>
    private static WaitCursorBarrier CursorBarrier
    {
      // Every guard from CursorGuard shares this one instance.
      get
      {
        // Return the singleton instance.
        return WaitCursorBarrier.Instance;
      }
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Puts up a yes/no question and returns true if the user presses yes.
    /// </summary>
    /// <param name="sQuestion">Question to put up on the user.</param>
    /// <param name="sCaption">Caption for the message box.</param>
    /// <returns>True for yes, false otherwise.</returns>
    public static Boolean YesNoQuestion(String sQuestion, String sCaption)
    {
      // Wall to wall, messages.
      return MessageBox.Show(sQuestion,
                             sCaption,
                             MessageBoxButtons.YesNo) == DialogResult.Yes;
    }

    /// <summary>
    /// Loads the configuration (at the startup).
    /// </summary>
    public static void LoadConfiguration()
    {
      // We already have the current configuration.
      if (CurrentConfiguration != null)
      {
        // Loading happens only once. Later calls keep the existing instance, so a reload needs
        // CurrentConfiguration set to null first.
        return;
      }

      // Load the configurator - creating it if need be.
      CurrentConfiguration = Configurator.Load();
    }

    /// <summary>
    /// Save the current configuration. If there is no configuration, we return false.
    /// </summary>
    /// <param name="sMsg">(Out) A message from this call (is not<c>null</c> if a problem was detected).</param>
    /// <returns>True if the configuration was saved, false otherwise.</returns>
    public static Boolean SaveConfiguration(out String sMsg)
    {
      // Default message.
      sMsg = null;

      // This really shouldn't happen.
      if (CurrentConfiguration == null)
      {
        // sMsg stays null on this path, so false together with a null message means there was no
        // configuration.
        return false;
      }

      // Mark that this is no longer the initial configuration.
      CurrentConfiguration.IsInitialConfiguration = false;

      // Call the serialize class/object to save the current configuration.
      return CurrentConfiguration.Save(out sMsg);
    }

    /// <summary>
    /// Generates an initial password.
    /// </summary>
    /// <returns>Password generated.</returns>
    public static String GeneratePassword()
    {
      // Get the initial password.
      return PasswordGenerator.Password();
    }

    /// <summary>
    /// Gets a cursor guard (holding the cursor barrier).
    /// </summary>
    /// <returns>Barrier guard using the cursor barrier.</returns>
    public static BarrierGuard CursorGuard()
    {
      // Instantiate with the cursor barrier.
      return new BarrierGuard(CursorBarrier);
    }
    #endregion
    #region Constructor, Finalizer

    /// <summary>
    /// Initializes static members of the <see cref="DataWallet2Main"/> class. Here we set up static
    /// variables for use.
    /// </summary>
    static DataWallet2Main()
    {
      // Initially, we don't have a currrent configuration.
      CurrentConfiguration = null;

      // No main form at this time.
      MainForm = null;

      // Default arguments.
      CommandLineArguments = new String[0];

      // Default value. If we return true, we will try to use the registry.
      HaveAdministratorPrivilege = false;

      // Do we have excel installed on this machine?
      IsExcelInstalled = ExcelInstalled();

      // Set the version level match requirement for serialization.
      UtilitySerializer.VersionLevelMatchRequirement = UtilitySerializer.EVersionLevel.Major;
    }
    #endregion
    #region Private methods

    /// <summary>
    /// Shows the exception dialog for the unhandled exception that occurs.
    /// </summary>
    /// <param name="ex">Exception detected that needs service.</param>
    private static void ShowExceptionDialog(Exception ex)
    {
      // See if we can do something with this exception.
      try
      {
        // Form exception to be shown to use what has happened.
        using (FormException fem = new FormException(String.Format("{0}", AssemblyHelper.GetAssemblyName())
                                                     , ex))
        {
          // Show our dialog.
          fem.ShowDialog();
        }
      }
      catch (Exception)
      {
        // Ignore.
      }
    }

    /// <summary>
    /// Check whether the current user has administrator privilege. We only do this,
    /// because we want to register the DataWallet2 app as associated with the xlsm etc
    /// files.
    /// </summary>
    /// <returns>True if we are part of the administrator group.</returns>
    private static bool IsAdministrator()
    {
      try
      {
        // Get the principle from the identity of the current user.
        WindowsPrincipal pp = new WindowsPrincipal(WindowsIdentity.GetCurrent());

        // Return the fact whether we are part of the administrator role.
        return pp.IsInRole(WindowsBuiltInRole.Administrator);
      }
      catch (NotImplementedException)
      {
        // Where Windows identities are not implemented (Mono), the root user is the administrator.
        return Environment.UserName == "root";
      }
    }

    /// <summary>
    /// Determines whether excel is installed.
    /// </summary>
    /// <returns>True if it is, false if not.</returns>
    private static Boolean ExcelInstalled()
    {
      try
      {
        // Get the type of application corresponding to Excel.
        Type fType = Type.GetTypeFromProgID("Excel.Application");

        // We have it if we successfully obtain a type for it.
        return fType != null;
      }
      catch (NotImplementedException)
      {
        // Where ProgIDs cannot be looked up (Mono), we have it if its application can be created.
        try
        {
          return Microsoft.VisualBasic.Interaction.CreateObject("Excel.Application") != null;
        }
        catch
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Determines whether the registry indicates that we are in testing mode.
    /// </summary>
    /// <returns>True if the testing mode is indicated in the registry.</returns>
    private static Boolean IsTestingSet()
    {
      // Not ready yet.
      return false;
    }
    #endregion
    #region Main method (entry)

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    /// <param name="args">Arguments to the program.</param>
    /// <returns>Application return code (at time of termination).</returns>
    [STAThread]
    private static Int32 Main(String[] args)
    {
      // We start out in error, to be sure.
      Int32 iRetCode = 3;

      // Enable certain visual styles for use in the app.
      WinFormsApp.EnableVisualStyles();
      // This must run before any window is created, which is why it sits ahead of the try block
      // and the main form.
      WinFormsApp.SetCompatibleTextRenderingDefault(false);

      // Set up the unhandled exceptions that we have to deal with.
      WinFormsApp.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

      // Everything from here on shares one handler, so any exception shows the dialog and returns
      // 3. The finally block disposes Mutexor whether this copy was first, second or never created
      // one. Registration is only attempted with administrator privilege. Without it, -r or -d
      // falls through to a normal start and is passed on like any other argument. After a
      // registration run, no lock is taken, so it works while another copy is open.
      try
      {
        // We have administrator privilege (set)
        HaveAdministratorPrivilege = DataWallet2Main.IsAdministrator();

        // Local, with respect to checking what to do with registration.
        bool bRegister;

        // We have administrator privilege and recognize the document registration option.
        if (HaveAdministratorPrivilege &&
            CheckArgumentsForRegistration(args, out bRegister) == true)
        {
          // Do this without messages.
          Boolean bNoMessages = CheckForArgument(args, OptionNoMessages);

          // Try doing the registration now, based on what is requested.
          PerformRegistration(bRegister, bNoMessages);

          // We are not doing anything else.
          iRetCode = 0;
        }

        // We have to do something in the app.
        if (iRetCode > 0)
        {
          // Set up the MXP.
          Mutexor = new MXPBasic();

          // We successfully initialize management for a single instance of this app.
          String sMsg;
          // A false result means another copy already holds the single-instance lock. This copy
          // forwards its arguments and exits with code 0 without creating a form. Empty arguments
          // are dropped. Arguments starting with '/' or '-' are sent as is. All others are made
          // absolute against this process's current directory, because the first copy may run from
          // a different directory. An invalid path makes GetFullPath throw, which ends in the
          // catch below with code 3. A failed send is not reported.
          if (!Mutexor.InitializeFirstInstance(out sMsg))
          {
            // Instead of opening up another main form, offer the arguments to the primary.
            List<String> xlArgs = args.ToList();

            // Prepare the payload.
            List<String> xlData = new List<String>();

            // Go through each argument and offer it to the payload.
            foreach (var arg in xlArgs)
            {
              // Gets converted.
              var sArg = arg;

              // Make sure it can be expanded.
              if (String.IsNullOrEmpty(sArg) == false)
              {
                // Skip command line options.
                if ((sArg[0] != '/') &&
                    (sArg[0] != '-'))
                {
                  // Make it a full path.
                  sArg = System.IO.Path.GetFullPath(sArg);
                }

                // Add to this list.
                xlData.Add(sArg);
              }
            }

            // We will not sent the quit signal.
            MXPBasicPayload xv = new MXPBasicPayload() { SignalQuit = false, CommandLineArguments = xlData };

            // Send the payload, ignoring any errors.
            Mutexor.SendPayload(xv, out sMsg);

            // Close the window before it even opened or was initialized in this second
            // instance.
            iRetCode = 0;
          }
        }

        // We only go from here if we are the first instance.
        if (iRetCode > 0)
        {
          // Keep the arguments for the main form.
          CommandLineArguments = args;

          // We create our main form here.
          MainForm = new FormDataWallet2();

          // This is the designated main form to show in the dialog for
          // the app.
          WinFormsApp.Run(MainForm);

          // We are out of here.
          iRetCode = 0;
        }
      }
      catch (Exception ex)
      {
        // Show the exception dialog.
        DataWallet2Main.ShowExceptionDialog(ex);

        // Stop the application.
        WinFormsApp.Exit();

        // We are out of here.
        iRetCode = 3;
      }
      finally
      {
        // Make sure to dispose of the MXP if it is set up at this time.
        if (Mutexor != null)
        {
          // Dispose of it.
          Mutexor.Dispose();

          // If we get garbage collected, we don't want to free it again.
          Mutexor = null;
        }
      }

      // Return the code.
      return iRetCode;
    }

    /// <summary>
    /// Check the arguments for the registration and deregistration options.
    /// </summary>
    /// <param name="args">Arguments to check.</param>
    /// <param name="bRegister">(out) Register the file types if true.</param>
    /// <returns>True if at least one of the options is found in the arguments.</returns>
    private static bool CheckArgumentsForRegistration(String[] args, out bool bRegister)
    {
      // We default to deregister.
      bRegister = false;

      // Check for the option.
      if (CheckForArgument(args, DataWallet2Main.OptionRegister) == true)
      {
        // Indicate this.
        bRegister = true;

        // Found this - which is enough for now.
        return true;
      }

      // Default.
      bRegister = false;

      // See if this is present.
      return CheckForArgument(args, DataWallet2Main.OptionDeregister);
    }

    /// <summary>
    /// Checks for an argument.
    /// </summary>
    /// <param name="args">Arguments to check.</param>
    /// <param name="sOption">Option to check for (part of the input).</param>
    /// <returns>True if the option is found.</returns>
    private static bool CheckForArgument(String[] args, String sOption)
    {
      // Default.
      Boolean bRetValue = false;

      // Go through the arguments.
      foreach (var sArg in args)
      {
        // We are in business.
        if (sArg == sOption)
        {
          // Indicate this.
          bRetValue = true;

          // No further need.
          break;
        }
      }

      // Return just whether we found this.
      return bRetValue;
    }

    /// <summary>
    /// Performs the registration now.
    /// </summary>
    /// <param name="bRegister">Do we register?</param>
    /// <param name="bNoMessages">Do we have no  messages to be put up.</param>
    /// <returns>True if we were able to perform the registration or were already in the requested state.</returns>
    private static bool PerformRegistration(Boolean bRegister, bool bNoMessages)
    {
      // No message at this time.
      String sMsg = null;

      // Instantiate the document registrar.
      DW2DocumentRegistrar fReg = new DW2DocumentRegistrar();

      // Determine whether we are registered.
      Boolean bIsRegistered = fReg.DocumentsRegistered();

      // Already in the registered state - if we are registering, or we are deregistered if we
      // are asking to deregister.
      if (!(bRegister ^ bIsRegistered))
      {
        // Quick variable to adjust the message.
        String sMsg1;

        // We requested a registration.
        if (bRegister)
        {
          // Indicate that we did register
          sMsg1 = "registered";
        }
        else
        {
          // Indicate that we are deregistered.
          sMsg1 = "deregistered";
        }

        // Show a message if caller wants this.
        if (bNoMessages == false)
        {
          // Reached when the requested state equals the current one, since the XOR is false only
          // when both agree. For example, register requested and already registered. No registry
          // change is made, and this counts as success.
          MessageBox.Show("Documents already " + sMsg1 + ".",
                          "DataWallet2 Registration");
        }

        // We succeeded.
        return true;
      }

      // Let the class handle the registration now.
      var bRetValue = fReg.PerformDocumentRegistration(bRegister, out sMsg);

      // Blank out the message if this all worked out.
      if (bRetValue == true)
      {
        // The message is cleared on success so that the final check returns true even if the
        // registrar returned text.
        sMsg = null;
      }

      // Show a message if caller wants this.
      if (bRetValue == true)
      {
        // Show a message if caller wants this.
        if (bNoMessages == false)
        {
          // Only the success notice is suppressed by -n.
          MessageBox.Show(bRegister ? "Documents Registered" : "Documents Deregistered",
                          "DataWallet2 Registration");
        }
      }
      else
      {
        // Error text is shown even when -n was given.
        if (sMsg != null)
        {
          MessageBox.Show(sMsg, "Document Registration Error");
        }
      }

      // sMsg was set to null above on success, so a successful registration returns true here.
      return sMsg == null;
    }
    #endregion
  }
}
