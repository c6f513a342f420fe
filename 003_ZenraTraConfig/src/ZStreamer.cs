using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace ZenraTra.Config
{
  // XML serialization of T, deflate-compressed with SharpZipLib.
  public static class ZStreamer<T>
  {
    static XmlSerializer Serializer { get { return new XmlSerializer( typeof( T ) ); } }

    // Inflates the compressed file at sPath into a temporary XML file and reads T from it. Only
    // that temporary file is deleted, when deleteFileAfterUse is set.
    public static T Load( string sPath, bool deleteFileAfterUse )
    {
      string sTemp = Path.GetTempFileName();
      try
      {
        using ( FileStream fsIn = new FileStream( sPath, FileMode.Open, FileAccess.Read, FileShare.Read ) )
        using ( InflaterInputStream zIn = new InflaterInputStream( fsIn ) )
        using ( FileStream fsTemp = new FileStream( sTemp, FileMode.Create, FileAccess.Write ) )
        {
          zIn.CopyTo( fsTemp );
        }
        using ( FileStream fsXml = new FileStream( sTemp, FileMode.Open, FileAccess.Read ) )
        {
          return (T) Serializer.Deserialize( fsXml );
        }
      }
      finally
      {
        if ( deleteFileAfterUse )
          File.Delete( sTemp );
      }
    }

    // Writes T as XML to a temporary file and deflates that into sPath, replacing what was there.
    // Only the temporary file is deleted, when deleteFileAfterUse is set.
    public static void Save( T obj, string sPath, bool deleteFileAfterUse )
    {
      string sTemp = Path.GetTempFileName();
      try
      {
        using ( FileStream fsXml = new FileStream( sTemp, FileMode.Create, FileAccess.Write ) )
        {
          Serializer.Serialize( fsXml, obj );
        }
        using ( FileStream fsTemp = new FileStream( sTemp, FileMode.Open, FileAccess.Read ) )
        using ( FileStream fsOut = new FileStream( sPath, FileMode.Create, FileAccess.Write ) )
        using ( DeflaterOutputStream zOut = new DeflaterOutputStream( fsOut ) )
        {
          fsTemp.CopyTo( zOut );
        }
      }
      finally
      {
        if ( deleteFileAfterUse )
          File.Delete( sTemp );
      }
    }

    public static byte[] SaveBinaryCompresssed( T obj, Encoding encoding )
    {
      using ( MemoryStream ms = new MemoryStream() )
      {
        using ( DeflaterOutputStream zOut = new DeflaterOutputStream( ms ) { IsStreamOwner = false } )
        using ( StreamWriter writer = new StreamWriter( zOut, encoding ) )
        {
          Serializer.Serialize( writer, obj );
        }
        return ms.ToArray();
      }
    }

    public static T LoadBinaryCompressed( byte[] data )
    {
      using ( MemoryStream ms = new MemoryStream( data ) )
      using ( InflaterInputStream zIn = new InflaterInputStream( ms ) )
      {
        return (T) Serializer.Deserialize( zIn );
      }
    }
  }
}
