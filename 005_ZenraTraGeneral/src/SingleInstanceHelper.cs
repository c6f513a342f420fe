/*
 * Detects whether another copy of the application is running, using a named system mutex built
 * from the entry assembly's name. VerifySingleInstance returns true when this process acquires the
 * mutex and false while another holder keeps it.
 */
using System;
using  System.Reflection;
using  System.Threading;


namespace ZenraTra.General
{
    public sealed class SingleInstanceHelper
    {
        static Mutex singleInstance;
        const string formatMutexName = "SingleInstanceMutex-{0}";

        static String UniqueIdentifier
        {
            get
            {
                // The name becomes "SingleInstanceMutex-<assembly name>", with an empty suffix
                // when there is no entry assembly.
                String applicationIdentifier = "";
                // Entry Assembly
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly != null)
                {
                    AssemblyName assemblyName = entryAssembly.GetName();
                    if (assemblyName != null)
                    {
                        applicationIdentifier = assemblyName.Name;
                    }
                }
                // the returned string identifier must be made application specific
                return string.Format(formatMutexName, applicationIdentifier);
            }
        }

        static public bool VerifySingleInstance()
        {
            // Waits 1 ms for the mutex. The static field keeps the owned mutex referenced for the
            // rest of the process.
            singleInstance = new Mutex(false, UniqueIdentifier);
            return (singleInstance.WaitOne(1, true));
        }

    }

}
