/*
 * Locates and reads text resources embedded in an assembly. A resource path is the assembly's
 * simple name joined with an optional folder and the file name by dots. Each lookup builds that
 * name through ResourceName, opens the manifest stream and reads it whole or wraps it in a reader.
 */
using System;
using System.Reflection;
using System.IO;

namespace TabbedDataHandler
{
    public static class AssemblyHelpers
    {
        public static Assembly ApplicationAssembly { get => Assembly.GetEntryAssembly(); }
        public static string DefaultApplicationName { get => ApplicationAssembly.GetName().Name; }
        /// <summary>
        /// Uses the entry assembly. The StreamReader overload below defaults to the assembly
        /// holding this code instead.
        /// </summary>
        public static string GetResourceString(string sResName) => GetResourceString(ApplicationAssembly, sResName);
        public static Stream GetResourceStream( Assembly asm, string sRes )
        {
            string sResName = ResourceName(asm.GetName().Name, sRes); // namespace same as my assembly
            return asm.GetManifestResourceStream(sResName);
        }

        /// <summary>
        /// produce a resource name given a name and an assembly, eg: GetResourceString("TDSettings.Xml", OwnerBase.Instance.Assembly)
        /// returns the appropriate string specifying the stream.
        /// </summary>
        public static string ResourceName( string sAssembly, string sName, string sFolder = null )
        {
            // For example, ("MyApp", "TDSettings.Xml", "Res") gives "MyApp.Res.TDSettings.Xml",
            // and without a folder gives "MyApp.TDSettings.Xml".
            if (null != sFolder)
                return string.Format("{0}.{1}.{2}", sAssembly, sFolder, sName);
            return string.Format("{0}.{1}", sAssembly, sName);
        }

        public static StreamReader GetResourceStream(string sResName, Assembly asm = null)
        {
            if (asm == null) asm = Assembly.GetExecutingAssembly();

            asm.GetManifestResourceNames();
            // If no resource has that name, the stream is null and the StreamReader constructor
            // throws ArgumentNullException.
            return new StreamReader(GetResourceStream(asm, sResName));
        }

        public static string GetResourceString(Assembly asm, string sResName )
        {
            string sOut = null;
            // Any failure, including a missing resource, is caught here, so the caller gets null
            // rather than an exception.
            try
            {
                using (Stream stream = GetResourceStream(asm, sResName))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        sOut = reader.ReadToEnd(); // all text upon opening
                    }
                }
            } 
            catch( Exception e )
            {
                string s = e.Message;
            }
            return sOut;
        }
    }
}
