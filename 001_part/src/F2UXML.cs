/*
 * Maps XML onto a tree of F2UTag objects, each holding a name, a string-to-string attribute table,
 * text and child tags, with typed getters and setters that parse and format the attribute strings.
 * Loading runs from an XmlDocument through LoadChildren, which builds one tag per element with the
 * XmlNode constructor and recurses through LoadFromNode. Saving walks the same tree back through
 * SaveChildren and SaveToNode into a fresh XmlDocument. F2UXML is the document-level wrapper: it
 * has no name of its own, and the source's top-level elements become its children, so the root
 * element is reached through Children rather than being the object itself. Strings, files and
 * PlayerPrefs entries all go through these two paths.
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
/// The first child of each name sits in _children; once a name repeats, all children of that name
/// live in _childrenList, and that list is what gets saved for them.
/// </summary>
public class F2UTag {

	// Members
	public const char SEPARATOR = ',';
	private string _name;
	
	private Dictionary<string,F2UTag> _children = new Dictionary<string,F2UTag>();
	public Dictionary<string, F2UTag> Children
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
	/// For a name that has an entry here, SaveChildren writes from this list and skips the single
	/// entry in _children, so the list must also hold the first child.
	/// </summary>
	private Dictionary<string, List<F2UTag>> _childrenList = new Dictionary<string, List<F2UTag>>();
	public Dictionary<string, List<F2UTag>> ChildrenList
	{
		// Reading this property copies every _children entry that has no list yet into a one-item
		// list, so after any read every child name has a list; children a and b give lists a:[a]
		// and b:[b].
		get 
		{
			foreach (KeyValuePair<string, F2UTag> _keyValue in _children)
			{
				if(!_childrenList.ContainsKey(_keyValue.Key))
				{
					List<F2UTag> _newList = new List<F2UTag>();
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

	public F2UTag() 
	{
		
	}

	public F2UTag(string name)
	{
		_name = name;
	}

	public F2UTag(string name, string text)
	{
		_name = name;
		_text = text;
	}

	public F2UTag(XmlNode xmlNode) : this()
	{
		LoadFromNode(xmlNode);
	}

	/// <summary>
	/// Attributes and child elements load first, and InnerText is kept only when no child element
	/// was found: &lt;t&gt;hi&lt;/t&gt; gets Text "hi", while a tag with element children keeps
	/// Text empty.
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
				F2UTag childElement = new F2UTag(childNode);
				// A repeated name goes through ChildrenList, whose getter first creates the list
				// holding the earlier child, so for <r><i/><i/></r> the list ends as [first i,
				// second i] while _children keeps the first.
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
		foreach (KeyValuePair<string, F2UTag> nodeEntry in _children)
		{
			// Names that have a list are written in the second loop, so skipping them here keeps
			// the first child from being written twice.
			if(!_childrenList.ContainsKey(nodeEntry.Key))
			{
				if (isValidNodeName(nodeEntry.Key))
				{
					F2UTag element = nodeEntry.Value;
					XmlNode childNode = xmlDocument.CreateElement(nodeEntry.Key);
					element.SaveToNode(childNode, xmlDocument);
					xmlNode.AppendChild(childNode);
				}
			}
		}
		
		foreach (KeyValuePair<string, List<F2UTag>> nodeEntry in _childrenList)
		{
			if (isValidNodeName(nodeEntry.Key))
			{
				foreach(F2UTag tag in nodeEntry.Value)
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
	
	
	
	public void AddChild(F2UTag child)
	{
		// Replaces any earlier child of the same name, and drops that name's list so the new child
		// is the one saved.
		_children[child.Name] = child;	
		_childrenList.Remove(child.Name);
	}
	
	/// <summary>
	/// Each getter returns the default only when the name is absent; a present value is parsed, so
	/// malformed text throws from Parse instead of falling back.
	/// </summary>
	public string GetStringAttribute(string attributeName, string defaultValue = null)
	{
		if (_attributes.ContainsKey(attributeName))
		{
			return _attributes[attributeName];
		}
		
		return defaultValue;
	}
	
	public int GetIntAttribute(string attributeName, int defaultValue = 0)
	{
		if (_attributes.ContainsKey(attributeName))
		{
			return int.Parse(_attributes[attributeName]);
		}
		
		return defaultValue;
	}
	
	public float GetFloatAttribute(string attributeName, float defaultValue = 0)
	{
		if (_attributes.ContainsKey(attributeName))
		{
			return float.Parse(_attributes[attributeName]);
		}
		
		return defaultValue;
	}
	
	public bool GetBoolAttribute(string attributeName, bool defaultValue = false)
	{
		if (_attributes.ContainsKey(attributeName))
		{
			// bool.Parse ignores case, so "True" and "true" both read as true; SetBoolAttribute
			// writes lowercase.
			return bool.Parse(_attributes[attributeName]);
		}
		
		return defaultValue;
	}
	
	public object GetEnumAttribute(string attributeName, object defaultValue = null)
	{
		if (_attributes.ContainsKey(attributeName))
		{
			// The enum type comes from defaultValue, so the default must be a value of the wanted
			// enum; the result is boxed and needs a cast.
			return Enum.Parse(defaultValue.GetType(), _attributes[attributeName]);
		}
		
		return defaultValue;
	}
	
	public Vector3 GetVectorAttribute (string attributeName, Vector3 defaultValue)
	{
		// Components are read in order and missing trailing parts fall back to the default: "4"
		// with default (0,1,2) gives (4,1,2), "1,2,3" gives (1,2,3).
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
		_attributes[attributeName] = value.ToString().ToLower();	
	}

	public void SetEnumAttribute(string attributeName, object value)
	{
		// Stores the member's name, which GetEnumAttribute reads back with Enum.Parse.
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
public class F2UXML : F2UTag {

	public F2UXML() 
	{
	
	}

	public F2UXML(string data)
	{
		Load(data);
	}

	public F2UXML(TextAsset textAsset)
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
		// object; loading again into the same object puts the new root beside the old one rather
		// than replacing it.
		LoadChildren(xmlDocument.ChildNodes);
	}
	
	public string GetXMLString()
	{
		XmlDocument xmlDocument = new XmlDocument();
		// The document serves as both parent node and node factory, so the saved children become
		// its top-level elements.
		SaveChildren(xmlDocument, xmlDocument);
		using (StringWriter sw = new StringWriter())
		{
			xmlDocument.Save(sw);
			string xmlString = sw.GetStringBuilder().ToString();
			sw.Close();
			return xmlString;
		}
	}
	
	public void SaveToFile(string filePath)
	{
		XmlDocument xmlDocument = new XmlDocument();
		SaveChildren(xmlDocument, xmlDocument);
		using (XmlTextWriter xtw = new XmlTextWriter(filePath, Encoding.UTF8))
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
	
	public void SaveToPlayerPrefs(string key)
	{
		// Stores the whole XML text under key, the entry LoadFromPlayerPrefs reads back.
		PlayerPrefs.SetString(key, GetXMLString());
	}
	
	public void LoadFromPlayerPrefs(string key)
	{
		// A missing key gives the empty string, which LoadXml rejects, so Load throws.
		Load(PlayerPrefs.GetString(key));
	}
}
