using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZenraTra.Config
{
  // The file extensions of one document type, filled with a collection initializer.
  public class FileIdentifier : IEnumerable<FileIdentifier.Extension>
  {
    public class Extension
    {
      // Both: usable in every dialog; SaveOpen: for the save and open dialogs.
      public enum EMode { Both, SaveOpen }
      // Single: the one extension a document uses, whether stored as XML or compressed.
      public enum EStore { XML, Compressed, Single }

      public EMode  Mode { get; private set; }
      public EStore Store { get; private set; }
      public string Text { get; private set; }
      public string Description { get; private set; }
      public bool   IsDefault { get; private set; }

      public Extension( EMode mode, EStore store, string sText, string sDescription, bool bIsDefault )
      {
        Mode = mode;
        Store = store;
        Text = sText;
        Description = sDescription;
        IsDefault = bIsDefault;
      }
    }

    public class ExtensionList : List<Extension>
    {
      // The default extension for the store (a Single extension serves every store); null when none.
      public Extension GetDefault( Extension.EStore store )
      {
        return this.FirstOrDefault( x => x.IsDefault && ( x.Store == store || x.Store == Extension.EStore.Single ) );
      }
    }

    public ExtensionList Extensions { get; private set; }

    public FileIdentifier()
    {
      Extensions = new ExtensionList();
    }

    public void Add( Extension ext )
    {
      Extensions.Add( ext );
    }

    // File dialog filter, for example "DataWallet2 documents (*.dw2xz)|*.dw2xz".
    public string Filter( Extension.EMode mode )
    {
      IEnumerable<Extension> exts = Extensions.Where( x => x.Mode == mode || x.Mode == Extension.EMode.Both
        || mode == Extension.EMode.Both );
      return string.Join( "|", exts.Select( x => string.Format( "{0} (*{1})|*{1}", x.Description, x.Text ) ) );
    }

    public IEnumerator<Extension> GetEnumerator()
    {
      return Extensions.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
