using Rect = UnityEngine.Rect;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace GALVENO.WSANative.Serialisers
{
   /// <summary>
   /// WSA Native serialisation.
   /// </summary>
    public static class WSANativeSerialisation
    {
		#region Public methods

		/// <summary>
		/// Serialise object to XML.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <typeparam name="T">Object type.</typeparam>
		/// <returns>The xml.</returns>
        public static string SerialiseToXML<T>(T item)
        {
            // This uses the runtime type rather than T, so a derived object keeps its own fields.
            // GetType throws if item is null.
            XmlSerializer serializer = new XmlSerializer(item.GetType());
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, item);
                // StringWriter reports UTF-16, so the XML declaration in the result says utf-16.
                return writer.ToString();
            }
        }
        
		/// <summary>
		/// Deserialise XML to obejct type T.
		/// </summary>
		/// <param name="xml">Xml.</param>
		/// <typeparam name="T">Object type.</typeparam>
		/// <returns>The object.</returns>
        public static T DeserialiseXML<T>(string xml)
        {
	        // This uses typeof(T), so the XML root must match T. A mismatch throws
	        // InvalidOperationException.
	        XmlSerializer serializer = new XmlSerializer(typeof(T));
	        using (StringReader reader = new StringReader(xml))
	        {
		        XmlReaderSettings settings = new XmlReaderSettings();
		        // With a null resolver the reader does not fetch external DTDs or entities named
		        // in the document.
		        settings.XmlResolver = null;
		        using (XmlReader xmlReader = XmlReader.Create(reader, settings))
		        {
			        return (T)serializer.Deserialize(xmlReader);
		        }
	        }
        }
        
        #endregion
    }
}
