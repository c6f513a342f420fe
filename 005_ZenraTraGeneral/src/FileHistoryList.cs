using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;

namespace ZenraTra.General
{
    /// <summary>
    /// This List of <see cref="System.String"/> is ordered for File History.  The "zero-th" entry is the
    /// most recently referenced file.  Any use that makes the same file referenced moves it to zero,
    /// and adding items when there are already the maximum no. adjusts the list.
    /// 
    /// When the caller has used the Prune() method, any entry that does not exist in the filesystem
    /// will be removed from the list.  This is not automatic because it might never be used, in which
    /// case the literal list is used.
    /// </summary>
    public class FileHistoryList : List<string>
    {
        #region construction and data

        /// <summary>
        /// Defaults to 10; a limit of zero or less given to the constructor keeps the default.
        /// </summary>
        public int Limit { get { return cLimit; } }
        protected int cLimit = 10;

        protected TestEntry EntryTester;

        public FileHistoryList(int cLimitCount = 0)
        {
            EntryTester = DefaultEntryTester;
            if (cLimitCount > 0)
                cLimit = cLimitCount;
        }

        public FileHistoryList(IEnumerable<string> ien, int cLimit = 10)
            : this(cLimit)
        {
            // This sets the limit as given, even zero or negative; with a limit of zero or less,
            // every Add removes all entries.
            this.cLimit = cLimit;

            if (ien != null)
            {
                foreach (string sfn in ien)
                {
                    // Each item goes to the front, so the last item in the input ends up first;
                    // pass the list oldest first to keep its order.
                    Add(sfn);
                }
            }
        }
        #endregion

        /// <summary>
        /// Adjust the contents of the list based on (re)opening this file.
        /// </summary>
        /// <param name="sfn"></param>
        public void Add(string sfn)
        {
            int ifind = Find(sfn);

            // If it is already in the list, remove it there
            if (ifind >= 0)
                RemoveAt(ifind);

            // Put it at the front of the list
            Insert(0, sfn);

            // Typically only adds one; if count is wrong it self-corrects
            while (Count > cLimit)
            {
                RemoveAt(Count - 1); // drop the last entry
            }
        }

        /// <summary>
        /// Case-insensitive search for matching SFN
        /// </summary>
        /// <param name="sfn"></param>
        /// <returns></returns>
        public int Find(string sfn)
        {
            int ifind = -1;

            // I'm presuming here that the presentation and use of the case differs
            for (int i = 0; i < Count; i++)
            {
                // The match ignores case; the stored spelling becomes the one from the latest Add.
                if (string.Compare(this[i], sfn, true) == 0)
                {
                    ifind = i;
                    break;
                }
            }
            return ifind;
        }

        /// <summary>
        /// Possibly not wanted, the Prune method iterates through the list checking 
        /// if each item still exists in the filesystem; if not, it is removed from 
        /// the list.
        /// </summary>
        public void Prune()
        {
            List<string> lsKeep = new List<string>();  // high recall

            foreach (string sfn in this)
            {
                // keep only the entries that pass the tester
                if (EntryTester(sfn))
                    lsKeep.Add(sfn);
            }

            // Entries are collected first because the list cannot be changed while it is being
            // enumerated.
            Clear();
            InsertRange(0, lsKeep);
        }


        protected static TestEntry DefaultEntryTester = (sfn) =>
        {
            return File.Exists(sfn);
        };

        protected delegate bool TestEntry(string sfn);
    }

    public class FolderHistoryList : FileHistoryList
    {
        public FolderHistoryList(int cLimitCount = 0) : base(cLimitCount)
        {
            EntryTester = FolderTester;
        }

        public FolderHistoryList(IEnumerable<string> ien, int cLimit = 10)
            : base(ien, cLimit)
        {
            // The base constructor has already added the initial items; the tester only matters
            // for Prune, so setting it afterwards is soon enough.
            EntryTester = FolderTester;
        }

        static TestEntry FolderTester = (s) => 
        {
            return Directory.Exists(s);
        };
    }
}
