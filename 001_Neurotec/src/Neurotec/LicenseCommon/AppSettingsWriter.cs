/*
 * Keeps a name-to-value table of typed settings and stores it as an XML file in the application's
 * directory. Load parses each property element's name, value and type attributes into an int,
 * DateTime, bool, decimal or string. Save writes the table back, with the type tag derived from
 * each value's runtime type. The typed GetProperty overloads read a value and, when it is absent
 * or of another type, store the default so that a later Save persists it.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;

using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.LicenseCommon
{
	public sealed class AppSettingsWriter
	{
		private const string TypeDecimal = "decimal";
        private const string TypeInteger = "int";
        private const string TypeDate = "date";
        private const string TypeBoolean = "bool";
        private const string TypeString = "str";
        /// <summary>
        /// Maps each property name to a boxed int, DateTime, bool, decimal or string, or to any
        /// object passed to SetProperty.
        /// </summary>
        private readonly Hashtable _properties = new Hashtable();
	    private readonly string _fileName = String.Empty;

		public AppSettingsWriter(string filename)
        {
            _fileName = filename;
        }

		public string FileName
		{
			get { return _fileName; }
		}

		public void Load()
		{
            // A missing file leaves the current table untouched, so defaults stored earlier
            // survive.
            string fullPath = Path.Combine(Utilities.GetCurrentApplicationLocation(), _fileName);
            if (!File.Exists(fullPath))
				return;
			_properties.Clear();
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(fullPath);
			XmlNode rootNode = doc.DocumentElement;
            if (rootNode == null)
                return;
			// Walks the children of the root's first child, matching the config/options/property
			// layout that Save writes.
			for (XmlNode node = rootNode.FirstChild.FirstChild; node != null; node = node.NextSibling)
			{
				if (node.Attributes == null)
					throw new Exception("Failed to find attributes for node");
				string name = node.Attributes["name"].Value;
				string type = node.Attributes["type"].Value;
				string value = node.Attributes["value"].Value;
				object propValue;
				switch (type)
				{
					// Parsing uses the current culture, as Convert.ToString does in Save. An
					// unknown type tag, including "str", keeps the raw text.
					case TypeInteger :
						propValue = int.Parse(value);
						break;
					case TypeDate :
						propValue = DateTime.Parse(value);
						break;
					case TypeBoolean :
						propValue = bool.Parse(value);
						break;
					case TypeDecimal :
						propValue = decimal.Parse(value);
						break;
					default :
						propValue = value;
						break;
				}
				// Hashtable.Add throws on a repeated key, so a duplicate property name aborts the
				// load with the table only partly filled.
				_properties.Add(name, propValue);
			}
		}

		public void Save()
		{
			XmlDocument doc = new XmlDocument();
			XmlNode node = doc.CreateNode(XmlNodeType.Element, "config", "");
			doc.AppendChild(node);
			XmlNode propertyNode = doc.CreateNode(XmlNodeType.Element, "options", "");
			node.AppendChild(propertyNode);
			node = propertyNode;
			// Hashtable key order is unspecified, so the order of elements in the file may change
			// between saves.
			foreach (object name in _properties.Keys)
			{
				object propValue = _properties[name];
				propertyNode = doc.CreateNode(XmlNodeType.Element, "property", "");
				XmlAttribute attr = doc.CreateAttribute("name");
				attr.Value = name.ToString();
				if (propertyNode.Attributes != null)
					propertyNode.Attributes.Append(attr);
				attr = doc.CreateAttribute("value");
				attr.Value = Convert.ToString(propValue);
				if (propertyNode.Attributes != null)
					propertyNode.Attributes.Append(attr);
				attr = doc.CreateAttribute("type");
				// Values of any other type are tagged as string and written through
				// Convert.ToString, so they reload as text.
				if (propValue is int)
					attr.Value = TypeInteger;
				else if (propValue is DateTime)
					attr.Value = TypeDate;
				else if (propValue is bool)
					attr.Value = TypeBoolean;
				else if (propValue is decimal)
					attr.Value = TypeDecimal;
				else if (propValue is string)
					attr.Value = TypeString;
				else
					attr.Value = TypeString;
				if (propertyNode.Attributes != null)
					propertyNode.Attributes.Append(attr);
				node.AppendChild(propertyNode);
		    }
            doc.Save(Path.Combine(Utilities.GetCurrentApplicationLocation(), _fileName));
		}

		public object GetProperty(string name)
		{
			return _properties[name];
		}

		public int GetProperty(string name, int defaultValue)
		{
			int value = defaultValue;

			object propValue = GetProperty(name);
			// A stored value of another type, such as the string "5", is replaced by the default
			// instead of being converted.
			if (propValue != null && propValue is int)
				value = (int)propValue;
			else
				_properties[name] = defaultValue;

			return value;
		}

		public decimal GetProperty(string name, decimal defaultValue)
		{
			decimal value = defaultValue;

			object propValue = GetProperty(name);
			if (propValue != null && propValue is decimal)
				value = (decimal)propValue;
			else
				_properties[name] = defaultValue;

			return value;
		}

		public DateTime GetProperty(string name, DateTime defaultValue)
		{
			DateTime value = defaultValue;

			object propValue = GetProperty(name);
			if (propValue != null && propValue is DateTime)
				value = (DateTime)propValue;
			else
				_properties[name] = defaultValue;

			return value;
		}

		public bool GetProperty(string name, bool defaultValue)
		{
			bool value = defaultValue;

			object propValue = GetProperty(name);
			if (propValue != null && propValue is bool)
				value = (bool)propValue;
			else
				_properties[name] = defaultValue;

			return value;
		}

		public string GetProperty(string name, string defaultValue)
		{
			string value = defaultValue;

			object propValue = GetProperty(name);
			// Any stored non-null value is accepted through ToString, so an int 5 comes back as
			// "5", and unlike the other overloads the table is not rewritten.
			if (propValue != null)
				value = propValue.ToString();
			else
				_properties[name] = defaultValue;

			return value;
		}

		public void SetProperty(string name, object propValue)
		{
			_properties[name] = propValue;
		}
	}
}
