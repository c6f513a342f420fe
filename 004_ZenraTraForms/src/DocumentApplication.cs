using System;
using System.Windows.Forms;

using ZenraTra.General;

using Microsoft.Win32;
using System.IO;

namespace ZenraTra.Forms
{
	// encapsulate an application that operations on documents
	public class DocumentApplication
	{
		// the path and file name of the exe hosting the application
		protected string sExePathFile = null;
		// a list of the documents supported by this application
		protected RegHandler.DocType[] aDocTypes = null;
		// the extension for the verb
		protected string sArgs = null;

		// a constructor, where you provide the specific details to relate the application
		// to a document type
		public DocumentApplication(string sExePathFile, RegHandler.DocType[] aDocTypes, string sArgs)
		{
			this.sArgs = sArgs;
			this.aDocTypes = aDocTypes;
			this.sExePathFile = sExePathFile;
		}
		// another constructor that assumes ExePathFile has the most sense
		public DocumentApplication(RegHandler.DocType[] aDocTypes, string sArgs) :
			this(Application.ExecutablePath, aDocTypes, sArgs)
		{
		}
		// another constructor that assumes ExePathFile and and extension with
		// a '1' arguments
		public DocumentApplication(RegHandler.DocType[] aDocTypes) :
			this(Application.ExecutablePath, aDocTypes, "\"%1\"")
		{
		}
		// return the key name that tell is we already are registered
		protected string ApplicationKeyName()
		{
			string sApp = Path.GetFileName(sExePathFile);
			string sRet = String.Format("Applications\\{0}", sApp);
			return sRet;
		}
		// return the exact key-name to test for association
		protected string ApplicationCommandKeyName()
		{
			string sKeyName = ApplicationKeyName();
			string sRet = string.Format(@"{0}\shell\open\command", sKeyName);
			return sRet;
		}
		// register to make file associations with us
		public bool Register()
		{
			// if we are already registered, we are good
			if (ApplicationRegistered())
				return true;
			bool bRet = false;
			try
			{
				bRet = RegisterDocuments();
				if (bRet)
				{
					// this is the command string for FileType.  This is not an application path. Typically, all
					// extensions will use the same command. The "%1" tells the shell to copy the filename
					// at the position of the 1. 
					string sCmd = ApplicationCommandKeyName();
					// Quotes the executable path so paths with spaces are passed to the shell as
					// one token.
					string sValueForKey = string.Format(@"""{0}"" {1}", sExePathFile, sArgs);
					using (RegistryKey ModifyFileAssociationKey = RegHandler.RegKeyCreateSafely(Registry.ClassesRoot, sCmd))
						ModifyFileAssociationKey.SetValue(null, sValueForKey, RegistryValueKind.String);
					bRet = true;
				}
			}
			catch (System.Exception ex)
			{
				string sMessage = ex.Message;
				// A failure part way through rolls back the document classes, but a command key
				// already written stays.
				this.UnregisterDocuments();
				bRet = false;
			}
			// associate each document class with this application using a 'shell verb'
			return bRet;
		}
		public bool Unregister()
		{
			bool bRet = false;
			try
			{
				if (DocumentsRegistered()) UnregisterDocuments();
				string sKeyName = ApplicationKeyName();
				RegistryKey rk = RegHandler.RegKeyOpenSafely(Registry.ClassesRoot, sKeyName, false);
				if (rk != null)
				{
					rk.Close();
					// The key is closed before the tree is deleted.
					Registry.ClassesRoot.DeleteSubKeyTree(sKeyName);
				}
				bRet = true;
			}
			catch (System.Exception)
			{
				bRet = false;
			}
			return bRet;
		}
		// register our document types
		protected bool RegisterDocuments()
		{
			bool bRet = true;
			try
			{
				string sPath = Path.GetDirectoryName(this.sExePathFile);
				if (!Directory.Exists(sPath))
					throw new System.Exception("Register Documents: EXE path does not exist");
				foreach (RegHandler.DocType dt in aDocTypes)
				{
					if (dt.AlreadyRegistered() == false)
					{
						// Keeps trying the remaining types after one fails, but the result stays
						// false.
						if (!dt.RegisterDocumentClass(this.sExePathFile)) bRet = false;
					}
				}
			}
			catch (System.Exception ex)
			{
				String sMessage = ex.Message;
				bRet = false;
			}
			return bRet;
		}
		// return whether this app is already registered
		public bool ApplicationRegistered()
		{
			// check for a specific registry key that identifies the app
			string sKeyName = ApplicationCommandKeyName();
			RegistryKey rk = RegHandler.RegKeyOpenSafely(Registry.ClassesRoot, sKeyName, false);
			bool bRet = rk != null;
			// close the key if it was opened
			if (rk != null)
				rk.Close();
			return bRet;
		}
		// return whether the documents have been registered
		public bool DocumentsRegistered()
		{
			// presume the documents are all registered if one is
			if (this.aDocTypes.Length == 0) return true;
			return aDocTypes[0].AlreadyRegistered();
		}
		// unregister all document classes
		protected void UnregisterDocuments()
		{
			foreach (RegHandler.DocType dt in aDocTypes)
			{
				if (dt.AlreadyRegistered())
				{
					dt.UnregisterDocumentClass();
				}
			}
		}
	}
}
