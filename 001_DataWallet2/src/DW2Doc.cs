/*
 * Defines the wallet document: a named list of datasets with an in-memory password and a dirty
 * state, stored either as .dw2xz through LoadCompressed and SaveCompressed or as .dw2 through the
 * plain UtilitySerializer path. The static constructor registers the .dw2xz extension with
 * UtilitySerializer, and StandardExtensionFilter later reads that registration back. New documents
 * and datasets are named from process-wide counters. A static snapshot store, keyed by each
 * dataset's Identity, lets Recover put back an earlier state of a dataset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenraTra.Config;
using TabbedDataHandler;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DataWallet2
{
    public class DW2Doc : SerializedDocument
    {
        #region theExtensions
        public static string StandardExtension
        { 
            get
            {
                return ".dw2xz";
            }
        }

        public static string UncompressedExtension
        {
            get
            {
                return ".dw2";
            }
        }

        /// <summary>
        /// Returns null if the DW2Doc registration made in the static constructor cannot be found.
        /// </summary>
        public static string StandardExtensionFilter
        {
            get
            {
                FileIdentifier fid;
                if (!UtilitySerializer.GetFileIdentifier(typeof(DW2Doc), out fid))
                    return null;
                return fid.Filter(FileIdentifier.Extension.EMode.SaveOpen);
            }
        }

        public static string UncompressedExtensionFilter
        {
            get
            {
                return "DataWallet2 Uncompressed (*" + UncompressedExtension + ")|*" + UncompressedExtension;
            }
        }

        public static string ExtensionFilters
        {
            get
            {
                return StandardExtensionFilter + "|" + UncompressedExtensionFilter;
            }
        }

        /// <summary>
        /// Compares extensions case-insensitively, so Wallet.DW2XZ counts as compressed and
        /// Wallet.dw2 does not.
        /// </summary>
        public static bool IsCompressedFormat(string sfn)
        {
            string sExt = Path.GetExtension(sfn);
            return string.Compare(StandardExtension, sExt, true) == 0;
        }
        #endregion theExtensions

        /// <summary>
        /// Uses the compressed reader when the extension is .dw2xz or any password is given, so a
        /// password-protected .dw2 also goes that way; only an unprotected file without .dw2xz uses
        /// the plain loader. On success the document starts clean and keeps the password only in
        /// memory, because Password is XmlIgnore. If no name was stored it takes its file name, so
        /// C:\w\Bank.dw2 gives Bank.
        /// </summary>
        public static bool Load(string sfn, string sPassword, out DW2Doc doc, out string sMsg)
        {
            bool bRet = false;
            if (IsCompressedFormat(sfn) || !string.IsNullOrEmpty(sPassword))
                bRet = LoadCompressed(sfn, sPassword, out doc, out sMsg);
            else
                bRet = UtilitySerializer.Load<DW2Doc>(sfn, sPassword, out doc, out sMsg);

            if (bRet)
            {
                doc.Dirty = false;
                doc.Password = sPassword;
                if (string.IsNullOrEmpty(doc.PrettyName))
                    doc.PrettyName = Path.GetFileNameWithoutExtension(sfn);
            }

            return bRet;
        }

        #region DocumentCreation
        /// <summary>
        /// The counters are static, pre-incremented and never reset. The first document in a
        /// process is therefore New Wallet 1 with New Dataset 1, the next is New Wallet 2, and so
        /// on.
        /// </summary>
        public static DW2Doc CreateEmptyDocument()
        {
            DW2Doc doc = new DW2Doc();
			doc.PrettyName = string.Format(@"New Wallet {0}", ++NewDocumentIndex);

            NamedDataset ds = CreateEmptyDataset();
            doc.Datasets.Add(ds);
            return doc;
        }

        public static NamedDataset CreateEmptyDataset()
        {
            return CreateEmptyDataset(new string[] { "Website", "Username", "Password" });
        }

        /// <summary>
        /// Builds one String field per name, using the array position as the field index, then adds
        /// three empty records sized to the field count. The default therefore gives a 3 by 3 grid
        /// of Website, Username and Password.
        /// </summary>
        private static NamedDataset CreateEmptyDataset(string[] astrFieldNames)
        {
            NamedDataset nd = new NamedDataset();
            nd.Name = string.Format("New Dataset {0}", ++NewDatasetIndex);
            TabbedData data = new TabbedData();
            for (int ifld = 0; ifld < astrFieldNames.Length; ifld++)
            {
                string sField = astrFieldNames[ifld];
                data.Fields.Add(new TabbedField(sField, sField, ifld, TabbedField.EDataType.String));
            }

            // add some empty records
            data.Data = new DataGroup();
            for (int i = 0; i < 3; i++)
            {
                DataList dl = new DataList(astrFieldNames.Length);
                data.Data.Add(dl);
            }
            nd.Dataset = data;

            return nd;
        }

        private static int NewDocumentIndex { get; set; }
        private static int NewDatasetIndex { get; set; }
		#endregion // DocumentCreation

		#region RecoveryStack
		/// <summary>
		/// Static, so snapshots are shared by all documents and stay until ClearRecoveries.
		/// </summary>
		protected static Dictionary<Guid, Stack<TabbedData>> RecoveryDictionary = new Dictionary<Guid, Stack<TabbedData>>();

        public static void ClearRecoveries()
        {
            RecoveryDictionary.Clear();
        }

        /// <summary>
        /// Does nothing for a dataset with no data. Otherwise it pushes a TabbedData built from the
        /// current dataset onto that dataset's stack, creating the stack on first use.
        /// </summary>
        public static void PushRecovery(NamedDataset nd)
        {
            if (nd.Dataset == null)
                return;
            Stack<TabbedData> stk;
            if (!RecoveryDictionary.TryGetValue(nd.Identity, out stk))
            {
                stk = new Stack<TabbedData>();
                RecoveryDictionary.Add(nd.Identity, stk);
            }
            TabbedData data = new TabbedData(nd.Dataset, true);

            stk.Push(data);
        }

        /// <summary>
        /// Returns null when the dataset has no stack or an empty one. With bPeek the top snapshot
        /// stays on the stack. In both cases the caller gets a new TabbedData built from the
        /// snapshot, not the stored instance.
        /// </summary>
        public static TabbedData PopRecovery(NamedDataset nd, bool bPeek = false)
        {
            Stack<TabbedData> stk;
            if (!RecoveryDictionary.TryGetValue(nd.Identity, out stk))
                return null;
            if (stk.Count < 1)
                return null;

            return new TabbedData((bPeek) ? stk.Peek() : stk.Pop(), true);
        }

        /// <summary>
        /// Replaces the dataset's data with the most recent snapshot and removes that snapshot from
        /// the stack; returns false when nothing was stored.
        /// </summary>
        public static bool Recover(NamedDataset nd)
        {
            TabbedData data = PopRecovery(nd, false);
            if (data == null)
                return false;
            nd.Dataset = data;
            return true;

        }

        public static int RecoveryCount(NamedDataset nd)
        {
            Stack<TabbedData> stk;
            if (!RecoveryDictionary.TryGetValue(nd.Identity, out stk))
                return 0;
            return stk.Count;
        }
        #endregion // RecoveryStack

        /// <summary>
        /// Runs before any static member is first used, so StandardExtensionFilter and Load find
        /// the .dw2xz registration and the default extension already in place.
        /// </summary>
        static DW2Doc()
        {
            UseQualifiedDocumentIdentity = true;

            FileIdentifier fid = new FileIdentifier();
            fid.Add(new FileIdentifier.Extension(FileIdentifier.Extension.EMode.SaveOpen, FileIdentifier.Extension.EStore.Single, StandardExtension, "DataWallet2 documents", true));
            UtilitySerializer.RegisterExtensions(typeof(DW2Doc).Name, fid);
            UtilitySerializer.DefaultDocumentExtension = StandardExtension;
        }

        [XmlIgnore]
        public string Password { get; set; }

        [XmlIgnore]
        private bool bIsDirty;
        [XmlIgnore]
        public bool Dirty
        {
            get { return bIsDirty; }
            set { bIsDirty = value; }
        }

        public DateTime LastUpdated { get; set; }

        public string PrettyName { get;  set; }
        
        public NamedDatasetList Datasets { get; set; }

        public bool DesktopShortcutCreated { get; set; }

        public DW2Doc() : base()
        {
            Datasets = new NamedDatasetList();
            LastUpdated = DateTime.Now;
            Password = PrettyName = null;
            DesktopShortcutCreated = false;
        }

        /// <summary>
        /// The document counts as changed if its own flag or any dataset's IsDirty is set;
        /// ResetDirty clears both levels.
        /// </summary>
        public bool IsDirty()
        {
            if (Dirty)
                return true;
            if (Datasets.Any(x => x.IsDirty))
                return true;
            return false;
        }

        public void ResetDirty()
        {
            Dirty = false;
            if (Datasets != null)
            {
                Datasets.ForEach((nd) => nd.IsDirty = false);
            }
        }

        public bool SaveZipEncrypt(string sfn, string sPassword, out string sMsg)
        {
            return SaveCompressed(sfn, sPassword, this, out sMsg);
        }

		/// <summary>
		/// A stored PrettyName takes priority over the file name; with neither set, the literal
		/// (unknown) is returned.
		/// </summary>
		public string GetSafeName(bool bNoExtension)
		{
            if (!string.IsNullOrEmpty(PrettyName))
                return PrettyName;

            if (string.IsNullOrEmpty(LoadedDocumentPath))
				return "(unknown)";

			if (!bNoExtension)
				return Path.GetFileName(LoadedDocumentPath);
			else
				return Path.GetFileNameWithoutExtension(LoadedDocumentPath);
		}

		/// <summary>
		/// Builds a save name ending in .dw2xz. An unsaved document uses its trimmed PrettyName or
		/// NewWallet; a loaded one uses its file name without the extension. So a document loaded
		/// from Bank.dw2 yields Bank.dw2xz, and PrettyName " My Wallet " yields My Wallet.dw2xz.
		/// </summary>
		public string GetSafeFileNameExtension()
		{
			string sRet = null;
			if (string.IsNullOrEmpty(LoadedDocumentPath))
            {
                if (string.IsNullOrEmpty(PrettyName))
                    sRet = "NewWallet";
                else
				    sRet = PrettyName;
			}
			else
				sRet = Path.GetFileNameWithoutExtension(LoadedDocumentPath);

			sRet = sRet.Trim() + StandardExtension;
			return sRet;
		}

		public override string ToString()
        {
			return GetSafeName(false);
        }

		protected override bool IsCompatibleVersion()
		{
			string[] sas = UtilitySerializer.DefaultVersion.Split('.');
			string[] sai = VersionInformation.Split('.');
			if (sai.Length != 4)
				return false;

			if (sas.Length != 4)
				return false;

			return sai[0] == sas[0];
		}
	}
}
