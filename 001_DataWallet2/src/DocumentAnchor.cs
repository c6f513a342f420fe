/*
 * Wraps a DW2Doc so its file path and display name can be reached through one object. FileNamePath
 * reads and writes the document's LoadedDocumentPath and throws ApplicationException when no
 * document is attached.
 */
using System.IO;

namespace DataWallet2
{
	public class DocumentAnchor
	{
		public string FileNamePath
		{
			get
			{
				if (TheDocument == null)
					throw new System.ApplicationException("DocumentAnchor attempt to reference FileNamePath with no document");
				return TheDocument.LoadedDocumentPath;
			}
			set
			{
				if (TheDocument == null)
					throw new System.ApplicationException("DocumentAnchor attempt to reference FileNamePath with no document");
				TheDocument.LoadedDocumentPath = value;
			}
		}

		public DW2Doc TheDocument { get; set; }


		public DocumentAnchor() 
		{
			TheDocument = null;
		}

		public DocumentAnchor(DW2Doc doc) : this()
		{
			TheDocument = doc;		
		}

		/// <summary>
		/// Uses PrettyName when it is set, otherwise the file name without extension. With no
		/// document, that fallback goes through FileNamePath and throws.
		/// </summary>
		public override string ToString()
		{
			if (TheDocument != null && !string.IsNullOrEmpty(TheDocument.PrettyName))
				return TheDocument.PrettyName;
			else
				return Path.GetFileNameWithoutExtension(FileNamePath);
		}
	}
}
