using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml;

namespace bravoRix
{
    /// <summary>
    /// Base class for collections read from nested XML in the form root &gt; collection tag &gt;
    /// item tag &gt; property elements. The tag names come from XmlTagAttribute on the collection
    /// type and on TItem.
    /// </summary>
    public abstract class ConfigKeyedCollectionBase<TKey, TItem> : KeyedCollection<TKey, TItem>
        where TItem : ConfigItem, new()            
    {
        #region methods
        /// <summary>
        /// writing the properties of the TItem into the XML document
        /// </summary>
        /// <param name="doc">XML document</param>
        /// <param name="itemElement">XML element</param>
        /// <param name="itemObject">TItem</param>
        /// <returns>if successful true else false</returns>
        protected internal abstract bool WriteProperties(XmlDocument doc, XmlElement itemElement, ref TItem itemObject, ref string result);
        /// <summary>
        ///  reading the XML element and writing the properties in a TItem
        /// </summary>
        /// <param name="itemElement">XML element</param>
        /// <param name="propertyElement">XML property element</param>
        /// <param name="itemObject">TItem</param>
        /// <returns>if successful true else false</returns>
        protected internal abstract bool ReadProperty(XmlElement itemElement, XmlElement propertyElement, ref TItem itemObject, ref string result);
        /// <summary>
        /// implementation for filling existing a TItem for to read.
        /// </summary>
        /// <param name="itemElement">XML element</param>
        /// <param name="itemObject">TItem</param>
        /// <returns>if successful true else false, if not successful the TItem returns newly generated</returns>
        protected internal abstract bool GetExistingItem(XmlElement itemElement, ref TItem itemObject);
        /// <summary>
        /// reading an element with collection elements
        /// </summary>
        /// <param name="rootElement">XML element containing collection elements</param>
        /// <returns>if successful true else false</returns>
        /// <remarks>
        /// is needed if for the TItem more than one entry shall be created
        /// </remarks>
        internal bool ReadCollection(XmlElement rootElement)
        {
            // check element
            if (rootElement == null)
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("higher element for element '{0}' not valid", this.GetType().Name)));
                return false;
            }

            // check if the element has child nodes
            if (!rootElement.HasChildNodes)
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("subordinated elements for element  '{0}' not available", rootElement.Name)));
                return false;
            }
                     

            // get child node collection
            XmlNodeList itemNodes = null;

            try
            {
                itemNodes = rootElement.ChildNodes;
            }
            catch
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("subordinated elements for element '{0}' coud not be read", rootElement.Name)));
                return false;
            }

            bool addItem = false;


            XmlElement itemElement = null;
            bool error = false;

            // Only children named with the collection tag are read, and other nodes are ignored.
            // The result is true if at least one item was added anywhere.
            foreach (XmlNode itemNode in itemNodes)
            {
                error = false;
                // is collection element?
                if (itemNode.Name == GetXmlTagForCollection())
                {
                    try
                    {
                        // convert
                        itemElement = (XmlElement)itemNode;
                    }
                    catch
                    {
                        trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("element '{0}' could not be converted", itemNode.Name)));
                        error = true;
                    }

                    // element not valid
                    if (!error && itemElement == null)
                    {
                        trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("element '{0}' could not be converted", itemNode.Name)));
                        error = true;
                    }

                    // add entries 
                    if (!error && ReadCollectionEntries(itemElement))
                    {
                        addItem = true;
                    }
                }
            }

            return addItem;
        }

        /// <summary>
        /// reading an element with entries for a collection element
        /// </summary>
        /// <param name="collectionElement">XML element containing the entries for a collection element</param>
        /// <returns>if successful true else false</returns>
        /// <remarks>
        /// is needed if for the TItem more than one entry shall be created
        /// </remarks>
        private bool ReadCollectionEntries(XmlElement collectionElement)
        {
            // check if the element has child nodes
            if (!collectionElement.HasChildNodes)
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("subordinated elements for element '{0}' not available", collectionElement.Name)));
                return false;
            }

            // get child node collection
            XmlNodeList itemNodes = null;

            try
            {
                itemNodes = collectionElement.ChildNodes;
            }
            catch
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("subordinated elements for element '{0}' coud not be read", collectionElement.Name)));
                return false;
            }

            bool addItem = false;

            XmlElement itemElement = null;
            bool error = false;
            TItem itemObject;

            foreach (XmlNode itemNode in itemNodes)
            {
                error = false;

                // is element?
                if (itemNode.Name == GetXmlTagForItem())
                {
                    try
                    {
                        // convert
                        itemElement = (XmlElement)itemNode;
                    }
                    catch
                    {
                        trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("element '{0}' could not be converted", itemNode.Name)));
                        error = true;
                    }

                    // element not valid
                    if (!error && itemElement == null)
                    {
                        trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("element '{0}' could not be converted", itemNode.Name)));
                        error = true;
                    }

                    // add entry                         
                    if (!error)
                    {
                        itemObject = default(TItem);

                        // An item is added only if it parsed, its key is new and it passed
                        // CheckConsistency. Rejected items are traced and skipped without stopping
                        // the remaining items.
                        if (ReadItem(itemElement, out itemObject) && (itemObject != null))
                        {
                            this.Add(itemObject);
                            trace(new TraceEventArgs(TraceEventType.Verbose, (int)Event.ConfigKeyedCollectionBase, string.Format("added element '{0}' with key '{1}'", itemObject.GetType().Name, GetKeyForItem(itemObject).ToString())));
                            addItem = true;
                        }                        
                    }
                }
            }

            return addItem;
        }

        /// <summary>
        /// reading the element
        /// </summary>
        /// <param name="itemElement">XML element</param>
        /// <param name="itemObject">TItem</param>
        /// <returns>if successful true else false</returns>
        internal bool ReadItem(XmlElement itemElement, out TItem itemObject)
        {
            string result = string.Empty;
            itemObject = default(TItem);

            // check if element is valid
            if (itemElement == null)
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, "element not valid"));
                return false;
            }

            // change item if needed
            TItem itemObjectToFill = null;
            itemObjectToFill = default(TItem);

            // try to find an existing item (if needed)
            if (GetExistingItem(itemElement, ref itemObject))
            {
                itemObjectToFill = itemObject;
            }
            else
            {
                // generate new TItem
                itemObjectToFill = new TItem();
            }


            // get child node collection
            XmlNodeList itemNodes = null;

            try
            {
                itemNodes = itemElement.ChildNodes;
            }
            catch
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("subordinated elements for element '{0}' could not be read", itemElement.Name)));
                return false;
            }

            if (itemNodes == null)
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("subordinated elements for element '{0}' could not be read", itemElement.Name)));
                return false;
            }

            if (itemNodes.Count == 0)
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("subordinated elements for element '{0}' do not exist", itemElement.Name)));
                return false;
            }

            XmlElement itemSubElement = null;
            bool error = false;
            result = string.Empty;

            // get properties for element
            foreach (XmlNode itemNode in itemNodes)
            {
                // is element?
                if (itemNode.NodeType == XmlNodeType.Element)
                {
                    itemSubElement = (XmlElement)itemNode;

                    // read property
                    if (!ReadProperty(itemElement, itemSubElement, ref itemObjectToFill, ref result))
                    {
                        error = true;
                    }
                }
            }

            // check if an error occurred while processing
            if (error)
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("While reading in the values of element '{0}' the following error have been recognised:\r\n{1}", itemElement.Name, result)));
                return false;
            }
            // check if key already exists in collection
            if (CheckIfKeyExists(itemElement, GetKeyForItem(itemObjectToFill)))
            {
                return false;
            }

            result = string.Empty;

            // check the Consistency of the properties written to the TItem
            if (itemObjectToFill.CheckConsistency(out result))
            {
                itemObject = itemObjectToFill;
                return true;
            }
            else
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("element '{0}' with key '{1}' is not consistent:\r\n{2}", itemElement.Name, GetKeyForItem(itemObjectToFill), result)));
                return false;
            }
        }

        /// <summary>
        /// writes the simple properties and entries of a Collection according to the properties of an TItem into an XML document
        /// </summary>
        /// <param name="doc">XmlDocument</param>
        /// <param name="rootElement">XML element containing collection elements</param>
        /// <returns>if successful true else false</returns>
        /// <remarks>
        /// is needed if for the TItem more than one entry shall be created
        /// </remarks>
        public bool WriteCollection(XmlDocument doc, XmlElement rootElement)
        {
            // check XML-Document
            if (doc == null)
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("XML-Document for Element '{0}' not valid.", this.GetType().Name)));
                return false;
            }

            // check element
            if (rootElement == null)
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("higher element for element '{0}' not valid.", this.GetType().Name)));
                return false;
            }

            XmlElement itemElement = null;

            try
            {
                itemElement = doc.CreateElement(GetXmlTagForCollection());
                rootElement.AppendChild(itemElement);
            }
            catch
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("subordinated listing for element '{0}' could not be generated.", this.GetType().Name)));
                return false;
            }

            // write collection entries; a failed entry fails the collection
            return WriteCollectionEntries(doc, itemElement);
        }

        /// <summary>
        ///  writes the simple properties and entries of a Collection according to the properties of an TItem into an XML document
        /// </summary>
        /// <param name="doc"> XmlDocument</param>
        /// <param name="collectionElement">XML element containing collection elements</param>
        /// <returns>false if an entry could not be written, else true</returns>
        private bool WriteCollectionEntries(XmlDocument doc, XmlElement collectionElement)
        {
            bool written = true;
            int count = this.Count;
            TItem itemObject;
            itemObject = default(TItem);

            for (int i = 0; i < count; i++)
            {
                itemObject = this[i];

                bool error = false;
                string result = string.Empty;
                XmlElement itemElement = null;

                try
                {
                    itemElement = doc.CreateElement(GetXmlTagForItem());
                    collectionElement.AppendChild(itemElement);
                }
                catch
                {
                    trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("subordinated Item for element '{0}' could not be generated.", this.GetType().Name)));
                    error = true;
                }

                if (itemElement != null && !error && !this.WriteProperties(doc, itemElement, ref itemObject, ref result))
                {
                    error = true;
                }
                if (error)
                {
                    written = false;
                }
            }
            return written;
        }

        /// <summary>
        /// creates a XML element for a property of an TItem
        /// </summary>
        /// <param name="doc">XML-Document</param>
        /// <param name="itemElement">XML-Element for TItem</param>
        /// <param name="name">key</param>
        /// <param name="innerText">value</param>
        /// <returns>if successful true else false</returns>
        internal bool WriteProperty(XmlDocument doc, XmlElement itemElement, string name, string innerText)
        {
            XmlElement itemSubElement = null;
            return WriteProperty(doc, itemElement, name, innerText, ref itemSubElement);
        }

        /// <summary>
        /// creates a XML element for a property of an TItem
        /// </summary>
        /// <param name="doc">XML-Document</param>
        /// <param name="itemElement">XML-Element for TItem</param>
        /// <param name="name">key</param>
        /// <param name="innerText">value</param>
        /// <returns>if successful true else false</returns>
        internal bool WriteProperty(XmlDocument doc, XmlElement itemElement, string name, string innerText, ref XmlElement itemSubElement)
        {
            bool written = false;

            try
            {
                itemSubElement = doc.CreateElement(name);
                itemSubElement.InnerText = innerText;
                itemElement.AppendChild(itemSubElement);
                // The method returns true only when the element was created and appended.
                written = true;

                trace(new TraceEventArgs(TraceEventType.Verbose, (int)Event.ConfigKeyedCollectionBase, string.Format("added XML entry for element '{0}' with key '{1}'.", name, innerText)));
            }
            catch
            {
                XmlCreateErrorLog(name, itemElement.Name);
            }
            return written;
        }

        /// <summary>
        /// creates an TraceEventArgs for an XML error
        /// </summary>
        /// <param name="itemName">XML element Name</param>
        /// <param name="elementName">XML element Name</param>
        internal void XmlCreateErrorLog(string itemName, string elementName)
        {
            trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("subordinated Item '{0}' for element '{1}' could not be generated.", itemName, elementName)));
        }

        /// <summary>
        /// checks the key
        /// </summary>
        /// <param name="itemElement">XML element containing the Key</param>
        /// <param name="key">key to check</param>
        /// <returns>if successful true else false</returns>
        internal bool CheckStringKey(XmlElement itemElement, string key)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("element '{0}' has no key", itemElement.Name)));
                return false;
            }
            return true;
        }

        /// <summary>
        /// checks if the key exists in the collection
        /// </summary>
        /// <param name="itemElement">XML element</param>
        /// <param name="key">key</param>
        /// <returns>if successful true else false</returns>
        internal bool CheckIfKeyExists(XmlElement itemElement, TKey key)
        {
            return CheckIfKeyExists(itemElement, key, true);
        }

        /// <summary>
        /// checks if the key exists in the collection
        /// </summary>
        /// <param name="itemElement">XML element</param>
        /// <param name="key">key</param>
        /// <param name="tracing">if true an entry in the log</param>
        /// <returns>if successful true else false</returns>
        internal bool CheckIfKeyExists(XmlElement itemElement, TKey key, bool tracing)
        {
            if (this.Contains(key))
            {
                if (tracing)
                {
                    trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase, string.Format("element '{0}' with key '{1}' already available", itemElement.Name, key.ToString())));
                }
                return true;
            }

            return false;
        }
        #endregion methods

        /// <summary>
        /// If the type carries no XmlTagAttribute, the tag is empty and no XML node name will
        /// match.
        /// </summary>
        private string GetXmlTagForCollection()
        {
            string result = string.Empty;
            Type type = this.GetType();

            List<Object> attributes = new List<object>(type.GetCustomAttributes(true));

            attributes.ForEach(xmlTag =>
                {
                    if (xmlTag is XmlTagAttribute)
                    {
                        XmlTagAttribute xmlTagAttribute = (XmlTagAttribute)xmlTag;
                        result = xmlTagAttribute.Name;
                    }
                }
                );

            return result;
        }
        private string GetXmlTagForItem()
        {
            string result = string.Empty;
            Type type = typeof(TItem);

            List<Object> attributes = new List<object>(type.GetCustomAttributes(true));

            attributes.ForEach(xmlTag =>
            {
                if (xmlTag is XmlTagAttribute)
                {
                    XmlTagAttribute xmlTagAttribute = (XmlTagAttribute)xmlTag;
                    result = xmlTagAttribute.Name;
                }
            }
            );

            return result;
        }
        #region Data members
        internal delegate void TraceDelegate(TraceEventArgs e);
        /// <summary>
        /// Bound at construction time to the global configuration, so a Configuration must exist
        /// before any collection is created.
        /// </summary>
        internal TraceDelegate trace = Declarations.GlobalConfiguration.OnTriggerTrace;
        #endregion data members
    }
}
