using System;
using System.Xml;

/// <summary>
/// Class for XML working.
/// </summary>
public class XMLHelper
{
    /// <summary>
    /// Parses the XML attribute.
    /// </summary>
    /// <returns>The XML attribute.</returns>
    /// <param name="_node">XML node.</param>
    /// <param name="_attributeName">Attribute name.</param>
    public static string ParseXMLAttribute(XmlNode _node, string _attributeName)
    {
        if (_node == null)
        {
            throw new ArgumentNullException("Parameter _node is null");
        }
        if (_node.Attributes == null)
        {
            throw new Exception("No attributes");
        }

        if (string.IsNullOrEmpty(_attributeName))
        {
            throw new ArgumentNullException("Parameter _attributeName is null");
        }

        if (_node.Attributes[_attributeName] == null)
        {
            throw new Exception(string.Format("Wrong attribute '{0}'", _attributeName));
        }

        return _node.Attributes[_attributeName].Value;
    }
}
