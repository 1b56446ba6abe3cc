// Stand-in for the host's profile node library (SaiNode), written from this project's callers:
// a small in-memory node tree that reads and writes itself as XML.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace SaiNode
{
    /// <summary>A node of a profile: a name, named values, and child nodes.</summary>
    public class Base
    {
        private readonly List<Base> m_children = new List<Base>();
        private Base m_parent;

        public Base()
        {
            Save = true;
            Values = new Dictionary<string, string>();
        }

        public string Name { get; set; }

        /// <summary>Named values written with the node as XML attributes.</summary>
        public Dictionary<string, string> Values { get; private set; }

        /// <summary>False keeps the node (and its children) out of the saved file.</summary>
        public bool Save { get; set; }

        /// <summary>Setting the parent moves the node to the end of the new parent's children; a node given a parent is saved with it.</summary>
        public Base Parent
        {
            get { return m_parent; }
            set
            {
                if (m_parent == value)
                    return;
                if (m_parent != null)
                    m_parent.m_children.Remove(this);
                m_parent = value;
                if (m_parent != null)
                {
                    m_parent.m_children.Add(this);
                    Save = true;
                }
            }
        }

        public int NChildren { get { return m_children.Count; } }

        public Base GetChild(int index)
        {
            return m_children[index];
        }

        public XElement ToXml()
        {
            XElement element = new XElement(GetType().Name);
            if (Name != null)
                element.SetAttributeValue("Name", Name);
            foreach (KeyValuePair<string, string> value in Values)
                element.SetAttributeValue(value.Key, value.Value);
            foreach (Base child in m_children)
                if (child.Save)
                    element.Add(child.ToXml());
            return element;
        }

        /// <summary>Builds the node tree from XML; an element whose type is unknown becomes a plain Base.</summary>
        public static Base FromXml(XElement element)
        {
            Type type = typeof(Base).Assembly.GetType("SaiNode.Schema.SD." + element.Name.LocalName) ?? typeof(Base);
            Base node = (Base)Activator.CreateInstance(type);
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.Name.LocalName == "Name")
                    node.Name = attribute.Value;
                else
                    node.Values[attribute.Name.LocalName] = attribute.Value;
            }
            foreach (XElement child in element.Elements())
                FromXml(child).Parent = node;
            return node;
        }
    }
}

namespace SaiNode.Schema.SD
{
    /// <summary>The root node of a profile file.</summary>
    public class Profile : Base
    {
    }

    /// <summary>A device controller described by a profile.</summary>
    public class Controller : Base
    {
    }
}
