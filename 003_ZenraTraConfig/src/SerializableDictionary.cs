/*
 * Lets XmlSerializer store a case-insensitive string dictionary: WriteXml emits one Item element
 * per entry, key as attribute and value serialized inside, and ReadXml walks those elements back
 * in.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ZenraTra.Config
{
  // String-keyed dictionary whose keys are compared without case, written by XmlSerializer as
  // <Item Key="...">value</Item> elements.
  public class CaseInsensitiveStringKeySerializableDictionary<T> : Dictionary<string, T>, IXmlSerializable
  {
    /// <summary>
    /// Keys differing only in case are one entry; on reading, a later such item overwrites the
    /// earlier.
    /// </summary>
    public CaseInsensitiveStringKeySerializableDictionary()
      : base( StringComparer.OrdinalIgnoreCase )
    {}

    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml( XmlReader reader )
    {
      XmlSerializer valueSerializer = new XmlSerializer( typeof( T ) );
      // An empty wrapper has no end tag, so this is noted before ReadStartElement consumes it.
      bool bEmpty = reader.IsEmptyElement;
      reader.ReadStartElement();
      if ( bEmpty )
        return;
      reader.MoveToContent();
      while ( reader.NodeType == XmlNodeType.Element )
      {
        string sKey = reader.GetAttribute( "Key" );
        reader.ReadStartElement( "Item" );
        reader.MoveToContent();
        this[ sKey ] = (T) valueSerializer.Deserialize( reader );
        reader.ReadEndElement();
        reader.MoveToContent();
      }
      reader.ReadEndElement();
    }

    public void WriteXml( XmlWriter writer )
    {
      XmlSerializer valueSerializer = new XmlSerializer( typeof( T ) );
      XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
      // The empty mapping keeps xsi and xsd declarations off each value.
      ns.Add( "", "" );
      foreach ( KeyValuePair<string, T> kv in this )
      {
        writer.WriteStartElement( "Item" );
        writer.WriteAttributeString( "Key", kv.Key );
        valueSerializer.Serialize( writer, kv.Value, ns );
        writer.WriteEndElement();
      }
    }
  }
}
