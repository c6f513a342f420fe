/*
 * Loads resources from one assembly, by default the entry assembly. Strings come through a
 * ResourceManager for a base name. Embedded files come as manifest streams named by that base
 * name, a dot and the given name. Naming a sub-resource set builds a fresh ResourceManager on each
 * call.
 */
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System;

namespace ZenraTra.General
{
    public class ResHelper
    {
        string sNamespace = null;
        ResourceManager rm = null;
        Assembly asm = null;

        public ResHelper(Assembly asm, string sNamespace)
        {
            this.sNamespace = sNamespace;
            this.asm = asm;
            this.rm = new ResourceManager(sNamespace, asm);
        }

        public ResHelper(string sNamespace)
            : this(Assembly.GetEntryAssembly(), sNamespace)
        { }

        string ResourceName(string sRes)
        {
            // Example: the namespace "App.Res" with "Icons" gives "App.Res.Icons".
            StringBuilder sb = new StringBuilder(sNamespace);
            sb.Append('.');
            sb.Append(sRes);

            return (sb.ToString());
        }

        public string StringResource(string sRes, string sKey)
        {
            string sSource = ResourceName(sRes);
            ResourceManager rms = new ResourceManager(sSource, asm);
            return StringResource(rms, sKey);
        }

        public string StringResource(string skey)
        {
            return (StringResource(rm, skey));
        }

        static public string StringResource(ResourceManager rmx, string skey)
        {
           try
            {
                // A missing resource set surfaces as an exception that is rewrapped with the key,
                // while a missing key within a found set returns null.
                return (rmx.GetString(skey));
            }
            catch (Exception ex)
            {
                string sError = String.Format("Failed to load string named '{0}'({1})", skey, ex.Message);
                throw new ApplicationException(sError, ex);
            }
        }
        public Stream GetResourceStream(string sRes)
        {
            string sSource = ResourceName(sRes);
            // Returns null when no manifest resource has that name.
            return asm.GetManifestResourceStream(sSource);

        }
        public Stream GetResourceStream(string sResName, string sDirName)
        {
            // Builds "<dir>.<name>" before the namespace is prepended, so ("q.sql", "Sql") under
            // "App.Res" looks up "App.Res.Sql.q.sql".
            StringBuilder sb = new StringBuilder(sDirName);
            sb.Append(".");
            sb.Append(sResName);

            return (GetResourceStream(sb.ToString()));
        }

        public string GetResourceString(string sResName)
        {
            string sRet = null;

            using (Stream strm = GetResourceStream(sResName))
            {
                // A null stream from a missing resource makes the StreamReader constructor throw
                // ArgumentNullException. The reader honors a byte-order mark and otherwise reads
                // UTF-8.
                using ( TextReader tr = new StreamReader(strm) )
                {
                    sRet = tr.ReadToEnd();
                }
            }

            return (sRet);
        }
    }
}
