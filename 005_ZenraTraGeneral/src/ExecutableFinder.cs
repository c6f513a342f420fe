using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;

namespace ZenraTra.General
{
    /// <summary>
    /// Class that can be used to locate an executable given it's filesystem name.
    /// </summary>
    public class ExecutableFinder
    {
        /// <summary>
        /// These are the folders that we expect - there may well be more. Create a new instance if you have new ones.
        /// </summary>
        public static List<string> PathList { get; protected set; }


        static ExecutableFinder()
        {
            // This runs once per process; PATH changes after that are not seen. If PATH is unset,
            // the type initializer fails.
            IEnumerable<string> ies = new string[] { }.Concat(Environment.GetEnvironmentVariable("PATH").Split(';'));

            PathList = new List<string>(ies);

            // These are inefficient but readable:
            IEnumerable<string> ext = new string[] { }.Concat(
                Environment.GetEnvironmentVariable("PATHEXT")
                .Split(';')
                .Where(e => e.StartsWith(".")));

            Extensions = new List<string>(ext);
        }


        /// <summary>
        /// And, these are the extensions that we want
        /// </summary>
        public static List<string> Extensions { get; protected set; }

        public ExecutableFinder()
        {
        }

        protected Dictionary<string, string> dictResolved = new Dictionary<string, string>();
        protected bool bUseCache = true;
        public bool UseCache
        {
            get
            {
                return bUseCache;
            }
            set
            {
                // Turning the cache off drops entries resolved so far, so stale results are not
                // reused when it is turned on again.
                if (bUseCache != value)
                {
                    bUseCache = value;
                    if (!bUseCache)
                        ClearCache();
                }
            }
        }

        public void ClearCache()
        {
            dictResolved.Clear();
        }

        /// <summary>
        /// This lists all the directories we know about, including the current one.
        /// </summary>
        public List<string> Paths
        {
            get
            {
                List<string> ls = new List<string>();
                // The current directory is searched before any PATH entry and is read anew on each
                // call.
                ls.Add(Environment.CurrentDirectory);
                ls.AddRange(PathList);
                return ls;
            }
        }

        /// <summary>
        /// Locate the file in the current directory or any folder on the PATH.
        /// </summary>
        /// <param name="sfn">the filename only or an SFN to check when it's appended</param>
        /// <returns>The full path to the existing file.</returns>
        public string Find(string sfn)
        {
            string sret = null;

            try
            {
                if (UseCache && dictResolved.ContainsKey(sfn))
                {
                    sret = dictResolved[sfn];
                }
                else
                {
                    string sDir = Path.GetDirectoryName(sfn);
                    string sExt = Path.GetExtension(sfn);

                    if (!string.IsNullOrEmpty(sDir))
                    {
                        // rare case: if they've already supplied the dir, we don't know better
                        sret = Path.GetFullPath(sfn);
                    }
                    else
                    {
                        List<string> lpaths = Paths;

                        // And now we want to find this thing in any of those paths. 

                        // from: http://www.dotnetperls.com/select

                        if (string.IsNullOrEmpty(sExt))
                        {
                            // Every folder is tried with every extension before moving to the next
                            // folder, so folder order wins over extension order.
                            IEnumerable<string> wpaths = lpaths.SelectMany(x => Extensions,
                                                            (path, extension) => Path.Combine(path, sfn + extension));

                            sret = wpaths.FirstOrDefault(sfn1 => PathAndFileExist(sfn1));
                        }
                        else
                        {
                            IEnumerable<string> wpaths = lpaths.Select(p => Path.Combine(p, sfn));
                            sret = wpaths.FirstOrDefault(sfn1 => PathAndFileExist(sfn1));
                        }
                    }
                    // A failed lookup caches null too, so a file created later is not found until
                    // the cache is cleared.
                    if (UseCache)
                        dictResolved[sfn] = sret;
                }
            }
            catch
            {
                // Any exception, such as an illegal character in the name, yields null, and that
                // result is not cached.
                sret = null;
            }

            return sret;
        }

        protected bool PathAndFileExist(string sfn)
        {
            string sDir = Path.GetDirectoryName(sfn);

            return Directory.Exists(sDir) ? File.Exists(sfn) : false;
        }

    }
}
