/*
 * Builds and saves a tree of BELVONIATag objects from XML along the same paths as F2UTag: the
 * document's top-level elements become children of an unnamed FPLXML, each element becomes a tag
 * through LoadFromNode, and SaveChildren with SaveToNode writes the tree back into a fresh
 * XmlDocument. It differs in its accessors and output. A missing string attribute comes back as
 * the empty string, and booleans are matched against the exact text "true". Every getter has an
 * overload without a default, the string form is written with only the document's content, and
 * files are UTF-8 without a byte-order mark.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Text;
using System.IO;
using UnityEngine;
using ValdeFen.Analytics;

/// <summary>
/// The first child of each name sits in _children; names seen more than once keep all their
/// children in _childrenList, which is what gets saved for them.
/// </summary>
public class BELVONIATag {

	// Members
	private const char SEPARATOR = ',';
	private const string TRUE_BOOLEAN = "true";
	private const string FALSE_BOOLEAN = "false";
	private string _name;
	
	private Dictionary<string,BELVONIATag> _children = new Dictionary<string,BELVONIATag>();
	public Dictionary<string, BELVONIATag> Children
	{
		get { return _children; }
	}

	private Dictionary<string,string> _attributes = new Dictionary<string, string>();
	public Dictionary<string, string> Attributes
	{
		get { return _attributes; }
	}

	private string _text = string.Empty;
	public string Text
	{
		set { _text = value; }
		get { return _text; }
	}

	/// <summary>
	/// For a name listed here, SaveChildren writes from this list and skips the single entry in
	/// _children, so the list must also hold the first child.
	/// </summary>
	private Dictionary<string, List<BELVONIATag>> _childrenList = new Dictionary<string, List<BELVONIATag>>();
	public Dictionary<string, List<BELVONIATag>> ChildrenList
	{
		// Reading this property copies every _children entry that has no list yet into a one-item
		// list, so after any read every child name has a list.
		get 
		{
			foreach (KeyValuePair<string, BELVONIATag> _keyValue in _children)
			{
				if(!_childrenList.ContainsKey(_keyValue.Key))
				{
					List<BELVONIATag> _newList = new List<BELVONIATag>();
					_newList.Add(_keyValue.Value);
					_childrenList.Add(_keyValue.Key, _newList);
				}
			}
			
			return _childrenList;
		}
	}

	public string Name
	{
		set { _name = value; }
		get { return _name; }
	}

	public BELVONIATag() 
	{
		
	}

	public BELVONIATag(string name)
	{
		_name = name;
	}

	public BELVONIATag(string name, string text)
	{
		_name = name;
		_text = text;
	}

	public BELVONIATag(XmlNode xmlNode) : this()
	{
		LoadFromNode(xmlNode);
	}

	/// <summary>
	/// Attributes and child elements load first, and InnerText is kept only for a leaf:
	/// &lt;t&gt;hi&lt;/t&gt; gets Text "hi", while a tag with element children keeps Text empty.
	/// </summary>
	public void LoadFromNode(XmlNode node)
	{
        _name = node.Name;

		LoadAttributes(node.Attributes);
		
		LoadChildren(node.ChildNodes);
		
		if (_children.Count == 0 && _childrenList.Count == 0)
		{
			_text = node.InnerText;
		}
	}

	protected void LoadAttributes(XmlAttributeCollection attributeCollection)
	{
		if (attributeCollection != null)
		{
			for (int i = 0; i < attributeCollection.Count; ++i) 
			{
				XmlAttribute attribute = attributeCollection[i];
				// Add throws on a key already present, which happens if the same tag is loaded a
				// second time.
				_attributes.Add(attribute.Name, attribute.Value);
			}
		}
	}
	
	protected void LoadChildren(XmlNodeList nodeList) 
	{
		for (int i = 0; i < nodeList.Count; ++i) 
		{
			XmlNode childNode = nodeList[i];
			
			// Only elements become child tags; text, comments, CDATA and the XML declaration are
			// skipped.
			if (childNode.NodeType == XmlNodeType.Element)
			{
				BELVONIATag childElement = new BELVONIATag(childNode);
				// A repeated name goes through ChildrenList, whose getter first creates the list
				// with the earlier child, so for <r><i/><i/></r> the list ends as [first i, second
				// i].
				if (_children.ContainsKey(childElement.Name))
				{
					ChildrenList[childElement.Name].Add(childElement);
				}
				else 
				{
					_children.Add(childElement.Name, childElement);
				}
			}
		}
	}
	
	protected void SaveToNode(XmlNode xmlNode, XmlDocument xmlDocument) 
	{
		SaveAttributes(xmlNode, xmlDocument);
		
		SaveChildren(xmlNode, xmlDocument);

		// Text is written only on leaf tags, matching the load rule, and an empty Text writes
		// nothing.
		if (_text != string.Empty && _children.Count == 0 && _childrenList.Count == 0)
		{
			xmlNode.InnerText = _text;
		}
	}
	
	protected void SaveChildren(XmlNode xmlNode, XmlDocument xmlDocument) 
	{
		foreach (KeyValuePair<string, BELVONIATag> nodeEntry in _children)
		{
			// Listed names are written in the second loop, so skipping them here keeps the first
			// child from being written twice.
			if(!_childrenList.ContainsKey(nodeEntry.Key))
			{
				if (isValidNodeName(nodeEntry.Key))
				{
					BELVONIATag element = nodeEntry.Value;
					XmlNode childNode = xmlDocument.CreateElement(nodeEntry.Key);
					element.SaveToNode(childNode, xmlDocument);
					xmlNode.AppendChild(childNode);
				}
			}
		}
		
		foreach (KeyValuePair<string, List<BELVONIATag>> nodeEntry in _childrenList)
		{
			if (isValidNodeName(nodeEntry.Key))
			{
				foreach(BELVONIATag tag in nodeEntry.Value)
				{
					XmlNode childNode = xmlDocument.CreateElement(nodeEntry.Key);
					tag.SaveToNode(childNode, xmlDocument);
					xmlNode.AppendChild(childNode);
				}
			}
		}
	}

	private bool isValidNodeName(string nodeName)
	{
		return nodeName != "#text" && nodeName != "xml";
	}

	protected void SaveAttributes(XmlNode xmlNode, XmlDocument xmlDocument) 
	{
		foreach (KeyValuePair<string, string> attributeEntry in _attributes)
		{
			XmlAttribute attribute = xmlDocument.CreateAttribute(attributeEntry.Key);
			attribute.InnerText = attributeEntry.Value;
			xmlNode.Attributes.Append(attribute);
		}
	}
	
	
	
	public void AddChild(BELVONIATag child)
	{
		// Replaces any earlier child of the same name, and drops that name's list so the new child
		// is the one saved.
		_children[child.Name] = child;	
		_childrenList.Remove(child.Name);
	}
	
	/// <summary>
	/// Returns string.Empty, not null, for a missing attribute; the two-argument overload picks
	/// another fallback.
	/// </summary>
	public string GetStringAttribute(string attributeName)
	{
		if (_attributes.ContainsKey(attributeName))
		{
			return _attributes[attributeName];
		}
		
		return string.Empty;
	}
	
	public string GetStringAttribute(string attributeName, string defaultValue)
	{
		if (_attributes.ContainsKey(attributeName))
		{
			return _attributes[attributeName];
		}
		
		return defaultValue;
	}
	
	/// <summary>
	/// The overloads without a default fall back to 0, 0f or false; a present number is still
	/// parsed and throws if the text is not numeric.
	/// </summary>
	public int GetIntAttribute(string attributeName)
	{
		return GetIntAttribute (attributeName, 0);
	}
	
	public int GetIntAttribute(string attributeName, int defaultValue)
	{
		if (_attributes.ContainsKey(attributeName))
		{
			return int.Parse(_attributes[attributeName]);
		}
		
		return defaultValue;
	}

	public float GetFloatAttribute(string attributeName)
	{
		return GetFloatAttribute(attributeName, 0f);
	}
	
	public float GetFloatAttribute(string attributeName, float defaultValue)
	{
		if (_attributes.ContainsKey(attributeName))
		{
			return float.Parse(_attributes[attributeName]);
		}
		
		return defaultValue;
	}
	
	public bool GetBoolAttribute(string attributeName)
	{
		return GetBoolAttribute (attributeName, false);
	}
	
	public bool GetBoolAttribute(string attributeName, bool defaultValue)
	{
		if (_attributes.ContainsKey(attributeName))
		{
			// Only the exact lowercase text "true" reads as true; a present "True" or "1" gives
			// false rather than the default.
			return _attributes[attributeName] == TRUE_BOOLEAN;
		}
		
		return defaultValue;
	}

	public object GetEnumAttribute(string attributeName, object defaultValue)
	{
		if (_attributes.ContainsKey(attributeName))
		{
			// The enum type comes from defaultValue, so the default must be a value of the wanted
			// enum; the boxed result needs a cast.
			return Enum.Parse(defaultValue.GetType(), _attributes[attributeName]);
		}
		
		return defaultValue;
	}
	
	public Vector3 GetVectorAttribute (string attributeName, Vector3 defaultValue)
	{
		// Components are read in order and missing trailing parts fall back to the default: "4"
		// with default (0,1,2) gives (4,1,2).
		if (_attributes.ContainsKey(attributeName))
		{
			string _tupleString = _attributes [attributeName];
			string[] _values = _tupleString.Split (SEPARATOR);
			
			float _x = (_values.Length > 0 ? float.Parse (_values [0], CultureInfo.InvariantCulture) : defaultValue.x);
			float _y = (_values.Length > 1 ? float.Parse (_values [1], CultureInfo.InvariantCulture) : defaultValue.y);
			float _z = (_values.Length > 2 ? float.Parse (_values [2], CultureInfo.InvariantCulture) : defaultValue.z); 
			
			return new Vector3 (_x, _y, _z);
		}
		
		return defaultValue;
	}
	
	public Color GetColorAttribute (string attributeName, Color defaultValue)
	{
		if (_attributes.ContainsKey(attributeName))
		{
			string _tupleString = _attributes [attributeName];
			string[] _values = _tupleString.Split (SEPARATOR);

			// Same scheme with four parts, so "1,0,0" keeps the default's alpha.
			float _r = (_values.Length > 0 ? float.Parse (_values [0], CultureInfo.InvariantCulture) : defaultValue.r);
			float _g = (_values.Length > 1 ? float.Parse (_values [1], CultureInfo.InvariantCulture) : defaultValue.g);
			float _b = (_values.Length > 2 ? float.Parse (_values [2], CultureInfo.InvariantCulture) : defaultValue.b);
			float _a = (_values.Length > 3 ? float.Parse (_values [3], CultureInfo.InvariantCulture) : defaultValue.a);
			
			return new Color (_r, _g, _b, _a);
		}
		
		return defaultValue;
	}
	
	public void SetStringAttribute(string attributeName, string value)
	{
		_attributes[attributeName] = value;	
	}
	
	public void SetIntAttribute(string attributeName, int value)
	{
		_attributes[attributeName] = value.ToString();	
	}
	
	public void SetFloatAttribute(string attributeName, float value)
	{
		_attributes[attributeName] = value.ToString();	
	}
	
	public void SetBoolAttribute(string attributeName, bool value)
	{
		// Writes exactly the constant that GetBoolAttribute compares against, so values
		// round-trip.
		_attributes[attributeName] = value ? TRUE_BOOLEAN : FALSE_BOOLEAN;	
	}
	
	public void SetEnumAttribute(string attributeName, object value)
	{
		_attributes [attributeName] = Enum.GetName (value.GetType (), value);	
	}

	public void SetVectorAttribute (string attributeName, Vector3 value)
	{
		// Writes x, y and z joined by SEPARATOR, the form GetVectorAttribute splits; (1,2,0)
		// becomes "1,2,0".
		_attributes [attributeName] = value.x.ToString(CultureInfo.InvariantCulture) + SEPARATOR + value.y.ToString(CultureInfo.InvariantCulture) + SEPARATOR + value.z.ToString(CultureInfo.InvariantCulture);
	}
	
	public void SetColorAttribute (string attributeName, Color color)
	{
		_attributes [attributeName] = color.r.ToString(CultureInfo.InvariantCulture) + SEPARATOR 
									+ color.g.ToString(CultureInfo.InvariantCulture) + SEPARATOR 
									+ color.b.ToString(CultureInfo.InvariantCulture) + SEPARATOR
									+ color.a.ToString(CultureInfo.InvariantCulture);
	}
}

/// <summary>
/// Document-level tag: it keeps no name and holds the parsed top-level elements as its children.
/// </summary>
public class FPLXML : BELVONIATag {

	public FPLXML() 
	{
	
	}

	public FPLXML(string data)
	{
		Load(data);
	}

	public FPLXML(TextAsset textAsset)
	{
		Load(textAsset);
	}
	
	public void Load(TextAsset textAsset)
	{
		Load(textAsset.text);
	}
	
	public void Load(string data)
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(data);
		// The document's own child nodes are loaded, so the root element becomes a child of this
		// object; a second load puts the new root beside the old one.
		LoadChildren(xmlDocument.ChildNodes);
	}

	public string GetStringXML()
	{
		XmlDocument xmlDocument = new XmlDocument();
		// The document serves as both parent node and node factory, so the saved children become
		// its top-level elements.
		SaveChildren(xmlDocument, xmlDocument);
		using (StringWriter sw = new StringWriter())
		{
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// WriteContentTo writes only the document's nodes, and no document start is written,
			// so the string carries no XML declaration.
			xmlDocument.WriteContentTo(xtw);
			string xmlString = sw.GetStringBuilder().ToString();
			sw.Close();
			return xmlString;
		}
	}
	
	public void SaveToFile(string filePath)
	{
		XmlDocument xmlDocument = new XmlDocument();
		SaveChildren(xmlDocument, xmlDocument);
		// UTF8Encoding(false) leaves out the byte-order mark, unlike Encoding.UTF8 in
		// F2UXML.SaveToFile.
		using (XmlTextWriter xtw = new XmlTextWriter(filePath, new UTF8Encoding(false)))
		{
			xtw.Formatting = Formatting.Indented;
			xmlDocument.Save(xtw);
			xtw.Close();
		}
	}
	
	public void LoadFromFile(string filePath)
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.Load(filePath);
		LoadChildren(xmlDocument.ChildNodes);
	}
	
	public void SavePreferences(string key)
	{
		// Stores the XML text under key, the entry LoadFromPreferences reads back.
		string xmlString = GetStringXML();
		PlayerPrefs.SetString(key, xmlString);
	}
	
	public void LoadFromPreferences(string key)
	{
		// A missing key gives the empty string, which LoadXml rejects, so Load throws.
		string xmlString = PlayerPrefs.GetString(key);
		Load(xmlString);
	}
}
