// Stand-in for FairyGUI.Utils.XML (FairyGUI's small XML reader), built on System.Xml: an element with its
// name, text, attributes (typed getters) and child elements. UIPackage reads package descriptions with it;
// the generated classes receive their component's element in ConstructFromXML.
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace FairyGUI.Utils
{
    public class XML
    {
        readonly XmlElement _element;

        public XML(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            _element = doc.DocumentElement;
        }

        XML(XmlElement element) { _element = element; }

        public string name => _element.Name;

        public bool HasAttribute(string attrName) => _element.HasAttribute(attrName);

        public string GetAttribute(string attrName) => GetAttribute(attrName, null);

        public string GetAttribute(string attrName, string defValue) =>
            _element.HasAttribute(attrName) ? _element.GetAttribute(attrName) : defValue;

        public float GetAttributeFloat(string attrName, float defValue = 0f) =>
            float.TryParse(GetAttribute(attrName), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defValue;

        public bool GetAttributeBool(string attrName, bool defValue = false) =>
            bool.TryParse(GetAttribute(attrName), out bool v) ? v : defValue;

        public string[] GetAttributeArray(string attrName, char seperator = ',')
        {
            string s = GetAttribute(attrName);
            if (s == null) return null;
            if (s.Length == 0) return new string[0];
            string[] parts = s.Split(seperator);
            for (int i = 0; i < parts.Length; i++) parts[i] = parts[i].Trim();
            return parts;
        }

        /// <summary>The child elements, in document order.</summary>
        public List<XML> Elements() => Elements(null);

        /// <summary>The child elements with the given name (all of them when null).</summary>
        public List<XML> Elements(string selector)
        {
            List<XML> list = new List<XML>();
            foreach (XmlNode n in _element.ChildNodes)
                if (n is XmlElement e && (selector == null || e.Name == selector)) list.Add(new XML(e));
            return list;
        }

        public override string ToString() => _element.OuterXml;
    }
}
