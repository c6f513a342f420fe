/*
 * Holds the application's stored settings on top of XMLConfig: window layout, tree and grid colors
 * and fonts, delimiter and save choices for text export, file history, and a table of hashed
 * passwords keyed by file name. Load gets an instance through UtilitySerializer or builds a
 * default one. Either way, OnAfterLoading installs the pattern field list into the global
 * TabbedField.CurrentDynamicFields and drops entries for files that no longer exist.
 * OnBeforeSaving copies that global list back into PatternFields and prunes again, so the global
 * list and the saved one are kept in step across a save and the next load. Static members give
 * folder paths and dialog filter strings based on the executing assembly's folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using ZenraTra.Config;
using ZenraTra.General;
using ZenraTra.Forms;
using TabbedDataHandler;

namespace DataWallet2
{
	public class Configurator : ZenraTra.Config.XMLConfig
    {
		#region Public Static Members
		/// <summary>
		/// Starting value for OverrideDelimiter; GetDelimiter returns the override only when
		/// Delimiter is EDelim.Other.
		/// </summary>
		public static readonly char DefaultOverrideDelimiter = '.';

        public static string TextFileOpenSaveFilters
        {
            get
            {
                // File dialog filter format: description and pattern pairs joined by '|', here two
                // entries with CSV first.
                return "CSV Files (*.csv)|*.csv" +
                    "|XML Files (*.xml)|*.xml";
            }
        }

        public static string HelpUsersGuide => defaultHelpAnchor;
        public static string HelpGuideFrames => defaultFramesHelp;

        public static string HelpDirectoryName
        {
            get
            {
                return helpDirName;
            }
        }

		public static string SampleWalletPassword
		{
			get
			{
				return "DataWallet2";
			}
		}

		public static string SampleFolder
		{
			get
			{
				return "Samples";
			}
		}

		protected const string defaultHelpAnchor = "default.htm";
		protected const string defaultFramesHelp = "frames.htm";

		protected const string helpDirName = "Help";
		#endregion // Public static Members

		/// <summary>
		/// Every directory property below is built from the folder of the executing assembly rather
		/// than the current working directory, so it gives the same result however the program is
		/// started.
		/// </summary>
		public static string RootDirectory
		{
			get
			{
				return Path.GetFullPath(ExecutingAssemblyPath);
			}
		}

		public static string HelpDirectory
		{
			get
			{
				return Path.GetFullPath(Path.Combine(RootDirectory, helpDirName));
			}
		}

		public static string SamplesDirectory
		{
			get
			{
				return Path.GetFullPath(Path.Combine(RootDirectory, SampleFolder));
			}
		}

		/// <summary>
		/// Returns the full path of each file in SamplesDirectory whose name ends in
		/// DW2Doc.StandardExtension, for example Samples\Demo.dw2xz, in the order
		/// Directory.GetFiles gives them. GetFiles throws DirectoryNotFoundException if the Samples
		/// folder does not exist.
		/// </summary>
		public static List<string> SampleWallets()
		{
			string sd = SamplesDirectory;
			List<string> saFn = new List<string>();
			string sPattern = "*" + DW2Doc.StandardExtension;
			string[] sa = Directory.GetFiles(sd, sPattern);
			foreach (string s in sa)
			{
				saFn.Add(s);
			}
			return saFn;
		}

		#region Custom Properties
		private static string ExecutingAssemblyPath => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

		#endregion //Custom Properties

		#region Unplaced

		public string LastFileLoaded
		{ get; set; }

		public bool FavoriteFileSet
		{
			get; set;
		}

		public FileHistoryList ListFileHistory { get; set; }

		public bool UseLandscapePrinting { get; set; }

        public BrowserLauncher.EBrowser DefaultBrowser { get; set; }

        public bool MinimizeToTrayIcon { get; set; }

        public enum EEULAState
        {
            Ask,
            Accept,
            Decline
        };

        public EEULAState EulaState { get; set; }

		public SizeF ZoomScale { get; set; }
		public Point MainFormLocation { get; set; }
		public Size MainFormSize { get; set; }
		public int SplitMainDistance { get; set; }
        public bool IgnoreStoredPasswordHashes { get; set; }
        public int PasswordGenerationMaxChars { get; set; }
		public int PasswordGenerationMinChars { get; set; }
		public string PasswordGenerationCharSet { get; set; }
		public bool TestingMode { get; set; }
		public bool AdvancedMode { get; set; }

		public bool IsInitialConfiguration { get; set; }

		#endregion // Unplaced

		#region For saving document data to trusted assembly location
		public bool MainMenuVisible { get; set; }

		public enum EDelim { Comma, Tab, Semicolon, Other };
		public EDelim Delimiter { get; set; }
        public char OverrideDelimiter { get; set; }

		public bool DataHasHeader { get; set; }
		public bool SaveWithoutHeader { get; set; }
        public bool SaveMinimizeQuotes { get; set; }
        public bool SuppressOutputBOM { get; set; }

		public bool PatternFieldsLoadedFromResource { get; set; }

		public bool SortFieldsByType { get; set; }
		public bool SortStringsCaseInsensitive { get; set; }
		public List<string> PriorSearches { get; set; }

		public static string ExcelFileFilter
		{
			get
			{
				return "Older Excel Workbooks (*.xls)|*.xls|Excel Workbooks (*.xlsx)|*.xlsx";
			}
		}

		public KnownColor TreeBackroundColor { get; set; }
		public KnownColor TreeForeroundColor { get; set; }
		public KnownColor TreeReadOnlyBackroundColor { get; set; }
		public KnownColor TreeReadOnlyForeroundColor { get; set; }

		public KnownColor GridForegroundKnownColor { get; set; }
		public KnownColor GridBackgroundKnownColor { get; set; }
		public KnownColor GridHeaderBackgroundKnownColor { get; set; }
		public KnownColor GridHeaderForegroundKnownColor { get; set; }
		public KnownColor GridCellWarningKnownColor { get; set; }
		public KnownColor GridCellErrorKnownColor { get; set; }
		public KnownColor GridSelectionBackgroundColor { get; set; }
		public KnownColor GridSelectionForegroundColor { get; set; }

		public FontHelper FontHelperTree { get; set; }
		public FontHelper FontHelperGrid { get; set; }

		public PatternFieldsList PatternFields { get; set; }

        public CaseInsensitiveStringKeySerializableDictionary<string> FileHashDictionary {get;set;}

		/// <summary>
		/// Runs once, before the first Configurator is created or any static member is used, so the
		/// XMLConfig flag is already off by the time Load reads a stored configuration.
		/// </summary>
		static Configurator()
		{
			XMLConfig.ApplyVersionInfo = false;
		}

		/// <summary>
		/// These defaults are also what Load returns whenever no stored configuration can be read.
		/// </summary>
		public Configurator() : base()
		{
			LastFileLoaded = null;
			FavoriteFileSet = false;
			ListFileHistory = new FileHistoryList(0);
			DefaultBrowser = BrowserLauncher.EBrowser.Default;
            UseLandscapePrinting = false;
            MinimizeToTrayIcon = false;
            EulaState = EEULAState.Ask;

			// Layout values start at -1 or int.MinValue rather than at any real size, position or
			// splitter distance.
			ZoomScale = new SizeF(-1, -1);
			MainFormLocation = new Point(int.MinValue, int.MinValue);
			MainFormSize = new Size(int.MinValue, int.MinValue);
			SplitMainDistance = -1;

            IgnoreStoredPasswordHashes = false;

            // Both generation limits start at -1 and the character set at null, not at usable
            // generation settings.
            PasswordGenerationMaxChars = PasswordGenerationMinChars = -1;
			PasswordGenerationCharSet = null;
			AdvancedMode = TestingMode = false;
			IsInitialConfiguration = true;

			MainMenuVisible = true;

            // Maps a wallet file name to the hash written by UpdateHashedPassword.
            FileHashDictionary = new CaseInsensitiveStringKeySerializableDictionary<string>();

			// Left null so that OnAfterLoading fills the global field list from the embedded
			// default resource.
			PatternFields = null;

			SortFieldsByType = true;
			SortStringsCaseInsensitive = true;
			PriorSearches = new List<string>();

			TreeForeroundColor = KnownColor.Black;
			TreeBackroundColor = KnownColor.AliceBlue;
			TreeReadOnlyBackroundColor = KnownColor.Yellow;
			TreeReadOnlyForeroundColor = KnownColor.Crimson;

			GridBackgroundKnownColor = KnownColor.White;
			GridHeaderBackgroundKnownColor = KnownColor.White;
			GridHeaderForegroundKnownColor = KnownColor.Black;
			GridForegroundKnownColor = KnownColor.Black;
			GridCellErrorKnownColor = KnownColor.LightPink;
			GridCellWarningKnownColor = KnownColor.LightYellow;
			GridSelectionForegroundColor = KnownColor.White;
			GridSelectionBackgroundColor = KnownColor.DodgerBlue;

			FontHelperGrid = new FontHelper();
			FontHelperTree = new FontHelper();

            Delimiter = EDelim.Comma;
			DataHasHeader = true;
			OverrideDelimiter = DefaultOverrideDelimiter;
			SaveWithoutHeader = false;
			SaveMinimizeQuotes = false;
			// Defaults to true, so GetSaveOptions includes SuppressBOM unless the user turns it
			// off.
			SuppressOutputBOM = true;
			PatternFieldsLoadedFromResource = false;
        }

		/// <summary>
		/// Folds the three boolean save settings into one flags value. With the defaults (header
		/// kept, quotes not minimized, BOM suppressed) the result is just SuppressBOM. Turning on
		/// SaveWithoutHeader gives SuppressHeader | SuppressBOM.
		/// </summary>
		public TabbedData.ESaveOptions GetSaveOptions()
		{
			TabbedData.ESaveOptions eso = TabbedData.ESaveOptions.None;
			if (SaveWithoutHeader)
				eso |= TabbedData.ESaveOptions.SuppressHeader;
			if (SaveMinimizeQuotes)
				eso |= TabbedData.ESaveOptions.MinimizeQuotes;
			if (SuppressOutputBOM)
				eso |= TabbedData.ESaveOptions.SuppressBOM;
			return eso;
		}

		private char GetDelimiter(EDelim ed)
		{
			// Tab is the starting value, so EDelim.Tab, which has no case of its own, yields a
			// tab. With Delimiter = Other and OverrideDelimiter left at '.', the result is '.'.
			char delim = '\x0009';
			switch (ed)
			{
				case EDelim.Comma:
					delim = ',';
					break;
				case EDelim.Semicolon:
					delim = ';';
					break;
				case EDelim.Other:
					delim = OverrideDelimiter;
					break;
			}
			return delim;
		}

		public char GetDelimiter()
		{
			return GetDelimiter(Delimiter);
		}

        /// <summary>
        /// Returns null for a file with no entry; callers only ever get the hashed form.
        /// </summary>
        public string GetStoredHashForFile(string sfn)
        {
            string sHash;
            if (!FileHashDictionary.TryGetValue(sfn, out sHash))
                return null;
            return sHash;
        }

        /// <summary>
        /// Keeps at most one hash per file name. An empty or null password deletes any existing
        /// entry; any other password is hashed with SHA2 through FormPassword and then added or
        /// overwritten. The ContainsKey check chooses between the indexer and Add because Add
        /// throws on a key that is already present.
        /// </summary>
        public void UpdateHashedPassword(string sfn, string sPassword)
        {
            bool bHaveEntry = FileHashDictionary.ContainsKey(sfn);
            if (string.IsNullOrEmpty(sPassword))
            {
                if (bHaveEntry)
                    FileHashDictionary.Remove(sfn);
            }
            else
            {
                string sHashed = FormPassword.HashPassword(sPassword, FormPassword.EHash.SHA2);
                if (bHaveEntry)
                {
                    FileHashDictionary[sfn] = sHashed;
                }
                else
                {
                    FileHashDictionary.Add(sfn, sHashed);
                }
            }
 
        }

        /// <summary>
        /// Records that a wallet was opened: the file goes into the history list, becomes
        /// LastFileLoaded only when no favorite is pinned, and has its password hash refreshed or
        /// removed through UpdateHashedPassword.
        /// </summary>
        public void RegisterFileAccess(string sfn, string sPassword)
        {
            string sLast = Path.GetDirectoryName(sfn);
            ListFileHistory.Add(sfn);
            if (!FavoriteFileSet)
                LastFileLoaded = sfn;

            UpdateHashedPassword(sfn, sPassword);
        }

		/// <summary>
		/// LoadedDocumentPath comes from the XMLConfig base. Returns its directory only when the
		/// path is set and that directory exists; otherwise returns null.
		/// </summary>
		public string SettingsFolder()
		{
			if (string.IsNullOrEmpty(LoadedDocumentPath))
				return null;
			string sDir = Path.GetDirectoryName(LoadedDocumentPath);
			if (!Directory.Exists(sDir))
				return null;
			return sDir;
		}

		/// <summary>
		/// Never returns null. Any failure, whether UtilitySerializer returns false or throws, ends
		/// with a fresh default Configurator. OnAfterLoading is called on that fresh object so it
		/// gets the same setup as a loaded one, notably the global pattern field list and the
		/// pruned history.
		/// </summary>
		public static Configurator Load()
		{
			string sMsg = null;
            Configurator ret = null;
			try
			{
				if (!UtilitySerializer.Load<Configurator>(null, null, out ret, out sMsg))
					ret = null;
            }
			catch (Exception e)
			{
				sMsg = e.Message;
			}

			if (ret == null)
			{
				ret = new Configurator();
				ret.OnAfterLoading();
			}

			return ret;
		}

		/// <summary>
		/// Copies only the entries whose file still exists into a new dictionary and swaps it in,
		/// instead of removing keys while they are being enumerated.
		/// </summary>
		protected void PurgeHashDictionary()
		{
			CaseInsensitiveStringKeySerializableDictionary<string> dict = new CaseInsensitiveStringKeySerializableDictionary<string>();
			foreach(string skey in FileHashDictionary.Keys)
			{
				if (File.Exists(skey))
				{
					dict.Add(skey, FileHashDictionary[skey]);
				}
			}
			FileHashDictionary = dict;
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


		/// <summary>
		/// Stores a Clone of the global TabbedField.CurrentDynamicFields in PatternFields so that
		/// field patterns changed at run time are written out. It then drops hash entries for
		/// missing files and prunes the history list.
		/// </summary>
		protected override void OnBeforeSaving()
		{
			base.OnBeforeSaving();

			PatternFields = TabbedField.CurrentDynamicFields.Clone();

			PurgeHashDictionary();
			ListFileHistory.Prune();
		}

		/// <summary>
		/// The embedded DefaultPatternList.xml is read only when no pattern fields were stored and
		/// the resource has not been read before. Setting PatternFieldsLoadedFromResource first
		/// means a later load with an empty list keeps it empty instead of reloading the defaults.
		/// A failed resource read falls back to an empty list.
		/// </summary>
		protected override void OnAfterLoading()
		{
			base.OnAfterLoading();
			PatternFieldsList pfl = null;

			if ((PatternFields == null || PatternFields.Count == 0) && !PatternFieldsLoadedFromResource)
			{
				PatternFieldsLoadedFromResource = true;
				string sMsg;
				pfl = PatternFieldsList.LoadPatternResources(out sMsg, "DefaultPatternList.xml");
				if (pfl == null)
					pfl = new PatternFieldsList();
			}
			else
				pfl = PatternFields.Clone();

            // for use in general processing
			TabbedField.CurrentDynamicFields = pfl;	
			
			// After the global field list is set, hashes for missing files are dropped, and the
			// history is pruned and then reversed. If LastFileLoaded points to a file that no
			// longer exists, it is cleared together with the favorite flag.
			PurgeHashDictionary();
			ListFileHistory.Prune();
			ListFileHistory.Reverse();
			// purge lost files from "Favorite" and "Last locations"
			if (!string.IsNullOrEmpty(LastFileLoaded) && !File.Exists(LastFileLoaded))
			{
				LastFileLoaded = null;
				FavoriteFileSet = false;
			}
		}
		#endregion
    }
}
