using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ZenraTra.General;

namespace DataWallet2
{
    public static class AssemblyHelper
    {
        public static string ExecutingAssemblyPath => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public static bool InstalledFromMSI()
        {
            var sp86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            var sp = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            var sea = ExecutingAssemblyPath;
            return (string.Compare(sp, 0, sea, 0, sp86.Length, StringComparison.CurrentCultureIgnoreCase) == 0) ||
                (string.Compare(sp, 0, sea, 0, sp.Length, StringComparison.CurrentCultureIgnoreCase) == 0);
        }

        public static string GetAssemblyName()
        {
            AssemblyName an = Assembly.GetExecutingAssembly().GetName();
            return string.Format("{0} {1}", an.Name, an.Version);
        }

        public static string GetAssemblyVersion()
        {
            return GetVersion(Assembly.GetExecutingAssembly().GetName()) + 
#if DEBUG
            " (Debug)"
# else
            " (Release)"
#endif
;
        }

        public static string GetVersion(AssemblyName an)
        {
            return an.Version.ToString();
        }

        public static string GetAssemblyVersion(Assembly asm)
        {
            return GetVersion(asm.GetName());
        }

        public static string GetAssemblyVersion(Type t)
        {
            return GetVersion(Assembly.GetAssembly(t).GetName());
        }

        public static AssemblyName[] GetDependencyNames_Old()
        {
            return Assembly.GetExecutingAssembly().GetReferencedAssemblies();
        }
        public static AssemblyName[] GetDependencyNames()
        {
            return GetDomainAssemblies();
        }

        public static AssemblyName[] GetDomainAssemblies()
        {
            Assembly[] anr = System.AppDomain.CurrentDomain.GetAssemblies();
            List<AssemblyName> lstaname = new List<AssemblyName>();
            anr.ForEach((a) => lstaname.Add(a.GetName()));
            return lstaname.ToArray();
        }

        public static Stream GetResourceStream(string sResName)
        {
            StringBuilder sb =new StringBuilder("DataWallet2");
            sb.Append(".");
            sb.Append(sResName);
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(sb.ToString());
        }

        public static string GetResourceString(string sResName)
        {
            string sPattern = null;
            using (Stream s = GetResourceStream(sResName))
            {
                using (StreamReader sr = new StreamReader(s))
                {
                    sPattern = sr.ReadToEnd();
                }
            }
            return sPattern;
        }

    }
}
