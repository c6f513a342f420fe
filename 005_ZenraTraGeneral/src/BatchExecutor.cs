using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

namespace ZenraTra.General
{
    // Utility class to abstract the running of programs in batch mode i.e. in the background, with
    // results routed to the application for report generation 
    public static class BatchExecutor
    {
        [DllImport("User32.dll", EntryPoint = "SetWindowText")]
        public static extern bool SetWindowText(IntPtr hwnd, String title);
        
        // Gives wether provided fileName exists, either because full path is specified, or because something on the system
        // path specifies it.
        public static bool ExistsOnPath(string fileName)
        {
            return GetFullPath(fileName) != null;
        }

        // Wraps the ExecutableFinder class to find the full path of the file specified. In addition
        // does a File.Exists() check to see if fileName is already qualified with a full path.
        public static string GetFullPath(string fileName)
        {
            // A name that already resolves relative to the current directory wins over a search of
            // the system path.
            if (File.Exists(fileName))
                return Path.GetFullPath(fileName);

            ExecutableFinder xFinder = new ExecutableFinder();
            // The cache is disabled so each lookup reflects the current state of the file system.
            xFinder.UseCache = false;
            return xFinder.Find(fileName);
        }

        // Runs provided batch program as a background task. Returns before program terminates. Provides delegates for wrap up
        // of task, and other options. 
        public static BatchRunner RunBatch(string sFileName, string sArguments, string sCurrentDirectory, 
            BatchRunner.OutputLine dlgOutLine, RunWorkerCompletedEventHandler dlgDone, 
            bool bSupportsCancellation = false, bool bNoWindow = true)
        {
            BatchRunner brun = new BatchRunner(sFileName, sArguments, sCurrentDirectory);
            if (dlgDone != null)
                brun.RunWorkerCompleted += dlgDone;
            if (dlgOutLine != null)
                brun.Outputter = new BatchRunner.OutputLine(dlgOutLine);
            brun.UseNoWindow = bNoWindow;
            brun.WorkerSupportsCancellation = bSupportsCancellation;
            // Now lauch the command window
            RunBatch(brun);
            // Return the worker object, in case further subscription and/or augmentation is desired
            return brun;
        }

        // Given an already instantiated BatchRunner, call this function to start the asynchronous running of the batch program
        public static void RunBatch(BatchRunner brun)
        {
            brun.WorkerReportsProgress = false;
            // This handler is added on every call, so running the same runner twice would attach
            // Run twice.
            brun.DoWork += new DoWorkEventHandler(brun.Run);
            brun.RunWorkerAsync();
        }
        
        // Class to allow background running of a batch file in a console window / asynchronous event reporting
        public class BatchRunner : BackgroundWorker
        {
            private const int iMsWaitCancellation = 500;
            
            public string FileName { get; private set; }
            public string Arguments { get; private set; }
            public string WorkingDirectory { get; private set; }
            public bool UseNoWindow { get; set; }
            public string WindowTitle { get; set; }

            // ### -------- Exit Code Property ------------
            private int _iExitCode = 0;
            public int ExitCode { 
                // Lock on this because the worker thread writes these values while the caller
                // reads them.
                get { lock (this) { return _iExitCode; } }
                private set { lock (this) { _iExitCode = value; } }
            }

            // ### -------- Error Message Property --------
            private string _sErrorMessage = null;
            public string ErrorMessage { 
                get { lock (this) { return _sErrorMessage; } } 
                private set { lock (this) { _sErrorMessage = value; } }
            }

            // ### -------- State Property -----------
            public enum EState
            {
                Initial,
                Running, 
                Completed,
                CompletedWithError, 
                Canceled
            }
            private EState _eState = EState.Initial;
            public EState State { 
                get { lock (this) { return _eState; } } 
                set { lock (this) { _eState = value; } } 
            }

            // ### -------- Outputter ----------------
            public delegate void OutputLine(string sLine, bool bError);
            public OutputLine Outputter { get; set; }

            // ### -------- Constructor --------------
            public BatchRunner(string sfn, string sargs, string sCurrDir = null)
                : base()
            {
                Outputter = null;
                State = EState.Initial;
                FileName = sfn;
                Arguments = sargs;
                WorkingDirectory = sCurrDir;
                ExitCode = 0;
                WindowTitle = null;
                ErrorMessage = null;
            }

            // Called from RunWorkerAsync after subscribing to DoWork handler
            internal void Run(object sender, DoWorkEventArgs e)
            {
                Run();
            }

            // Synchronous runtime of batch job
            internal bool Run()
            {
                // The worker can mark the state Canceled during Execute. That value is kept here
                // so it is not overwritten with a completion state.
                State = EState.Running;
                string s;
                int iexit;
                bool b = Execute(out iexit, out s);
                ErrorMessage = s;
                ExitCode = iexit;
                if (State != EState.Canceled)
                    State = (iexit == 0) ? EState.Completed : EState.CompletedWithError;
                // Returns true only if no exception occurred. A nonzero exit code still returns
                // true and sets CompletedWithError.
                return b;
            }

            // ProcessRunner helper function
            private void ReadStdOutput(Process proc)
            {
                try
                {
                    while (true)
                    {
                        // Runs on a delegate thread, so the Outputter is called off the caller's
                        // thread. It gets one call per line, in order, with null marking end of
                        // stream.
                        String sLine = proc.StandardOutput.ReadLine();
                        if (sLine == null)
                            break;
                        // A throwing Outputter loses only its own line, so the pipe is
                        // still drained and the program can run to its end.
                        if (Outputter != null)
                            try { Outputter(sLine, false); } catch { }
                    }
                } catch
                {
                }
            }

            private void ReadStdError(Process proc)
            {
                try
                {
                    while (true)
                    {
                        String sLine = proc.StandardError.ReadLine();
                        if (sLine == null)
                            break;
                        if (Outputter != null)
                            try { Outputter(sLine, true); } catch { }
                    }
                } catch
                {
                }
            }

            public delegate void AsyncOutputCaller(Process proc);

            // Implements the asynchronous running to capture console output of a program that would
            // normally not stream its results back to the caller 
            private bool Execute(out int iExitCode, out string sMsg)
            {
                sMsg = null;
                iExitCode = -1;
                Process proc = null;
                ProcessStartInfo si = new ProcessStartInfo();
                try
                {
                    si.Arguments = Arguments;
                    si.FileName = FileName;
                    if (!String.IsNullOrEmpty(WorkingDirectory))
                        si.WorkingDirectory = WorkingDirectory;
                    si.CreateNoWindow = UseNoWindow;
                    // Redirection requires UseShellExecute to be false. The file name is then
                    // resolved as an executable, not through a shell association.
                    si.UseShellExecute = false;
                    // Output and error are redirected only when there is no window, so that a
                    // visible console keeps its own output. In that case no reader delegates are
                    // started.
                    si.RedirectStandardOutput = UseNoWindow;
                    si.RedirectStandardError = UseNoWindow;
                    proc = Process.Start(si);
                    // Setting PriorityClass throws if the process has already exited, and the
                    // catch reports that as a failure.
                    proc.PriorityClass = ProcessPriorityClass.BelowNormal;
                    IAsyncResult iarOut = null;
                    IAsyncResult iarErr = null;
                    if (UseNoWindow)
                    {
                        AsyncOutputCaller aocOut = new AsyncOutputCaller(ReadStdOutput);
                        AsyncOutputCaller aocErr = new AsyncOutputCaller(ReadStdError);
                        iarOut = aocOut.BeginInvoke(proc, null, null);
                        iarErr = aocErr.BeginInvoke(proc, null, null);
                    }
                    // Zero-length sleep yields the time slice so the new process and the reader
                    // delegates get a chance to run before the window title is set.
                    System.Threading.Thread.Sleep(0);
                    if (!String.IsNullOrEmpty(WindowTitle))
                    {
                        // MainWindowHandle may still be zero if the process has not created its
                        // window yet, so the title may not be applied.
                        BatchExecutor.SetWindowText(proc.MainWindowHandle, WindowTitle);
                    }
                    if (WorkerSupportsCancellation)
                    {
                        // Polls liveness every iMsWaitCancellation ms (500 ms), so a cancel
                        // request is noticed only at the next poll.
                        while (TestProcessAlive(proc))
                        {
                            Thread.Sleep(iMsWaitCancellation);
                            if (CancellationPending)
                            {
                                State = EState.Canceled;
                                // Kill ends the program; the wait below then collects its exit
                                // code.
                                proc.Kill();
                                break;
                            }
                        }
                        // Reached after the loop ends either because the process exited or because
                        // of a cancel. In the first case this call is skipped.
                        if (TestProcessAlive(proc))
                        {
                            proc.WaitForExit();
                        }
                    }
                    else
                    {
                        proc.WaitForExit();
                    }
                    // ExitCode is read only after WaitForExit, because reading it while the
                    // process is still running throws.
                    iExitCode = proc.ExitCode;
                    Thread.Sleep(0);
                    // Waits for both reader delegates to reach end of stream, so the Outputter has
                    // received every line before the worker completes.
                    if (iarErr != null)
                        iarErr.AsyncWaitHandle.WaitOne();
                    if (iarOut != null)
                        iarOut.AsyncWaitHandle.WaitOne();
                }
                catch (Exception e)
                {
                    sMsg = e.Message;
                }
                if (proc != null)
                {
                    proc.Close();
                }
                return (sMsg == null);
            }

            private bool TestProcessAlive(Process proc)
            {
                bool bAlive = false;
                try
                {
                    // GetProcessById throws once the id no longer names a running process. If proc
                    // has been closed, reading Id also throws, which counts as not alive.
                    Process.GetProcessById(proc.Id);
                    bAlive = true;
                }
                catch
                {
                    bAlive = false;
                }
                return bAlive;
            }
        }
    }
}
