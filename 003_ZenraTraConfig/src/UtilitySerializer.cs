/*
 * Saves and loads configuration documents as XML with the XmlSerializer. A document can be
 * encrypted with a password or compressed, and it is stamped with application name, type name and
 * version so a load can reject a foreign or incompatible file. UtilitySerializer's static
 * constructor builds process-wide defaults: application name and version from the entry assembly,
 * a documents folder and default extensions. Each instance takes its file names from a per-type
 * registry of file identifiers. Save and the static Load methods run the serializer under a
 * thread-static depth counter and the invariant culture, calling the virtual hooks OnBeforeSaving,
 * VerifyIdentity and OnAfterLoading around the work, while XMLConfig supplies the document folder
 * and the identity and version checks.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Globalization;
using System.Text;

using ZenraTra.Encryption;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ZenraTra.General;

namespace ZenraTra.Config
{
  public abstract class UtilitySerializer
  {

#region Constants

    // The least significance level required to match.  Values other than one and two are not believed to be useful.
    //
    // 0  Major sigificance
    // 1  MInor significance
    // 2  Build significance
    // 3  Patch significance
    //
    public enum EVersionLevel {  Major, Minor, Build, Patch }

#endregion

#region Thread Static

    /// <summary>
    /// Counts nested Save and Load calls on the current thread only; each thread has its own count,
    /// so one thread's serialization is not visible to another.
    /// </summary>
    [ThreadStatic]
    protected static int cSerializationDepth = 0;

#endregion

#region Abstract methods

    public abstract string DefaultDocumentFileNamePath();

#endregion

#region Static

    /// <summary>
    /// Lets property code in a derived document tell whether the XmlSerializer is running it inside
    /// Save or Load on this thread.
    /// </summary>
    public static bool           IsSerializationActiveOnThisThread { get { return (cSerializationDepth > 0); } }
    internal static void enterSerialization()
    {   
      cSerializationDepth++;
    }
    internal static void leaveSerialization()
    {       
      // Clamps at zero, so a leave without a matching enter cannot leave the count negative, as
      // when Load fails before it enters.
      if ( (--cSerializationDepth) < 0 )
        cSerializationDepth = 0;
    }

    static protected FileStream OutputFileStream( string sFile )
    {
      // OpenOrCreate keeps an existing file's bytes in place, so callers must truncate after
      // writing. FileShare.None blocks other opens of the file while this stream holds it.
      return new FileStream( sFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None );
    }

    /// <summary>
    /// Falls back to this library's own assembly when there is no entry assembly, so the static
    /// defaults below can still be computed.
    /// </summary>
    public static Assembly  ApplicationAssembly { get { return Assembly.GetEntryAssembly() ?? typeof( UtilitySerializer ).Assembly; } }
    public static string    DefaultApplicationName { get; protected set; }
    public static Version   DefaultApplicationVersion { get; protected set; }
    public static string    DefaultPath { get; set; }
    public static string    DefaultVersion { get; set; }

    public static string DefaultDocumentExtension { get; set; }
    public static string DefaultDocumentExtensionCompressed { get; set; }
    protected static FileIdentifier DefaultFileIdentities { get; private set; }

    [XmlIgnore]
    public static Dictionary<string, FileIdentifier> ExtensionDictionary { get; private set; }

    static UtilitySerializer()
    {      
      cSerializationDepth = 0;
      DefaultApplicationName = ApplicationAssembly.GetName().Name;
      DefaultApplicationVersion = ApplicationAssembly.GetName().Version;
      DefaultVersion = DefaultApplicationVersion.ToString();
      // The default folder is the user's Personal folder plus the application name, for example
      // Personal\MyApp for an entry assembly named MyApp. It is not created here;
      // FolderPathDefault does that on first use.
      string sDoc = System.Environment.GetFolderPath( Environment.SpecialFolder.Personal );
      string sAppName = DefaultApplicationName;
      DefaultPath = Path.Combine( sDoc, sAppName );

      DefaultDocumentExtension = ".xml";
      DefaultDocumentExtensionCompressed = ".zxml";
      ExtensionDictionary = new Dictionary<string, FileIdentifier>();
      // Shared identifier used for any document type that has no entry of its own. It offers one
      // extension for plain XML and one for compressed XML.
      DefaultFileIdentities = new FileIdentifier
      {
        new FileIdentifier.Extension( FileIdentifier.Extension.EMode.Both, FileIdentifier.Extension.EStore.XML,
          DefaultDocumentExtension, "XML Document", true ),
        new FileIdentifier.Extension( FileIdentifier.Extension.EMode.Both, FileIdentifier.Extension.EStore.Compressed,
          DefaultDocumentExtensionCompressed, "Compressed XML Document", true )
      };

    }


    // Do this for new document types
    //
    public static void RegisterExtensions( string sTypeName, FileIdentifier fid )
    {
      // Replaces any earlier entry for the name. It must run before the type's first instance is
      // constructed, because construction adds the default identifier only when no entry exists.
      // Entries are keyed by the simple type name, so same-named types in different namespaces
      // share one entry.
      ExtensionDictionary[ sTypeName ] = fid;
    }    
    public static bool GetFileIdentifier( Type typ, out FileIdentifier fid )
    {
      // Looks up by typ.Name, the same key the constructors and RegisterExtensions use. Returns
      // false with fid null when the type was never registered or constructed.
      return ExtensionDictionary.TryGetValue( typ.Name, out fid );
    }


    public static string ResourceName(string sName, string sFolder = null)
    {
      string sResourceAssembly = UtilitySerializer.DefaultApplicationName;
      return ResourceName( sResourceAssembly, sName, sFolder );
    }


    public static string ResourceName( string sAssembly, string sName, string sFolder = null )
    {
      // Example: ("MyApp", "logo.png", "Images") gives "MyApp.Images.logo.png"; with no folder it
      // gives "MyApp.logo.png".
      return ( sFolder == null) ? string.Format( "{0}.{1}", sAssembly, sName ) :
        string.Format( "{0}.{1}.{2}", sAssembly, sFolder, sName );
    }


    public static System.Drawing.Image GetImageByName( Assembly asm, string sFolder, string imgName, 
      bool bDisposeStream = true )
    {
      // Uses asm's own name as the prefix, the dotted form its manifest resources carry.
      string sResourceName = ResourceName( asm.GetName().Name, imgName, sFolder );

      // Returns null when asm holds no resource of that exact name, before any image is decoded.
      Stream strm = asm.GetManifestResourceStream( sResourceName );
      if (strm == null )
        return null;
      System.Drawing.Image    imgRet = Image.FromStream( strm );
      if ( bDisposeStream )
      {
        strm.Close();
        strm.Dispose();
      }
      return imgRet;
    }
    public static System.Drawing.Image GetImageByName( Type typeBase, string sFolder, string imgName,
      bool bDisposeStream = true )
    {
      return GetImageByName(  typeBase.Assembly, sFolder, imgName, bDisposeStream );      
    }
    public static System.Drawing.Image GetImageByName( string sFolder, string imgName, bool bDisposeStream = true )
    {
      return GetImageByName(  ApplicationAssembly, sFolder, imgName, bDisposeStream );      
    }


    public static Stream GetResourceStream( Assembly asm, string sRes )
    {
      // The name is prefixed with the name of the assembly searched.
      string sResName = ResourceName( asm.GetName().Name, sRes, null );
      // Null when the assembly holds no resource with that name.
      return asm.GetManifestResourceStream( sResName );
    }

    public static Stream GetResourceStream( Type typeBase, string sRes )
    {
      string sResName = ResourceName( typeBase.Assembly.GetName().Name, sRes, null );
      return typeBase.Assembly.GetManifestResourceStream( sResName );
    }

    public static string GetResourceString( Assembly asm, string sResName )
    {
      string sText = null;
      try
      {
        // A missing resource yields a null stream, which makes the StreamReader constructor throw.
        // The catch below turns that, and any read error, into a null return.
        using ( Stream strm = GetResourceStream( asm, sResName ) )
        {
          using ( TextReader rdr = new StreamReader( strm ) )
          {
            sText = rdr.ReadToEnd();
          }
        }      
      }
      catch( Exception exc )
      {
        string s = exc.Message;
      }
      return sText;
    }
    public static string GetResourceString( Type typeBase, string sResName )
    {
      return GetResourceString( typeBase.Assembly, sResName );
    }
    public static string GetResourceString( string sResName )
    {
      return GetResourceString( ApplicationAssembly, sResName );
    }

#endregion

#region Properties

    public SerializableOptions Options { get; set; }
    /// <summary>
    /// Refreshed to the current local time on every save.
    /// </summary>
    public DateTime            LastUpdateTimeStamp { get; set; }
    public string              DocumentTypeName { get; set; }
    /// <summary>
    /// Written from DefaultVersion on save and compared against it on load by IsCompatibleVersion.
    /// </summary>
    public string              VersionInformation { get; set; }

    // Sets "current" application version.  Call before deserialization for a document
    // other than the application document.
    //
    public string              ApplicationName { get; set; }
    /// <summary>
    /// Static, so all documents share it. Every instance constructor sets it back to Minor,
    /// including the instance the serializer creates during Load, so a level assigned before Load
    /// is Minor again by the time VerifyIdentity runs. XMLConfig's version check does not read it.
    /// </summary>
    public static UtilitySerializer.EVersionLevel VersionLevelMatchRequirement { get; set; }

    /// <summary>
    /// Set after a successful Save or Load. While it is set, CurrentDocumentFileNamePath returns it
    /// for both the plain and the compressed form.
    /// </summary>
    [XmlIgnore]
    public string LoadedDocumentPath { get; set; }

    [XmlIgnore]
    public string DefaultExtension { get; set; }
    [XmlIgnore]
    public string DefaultExtensionCompressed { get; set; }
    [XmlIgnore]
    public string DocumentFileName { get; set; }
    [XmlIgnore]
    public string DocumentFileNameCompressed { get; set; }

    // Will not set fileIdentifier if one already exists, unless bForce
    // parameter is true.  
    //
    protected void HandleExtensions( string sTypeName, FileIdentifier fidOverride, bool bForce=false )
    {
      FileIdentifier fid;
      // A type seen for the first time has fidOverride stored; with bForce the existing entry is
      // replaced as well.
      if ( ! ExtensionDictionary.TryGetValue( sTypeName, out fid ) || bForce )
      {
        ExtensionDictionary[ sTypeName ] = fid = fidOverride;
      }
      else if ( bForce )
      {
        fid = fidOverride;
      }

      // Here we should always find something returned by the next two lines

      FileIdentifier.Extension ext = fid.Extensions.GetDefault(FileIdentifier.Extension.EStore.XML );
      FileIdentifier.Extension extCompressed = fid.Extensions.GetDefault(FileIdentifier.Extension.EStore.Compressed );

      // A null lookup keeps the extension already assigned, which the constructor sets to the
      // process-wide default beforehand.
      if ( ext != null )
        this.DefaultExtension = ext.Text;
      if ( extCompressed != null )
      this.DefaultExtensionCompressed = extCompressed.Text;

      // Needs DocumentTypeName set first. For a class named Settings with the default identifier,
      // this gives Settings.xml and Settings.zxml.
      DocumentFileName = string.Format( "{0}{1}", DocumentTypeName, DefaultExtension );
      DocumentFileNameCompressed = string.Format( "{0}{1}",
        DocumentTypeName, DefaultExtensionCompressed );      
    }
#endregion

#region Constructors

    //// Default constructor
    ////
    public UtilitySerializer()
    {
      // Order matters. The default extensions are assigned before HandleExtensions so they remain
      // when a registered identifier has no matching entry. DocumentTypeName is also set before
      // HandleExtensions because the file names are built from it.
      Options = new SerializableOptions();
      DefaultExtension = DefaultDocumentExtension;
      DefaultExtensionCompressed = DefaultDocumentExtensionCompressed;

      SetCreationInfo();
      DocumentTypeName = this.GetType().Name;

      HandleExtensions( DocumentTypeName, DefaultFileIdentities, false );
      VersionLevelMatchRequirement = EVersionLevel.Minor;
    }

    //// Alternate constructor to set document file name
    ////
    public UtilitySerializer( string sDocumentFileName )
      : this()
    {
      // Constructors (including default) must be public and parameterless for xml serializer to function
      //
      this.DocumentFileName = sDocumentFileName;
    }

    public void AdoptIdentity( Type typ, string sAppName=null )
    {
      // Takes the version from the assembly that defines typ, not from the entry assembly. Save
      // runs SetCreationInfo, which replaces ApplicationName and VersionInformation again;
      // DocumentTypeName survives.
      DocumentTypeName = typ.Name;
      VersionInformation = typ.Assembly.GetName().Version.ToString();
      if ( !string.IsNullOrEmpty( sAppName ) )
        ApplicationName = sAppName;
    }

    protected void SetCreationInfo()
    {
      ApplicationName = DefaultApplicationName;
      LastUpdateTimeStamp = DateTime.Now;
      VersionInformation = DefaultVersion;
      ApplicationName = DefaultApplicationName;
    }

#endregion

#region public and virtual methods

    // This method is over ridden in the XMLConfig class
    public static string FolderPathDefault()
    {
      // Creates the folder on first use, so a caller can write to the returned path directly.
      // XMLConfig hides this static method with its own, and code that calls it through
      // UtilitySerializer still reaches this one.
      string sPath = DefaultPath;
      if ( !Directory.Exists( sPath ) )
        Directory.CreateDirectory( sPath );
      return sPath;
    }

    protected virtual void OnBeforeSaving()
    {
    }

    protected virtual void OnAfterSaving()
    {
    }

    protected virtual void OnAfterLoading()
    {}

    protected virtual void VerifyIdentity()
    {}

#region DLL Version matches

    static int[] ParseVersionString( string sVersion )
    {
      string[] sSegs = sVersion.Split( new char[] { '.' } );
      int[] iInvalid = new int[] { -1, -1, -1, -1 };
      int[]  iRet = (int[]) iInvalid.Clone(); // Shallow is fine for this poj of ints
      if ( sSegs.Length != 4 )
        return iRet;

      for ( int i = 0; i < iRet.Length; i++ )
      {
        int iTmp;
        if ( ! int.TryParse( sSegs[ i ], out iTmp ) )
          return iInvalid;
        iRet[ i ] = iTmp;
      }
      return iRet;
    }
    static bool CompareVersionSrings( UtilitySerializer.EVersionLevel evl, string sv1, string sv2 )
    {
      int[] iNums1 = ParseVersionString( sv1 );
      int[] iNums2 = ParseVersionString( sv2 );

      // A -1 in the first slot marks an unparseable string, so a malformed version on either side
      // is never compatible.
      if ( iNums1[0] < 0 || iNums2[0] < 0 )
        return false;

      for ( int i = 0; i <= (int) evl; i++ )
      {
        if ( iNums1[ i ] != iNums2[i] )
          return false;
      }
      return true;
    }
    protected virtual bool IsCompatibleVersion()
    {
      // Compares the running application's version with the version stored in this document.
      if ( string.IsNullOrEmpty( UtilitySerializer.DefaultVersion ) )
        return false;
      if ( string.IsNullOrEmpty( VersionInformation ) )
        return false;

      return CompareVersionSrings( UtilitySerializer.VersionLevelMatchRequirement, 
        UtilitySerializer.DefaultVersion, this.VersionInformation );
    }
#endregion

    public string CurrentDocumentFileNamePath( bool bCompressed )
    {
      // A loaded or saved path wins regardless of bCompressed, and its extension is not swapped.
      if ( !string.IsNullOrEmpty( LoadedDocumentPath ) )
      {
        return LoadedDocumentPath;
      }

      string sDocPath = DefaultDocumentFileNamePath();

      // Only the extension changes: a derived path ending in Settings.xml becomes Settings.zxml
      // when bCompressed is true.
      sDocPath = Path.ChangeExtension( sDocPath, bCompressed ? DefaultExtensionCompressed : DefaultExtension );
      return sDocPath;
    }

    //------------
    // Save
    //------------
    // Serializes "this" object.  Caller should set DocumentFileName, DocumentTypeName,
    // and VersionInformation properties, as desired, before invoking this method.
    //
    // Returns true on success; otherwise, returns false
    //
    public virtual bool Save( out string sMsg )
    {
      return Save( null, null, out sMsg );
    }

    public virtual bool Save( string sPath, string sPassword, out string sMsg )
    {
      sMsg = null;

      FileStream outXML = null;
      // A non-empty password sends the XML through a memory buffer, so it can be encrypted as one
      // block before anything reaches the file.
      bool bEncrypt = ! string.IsNullOrEmpty( sPassword );
      try
      {
        TextWriter outWriter = null;
        MemoryStream msOut = null;

        LastUpdateTimeStamp = DateTime.Now;
        // SetCreationInfo writes the process defaults into ApplicationName and VersionInformation,
        // so those are the values saved. OnBeforeSaving runs afterwards, so a derived class can
        // still adjust them.
        SetCreationInfo();
        OnBeforeSaving();

        if ( string.IsNullOrEmpty( sPath ) )
          sPath = CurrentDocumentFileNamePath( false );

        outXML = UtilitySerializer.OutputFileStream( sPath );

        if ( outXML == null )
          throw new ApplicationException("SerializedDocument: Unable to open output XML document file.");
        if ( bEncrypt )
        {
          msOut = new MemoryStream();
          outWriter = new StreamWriter( msOut );
        }
        else
        {
          outWriter = new StreamWriter( outXML );
        }

        // Entered only after the file is open. The leaveSerialization call in the finally block
        // runs even when this line was never reached, and its clamp absorbs that.
        UtilitySerializer.enterSerialization();

        // Serialization runs under the invariant culture so numbers and dates written to the file
        // do not depend on the user's regional settings. The caller's culture is restored
        // afterwards, also when Serialize throws.
        CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
          // Serializes the runtime type, so a derived document writes its own public members as
          // well.
          XmlSerializer serializer = new XmlSerializer( GetType() );
          serializer.Serialize( outWriter, this );
        }
        finally
        {
          System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }

        // Recorded before encryption and OnAfterSaving, so later saves reuse this path even if one
        // of those steps then throws.
        LoadedDocumentPath = sPath;

        if ( bEncrypt )
        {
          byte[] bytesRaw = msOut.ToArray();
          // EncryptOnce takes the whole serialized document and the password; Load reverses it
          // with DecryptOnce and the same password.
          byte[] bytesEncrypted = RijndaelStream.EncryptOnce( bytesRaw, sPassword );
          outXML.Write( bytesEncrypted, 0, bytesEncrypted.Length );
          msOut.Dispose();
        }
        OnAfterSaving();
      }
      catch ( Exception exc )
      {
        // Any failure, including one from the hooks, is reported through sMsg instead of being
        // thrown. A null sMsg is what makes the method return true.
        sMsg = FormatableException.ExtractMessages( exc );
      }
      finally
      {
        if ( outXML != null )
        {        
          // Truncates whatever the earlier, longer file held past the point just written. The
          // stream is opened with OpenOrCreate, so without this a shorter document would keep
          // stale tail bytes and no longer parse. When serialization or encryption failed before
          // anything was written, the earlier file is kept as it was.
          if ( outXML.Position > 0 )
            outXML.SetLength( outXML.Position ); // Dont leave un flushed bytes at the end of the file!!!
          outXML.Close();
          outXML.Dispose();
        }
        UtilitySerializer.leaveSerialization();
      }
      return ( sMsg == null );
    }

    public static bool Load<TXML>( out TXML txout, out string sMsg )
    where TXML: UtilitySerializer, new()
    {
      return Load<TXML>( null, null, out txout, out sMsg );
    }
    
    
    public static bool Load<TXML>( string sPath, string sPassword, out TXML txout, out string sErrorMessage )
    where TXML: UtilitySerializer, new()      
    {
      sErrorMessage = null;
      txout = null;
      TextReader inReader = null;
      bool bDecrypt = !string.IsNullOrEmpty( sPassword );
      try
      {
        MemoryStream msIn = null;
        XmlSerializer serializer;
        CultureInfo culture;
        Object obj;

        if ( string.IsNullOrEmpty( sPath ) )
        {
          // Builds a throwaway instance only to learn where this type's default document lives.
          TXML xmlTmp = new TXML();
          sPath = xmlTmp.CurrentDocumentFileNamePath( false );
        }
        if ( ! File.Exists( sPath ) )
          throw new ApplicationException(string.Format("UtilitySerializer: Configuration file does not exist: '{0}'",sPath));

        if ( bDecrypt )
        {
          FileStream fsIn = new FileStream( sPath, FileMode.Open, FileAccess.Read );
          byte[] bytesIn = new byte[ fsIn.Length ];
          // Reads the whole file in one call, because decryption works on a complete byte array.
          int iBytesRead = fsIn.Read( bytesIn,0, (int) fsIn.Length );
          fsIn.Close();
          fsIn.Dispose();
          fsIn = null;

          byte[] bytesRaw = RijndaelStream.DecryptOnce( bytesIn, sPassword );
          msIn = new MemoryStream( bytesRaw );
          inReader = new StreamReader( msIn );

          // First few characters better be "?xml version = "1.0"

          string sCheck = inReader.ReadToEnd();
          // Checks that the decrypted text starts with the XML declaration. Text that does not is
          // treated as a failed decryption rather than passed to the parser.
          if ( string.Compare( sCheck, 0, "<?xml version=\"1.0\"", 0, "<?xml version=\"1.0\"".Length ) != 0 )
            throw new ApplicationException("UtilitySerializer: decryption failed.");

          // ReadToEnd consumed the buffer, so the stream is rewound and a fresh reader is given to
          // the serializer.
          msIn.Seek( 0, SeekOrigin.Begin );
          inReader = new StreamReader( msIn );
        }
        else
        {
          inReader = new StreamReader( sPath );
        }
        serializer = new XmlSerializer( typeof( TXML ) );
        UtilitySerializer.enterSerialization();
        // Must match the invariant culture used when saving, or culture-formatted values would
        // parse differently. The caller's culture is restored also when Deserialize throws.
        culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
          obj = serializer.Deserialize( inReader );
        }
        finally
        {
          System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }
        // The cast and the hooks run after the culture is restored. VerifyIdentity may throw to
        // reject the document, and the catch below turns that into an error message.
        txout = (TXML) obj;
        txout.LoadedDocumentPath = sPath;
        txout.VerifyIdentity();
        txout.OnAfterLoading();
        inReader.Close();
        if ( msIn != null )
          msIn.Dispose();
      }
      catch ( Exception exc )
      {
        // Messages are prefixed with "Error: ". Together with the reset below, the caller gets
        // false, a null document and the message.
        sErrorMessage = string.Format( "Error: {0}", FormatableException.ExtractMessages( exc ) );
      }
      finally
      {
        if ( inReader != null )
        {
          inReader.Close();
          inReader.Dispose();
        }
        UtilitySerializer.leaveSerialization();
      }
      if ( sErrorMessage != null )
      {
        txout = null;
      }
      return ( txout != null );
    }

    public static bool LoadCompressed<TXML>( string sPath, string sPassword, out TXML txout, out string sErrorMessage )
    where TXML: UtilitySerializer, new()  
    {
      sErrorMessage = null;
      txout = null;
      TextReader inReader = null;
      bool bDecrypt = ! string.IsNullOrEmpty( sPassword );

      try
      {      
        // Entered first here, unlike in Load, so the counter also covers the path lookup and all
        // ZStreamer work.
        UtilitySerializer.enterSerialization();

        if ( string.IsNullOrEmpty( sPath ) )
        {
          TXML xmlTmp = new TXML();
          sPath = xmlTmp.CurrentDocumentFileNamePath( true );
        }
        if ( ! File.Exists( sPath ) )
          throw new ApplicationException(string.Format("UtilitySerializer: Configuration file does not exist: '{0}'",sPath));

        if ( bDecrypt )
        {
          FileStream fsIn = new FileStream( sPath, FileMode.Open, FileAccess.Read );
          byte[] bytesIn = new byte[ fsIn.Length ];
          int iBytesRead = fsIn.Read( bytesIn,0, (int) fsIn.Length );
          fsIn.Close();
          fsIn.Dispose();
          fsIn = null;

          byte[] bytesRaw = RijndaelStream.DecryptOnce( bytesIn, sPassword );
          // The decrypted bytes go to ZStreamer as compressed data, in the format SaveCompressed
          // produces.
          txout = ZStreamer<TXML>.LoadBinaryCompressed( bytesRaw );
        }
        else
        {
          txout = ZStreamer<TXML>.Load( sPath, deleteFileAfterUse:true );
        }
        txout.LoadedDocumentPath = sPath;
        txout.VerifyIdentity();
        txout.OnAfterLoading();
      }
      catch ( Exception exc )
      {
        // Only the outermost exception's Message is kept here, whereas Load gathers messages
        // through FormatableException.
        sErrorMessage = string.Format( "Error: {0}", exc.Message );
      }
      finally
      {
        if ( inReader != null )
        {
          inReader.Close();
          inReader.Dispose();
        }
        UtilitySerializer.leaveSerialization();
      }
      if ( sErrorMessage != null )
      {
        txout = null;
      }
      return ( txout != null );
    }

    public static bool SaveCompressed<TXML>( string sPath, string sPassword, TXML tx, out string sMsg ) where TXML: UtilitySerializer, new()
    {
      sMsg = null;

      bool bEncrypt = !string.IsNullOrEmpty( sPassword );
      FileStream fsOut = null;
      try
      {
        // Same stamping and hook order as Save, applied to tx instead of to this.
        tx.LastUpdateTimeStamp = DateTime.Now;
        tx.SetCreationInfo();
        tx.OnBeforeSaving();

        if ( string.IsNullOrEmpty( sPath ) )
          sPath = tx.CurrentDocumentFileNamePath( true );

        UtilitySerializer.enterSerialization();
        if ( bEncrypt )
        {
          fsOut = new FileStream( sPath, FileMode.OpenOrCreate, FileAccess.Write );
          if ( fsOut == null )
            throw new ApplicationException( "UtilitySerializer: unable to create encrypted and compressed output file" );
          // Compresses with Encoding.Unicode before encrypting; LoadCompressed decrypts first and
          // then decompresses.
          byte[] bytesRaw = ZStreamer<TXML>.SaveBinaryCompresssed( tx, Encoding.Unicode );
          byte[] bytesEncrypted = RijndaelStream.EncryptOnce( bytesRaw, sPassword );
          fsOut.Write( bytesEncrypted, 0, bytesEncrypted.Length );
          // Truncates to what was just written, since OpenOrCreate would otherwise keep the tail
          // of a longer earlier file.
          fsOut.SetLength( fsOut.Position );
          fsOut.Flush();
          fsOut.Close();
        }
        else
        {
          ZStreamer<TXML>.Save( tx, sPath, deleteFileAfterUse: true );
        }
      }
      catch ( Exception exc )
      {
        sMsg = exc.Message;
      }
      finally
      {
        if ( fsOut != null )
          fsOut.Close();
        UtilitySerializer.leaveSerialization();
      }
      return ( sMsg == null );
    }
#endregion
  }


  /// <summary>
  /// Settings document stored under a per-application and, optionally, per-version folder. After
  /// loading, it rejects any document from another application, another type or another major.minor
  /// version.
  /// </summary>
  public class XMLConfig : UtilitySerializer
  {
    public static string ConfigurationPath { get; set; }
    public static bool ApplyVersionInfo { get; set; }
    public static string SettingsFileNameDefault { get; set; }

    static XMLConfig()
    {
      // Defaults to the user's Personal folder; assign it before the first path lookup to move the
      // settings elsewhere.
      ConfigurationPath = System.Environment.GetFolderPath( Environment.SpecialFolder.Personal );
      ApplyVersionInfo = true;
      SettingsFileNameDefault = @"Settings.xml";
    }

    public static new string FolderPathDefault()
    {
      string sPath = ConfigurationPath;
      sPath = Path.Combine( sPath, DefaultApplicationName );
      if ( !Directory.Exists( sPath ) )
        Directory.CreateDirectory( sPath );
      if ( ApplyVersionInfo )
      {
        sPath = Path.Combine( sPath, DefaultVersion );
        if ( !Directory.Exists( sPath ) )
          Directory.CreateDirectory( sPath );
      }

      return sPath;
    }

    /// <summary>
    /// The base call runs the full UtilitySerializer constructor and then sets DocumentFileName to
    /// the settings file name. XMLConfig documents therefore default to Settings.xml rather than a
    /// name derived from the type.
    /// </summary>
    public  XMLConfig()
      : base( SettingsFileNameDefault )
    {
      // Runs a second time after the base constructor's call, refreshing the timestamp and the
      // defaults.
      SetCreationInfo();
    }

    public XMLConfig( string sSettingsFileName )
      : base( sSettingsFileName )
    {}

    //------------------------
    // DefaultDocumentFileNamePath
    //------------------------

    public override string DefaultDocumentFileNamePath()
    {
      if ( !string.IsNullOrEmpty( LoadedDocumentPath ) )
      {
        return LoadedDocumentPath;
      }

      // Calls XMLConfig's FolderPathDefault, so asking for the path can create folders as a side
      // effect.
      string sPath = FolderPathDefault();

      return Path.Combine( sPath, DocumentFileName );

    }


    protected override bool IsCompatibleVersion()
    {
      if ( string.IsNullOrEmpty( UtilitySerializer.DefaultVersion ) )
        return false;
      if ( string.IsNullOrEmpty( VersionInformation ) )
        return false;

      string[] sDefaultFormat = UtilitySerializer.DefaultVersion.Split(new char[]{'.'});

      string[] sThisFormat = VersionInformation.Split( new char[]{'.'});

      if ( sThisFormat.Length != 4 || sDefaultFormat.Length != 4 )
        return false;

      bool bMajorMatches = (sThisFormat[0] == sDefaultFormat[0]);
      bool bMinorMatches = (sThisFormat[1] == sDefaultFormat[1]);
      return ( bMajorMatches && bMinorMatches ) ;
    }

    protected override void VerifyIdentity()
    {
      string sAppName = UtilitySerializer.DefaultApplicationName;
      // Checks run in order: application, then type, then version. The first mismatch is traced
      // and thrown, and Load reports it as its error message.
      if ( string.Compare( this.ApplicationName, sAppName ) != 0 )
      {
        Trace.WriteLine(string.Format("XMLConfig: document from application {0} loaded into application {1}", ApplicationName, sAppName ));
        throw new ApplicationException( "XMLConfig: loaded document is not from this application ");
      }
      string sType = this.GetType().Name;
      if ( string.Compare( this.DocumentTypeName, sType ) != 0 )
      {
        Trace.WriteLine(string.Format("XMLConfig: document type {0} loaded into document type {1}", DocumentTypeName,sType));
        throw new ApplicationException( "XMLConfig: loaded document is not of same type");
      }
      if ( !IsCompatibleVersion() )
      {
        Trace.WriteLine(string.Format("XMLConfig: document from version {0} loaded into application version {1}", VersionInformation, DefaultVersion ));
        throw new ApplicationException(
          string.Format( "XMLConfig: document version incompatibilty: file is {0}, application is {1}.",
            VersionInformation, UtilitySerializer.DefaultVersion ) );
      }
    }
  }


}
