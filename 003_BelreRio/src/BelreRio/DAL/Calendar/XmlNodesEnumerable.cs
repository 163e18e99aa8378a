/*
 * Adapts an XPathNodeIterator so its results can be walked with foreach or collected into an
 * XmlNode array, turning each position into the XmlNode behind it. The enumerable and every
 * enumerator it creates share one iterator and never clone it, so the results can be read only
 * once: after ToArray or a foreach reaches the end, a later pass finds nothing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using BelreRio.DAL.Calendar;

namespace BelreRio.DAL.Calendar
{
    public class XmlNodesEnumerable : IEnumerable
    {
        private XPathNodeIterator _iterator;

        public XmlNodesEnumerable(XPathNodeIterator iterator)
        {
            this._iterator = iterator;
        }

        public XmlNode[] ToArray()
        {
            ArrayList arrayList = new ArrayList();
            IEnumerator enumerator = new XmlNodesEnumerator(_iterator);

            while (enumerator.MoveNext())
                arrayList.Add(enumerator.Current);

            // The typed cast cannot fail, because Current returns only XmlNode values and throws
            // for any other position.
            return (XmlNode[])(arrayList.ToArray(typeof(XmlNode)));
        }

        private class XmlNodesEnumerator : IEnumerator
        {
            private XPathNodeIterator _iterator;

            public XmlNodesEnumerator(XPathNodeIterator iterator)
            {
                _iterator = iterator;
            }

            void IEnumerator.Reset()
            {
                throw new NotSupportedException("Can't reset this enumerator.");
            }

            object IEnumerator.Current
            {
                get
                {
                    // Only navigators that implement IHasXmlNode, such as those over an
                    // XmlDocument, can give back a node here.
                    IHasXmlNode node = _iterator.Current as IHasXmlNode;

                    if (node == null)
                    {
                        throw new ArgumentException("Can only traverse XmlNode iterators.");
                    }
                    else
                    {
                        return node.GetNode();
                    }
                }
            }

            bool IEnumerator.MoveNext()
            {
                return _iterator.MoveNext();
            }
        }

        // Allows foreach to use this class
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new XmlNodesEnumerator(_iterator);
        }
    }
}
