using System.Xml.Serialization;
using System.Collections.Generic;


// The root node for the xml data.
[XmlRoot("stringresources")]
public class XMLLocalizedStringContainer
{
    //Since we have an array without a root node, we use the XmlArray and XmlArrayItem to serialize that chunk of the XML file.
    [XmlArray("strings")]
    [XmlArrayItem("string")]

    //Create an array of the items serialized
    public List<XMLLocalizedStringNode> xmlLocalizedStringNodes = new List<XMLLocalizedStringNode>();
}

//The node that holds our strings
public class XMLLocalizedStringNode
{
    //What attributes and elements do we want to serialize into. For the id tag the program is expecting an attribute or element called "id"
    //To have the program expect something different add the XmlAtrribute or XmlElement tag and pass the name of what you expect as a string as the first parameter.
    [XmlAttribute("id")]
    public string id;
    /// <summary>
    /// The field names must match the codes in the manager's language array, since they are read by
    /// reflection; a missing one throws.
    /// </summary>
    public string en;
    /// <summary>
    /// These fields are parsed but never read, because the manager's array lacks their codes.
    /// </summary>
    public string sk;
    public string es;
    public string pt;
    public string it;
    public string de;
    public string fr;
    public string ru;
    public string chn;
    public string chns;

}
