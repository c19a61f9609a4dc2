// Stand-in for the XMLParser plug-in that the game uses (XMLParser.Parse and XMLNode.GetValue). It
// can't be had here, so this replacement hands the parsing on to System.Xml.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

public class XMLParser
{
	public XMLNode Parse(string content)
	{
		return new XMLNode(XDocument.Parse(content));
	}
}

public class XMLNode
{
	readonly XContainer container;

	public XMLNode(XContainer container) { this.container = container; }

	// Walks a path such as "string>0>_text": element name, index among those elements, ..., and
	// _text for the element's text. Null when the path does not lead anywhere.
	public string GetValue(string path)
	{
		XContainer node = container;
		List<XElement> found = null;
		foreach (string part in path.Split('>')) {
			if (part == "_text") {
				return (node as XElement)?.Value;
			}
			if (int.TryParse(part, out int index)) {
				if (found == null || index >= found.Count) { return null; }
				node = found[index];
			} else {
				found = node.Elements().Where(e => e.Name.LocalName == part).ToList();
			}
		}
		return null;
	}
}
