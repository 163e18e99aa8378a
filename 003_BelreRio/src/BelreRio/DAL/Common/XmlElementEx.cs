using System.Xml;

namespace BelreRio.DAL.Common
{
    /// <summary>
    /// Wraps an XmlElement, which may be null, to find descendant elements by tag name.
    /// </summary>
    public class XmlElementEx
    {
        private XmlElement _element;

        public XmlElementEx(XmlElement Element)
        {
            _element = Element;
        }

        /// <summary>
        /// Gets the first descendant element of that name in document order, or null.
        /// </summary>
        public XmlElement GetFirstElementByTagName(string TagName)
        {
            if (_element == null)
            {
                return null;
            }

            return _element.GetElementsByTagName(TagName).Item(0) as XmlElement;
        }

        /// <summary>
        /// Returns True when a descendant element of that name exists.
        /// </summary>
        public bool CheckTagExists(string TagName)
        {
            return GetFirstElementByTagName(TagName) != null;
        }
    }
}
