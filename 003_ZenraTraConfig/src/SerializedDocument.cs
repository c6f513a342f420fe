using System;
using System.Diagnostics;
using System.IO;

namespace ZenraTra.Config
{
  // Options saved with every document.
  public class SerializableOptions
  {
    public SerializableOptions()
    {}
  }

  // Base of user documents, which live in the application's document folder rather than in the
  // configuration folder of XMLConfig.
  public abstract class SerializedDocument : UtilitySerializer
  {
    // When set, a document is identified by its namespace-qualified type name, otherwise by the
    // plain type name.
    public static bool UseQualifiedDocumentIdentity { get; set; }

    protected string DocumentIdentity
    {
      get { return UseQualifiedDocumentIdentity ? GetType().FullName : GetType().Name; }
    }

    public SerializedDocument()
      : base()
    {
      DocumentTypeName = DocumentIdentity;
    }

    public override string DefaultDocumentFileNamePath()
    {
      if ( !string.IsNullOrEmpty( LoadedDocumentPath ) )
        return LoadedDocumentPath;

      return Path.Combine( UtilitySerializer.FolderPathDefault(), DocumentFileName );
    }

    protected override void VerifyIdentity()
    {
      string sType = DocumentIdentity;
      if ( string.Compare( this.DocumentTypeName, sType ) != 0 )
      {
        Trace.WriteLine( string.Format( "SerializedDocument: document type {0} loaded into document type {1}", DocumentTypeName, sType ) );
        throw new ApplicationException( "SerializedDocument: loaded document is not of same type" );
      }
      if ( !IsCompatibleVersion() )
      {
        Trace.WriteLine( string.Format( "SerializedDocument: document from version {0} loaded into application version {1}", VersionInformation, DefaultVersion ) );
        throw new ApplicationException(
          string.Format( "SerializedDocument: document version incompatibilty: file is {0}, application is {1}.",
            VersionInformation, UtilitySerializer.DefaultVersion ) );
      }
    }
  }
}
