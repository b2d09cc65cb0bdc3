// Stand-in for the Lightweight XMLParser: turns XML text into the XMLNode/XMLNodeList tree (read with System.Xml).
using System.Xml;

// A node maps each child element name to an XMLNodeList of nodes, each attribute "@name" to its value,
// and "_text" to the element's text. Parse gives a document node whose one child is the root element,
// so "root>0>row" reaches the "row" elements under <root>.
public class XMLParser
{
    public XMLNode Parse(string content)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml(content);
        XMLNode top = new XMLNode();
        Add(top, document.DocumentElement);
        return top;
    }

    private static void Add(XMLNode parent, XmlElement element)
    {
        XMLNode node = new XMLNode();
        foreach (XmlAttribute attribute in element.Attributes)
        {
            node["@" + attribute.Name] = attribute.Value;
        }
        string text = string.Empty;
        foreach (XmlNode child in element.ChildNodes)
        {
            if (child is XmlElement)
            {
                Add(node, (XmlElement)child);
            }
            else if (child is XmlText || child is XmlCDataSection)
            {
                text += child.Value;
            }
        }
        node["_text"] = text.Trim();
        XMLNodeList list = parent[element.Name] as XMLNodeList;
        if (list == null)
        {
            list = new XMLNodeList();
            parent[element.Name] = list;
        }
        list.Push(node);
    }
}
