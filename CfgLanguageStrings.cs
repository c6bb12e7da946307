#region Using Directives

using System;
using System.Xml;
using System.Diagnostics;

#endregion

namespace bravoRix
{
    /// <summary>
    /// LanguageStrings object
    /// </summary>
    [XmlTag("LanguageStrings")]
	public class CfgLanguageStrings : ConfigKeyedCollectionBase<string, CfgLanguageString>
    {
        /// <summary>
        /// Key element name
        /// </summary>
        internal const string KeyElementName = "Key";
        /// <summary>
        /// Must Key not be empty
        /// </summary>
        internal const bool KeyNotEmpty = true;
        /// <summary>
        /// Text element name
        /// </summary>
        internal const string TextElementName = "Text";
        /// <summary>
        /// must Text not be empty
        /// </summary>
        internal const bool TextNotEmpty = false;

        #region Constructor / Destructor / Create / Cleanup

        /// <summary>
        /// Constructor
        /// </summary>
        internal CfgLanguageStrings()
        {
        }

        #endregion Constructor / Destructor / Create / Cleanup

        #region HMX Import/Export

        /// <summary>
        /// Gets the text by key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>String.</returns>
        public string GetTextByKey(string key, bool formatted)
        {
            // Never throws for a missing or null key. The failure is traced with event id 13 and
            // the returned text is a "not found" message, so a caller cannot tell a missing key
            // from a text that reads the same.
            string itemText = string.Empty;

            try
            {
                // formatted chooses FormattedText over the raw Text. Both come from the same
                // stored item.
                if (formatted == true)
                {
                    return this[key].FormattedText;
                }
                else
                {
                    return this[key].Text;
                }
            }
            catch
            {
                itemText = string.Format("LanguageString for '{0}' not found!", key);
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.CfgLanguageStringsTraceId, itemText);
                return itemText;
            }
        }

        /// <summary>
        /// Gets the text by key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>String.</returns>
        public string GetTextByKey(string key)
        {
            // The single-argument form always returns the unformatted Text.
            return GetTextByKey(key, false);
        }

        /// <summary>
        /// Checks if the Key exists in the collection.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns><c>true</c> if exists works; otherwise, <c>false</c>.</returns>
        public bool KeyExistsInCollection(string key)
        {
            string itemText = string.Empty;

            // Existence is tested by reading the item. Any exception, including one for a null
            // key, counts as not found.
            try
            {
                itemText = this[key].Text;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the Item for the Key.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        protected override string GetKeyForItem(CfgLanguageString item)
        {
            // The item's Key is what GetTextByKey and KeyExistsInCollection look up.
            return item.Key;
        }

        /// <summary>
        /// Gets the existing item.
        /// </summary>
        /// <param name="itemElement">The item element.</param>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        protected internal override bool GetExistingItem(XmlElement itemElement, ref CfgLanguageString itemObject)
        {
            return false;
        }

        /// <summary>
        /// Reads the property.
        /// </summary>
        /// <param name="itemElement">The item element.</param>
        /// <param name="propertyElement">The property element.</param>
        /// <param name="itemObject">The item object.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        protected internal override bool ReadProperty(XmlElement itemElement, XmlElement propertyElement, ref CfgLanguageString itemObject, ref string result)
        {
            // When any argument is null, this returns false without reading anything, and result
            // stays as it was passed in.
            if ((itemElement != null) && (propertyElement != null) && (itemObject != null))
            {
                switch (propertyElement.Name)
                {
                    case KeyElementName:
                        // A Key or Text that fails its check stops reading with false, and result
                        // carries the check's message.
                        if (!Consistency.CheckString(propertyElement.InnerText, CfgLanguageStrings.KeyElementName, ref result))
                        {
                            return false;
                        }
                        else
                        {
                            itemObject.Key = propertyElement.InnerText;
                        }
                        break;
                    case TextElementName:
                        if (!Consistency.CheckString(propertyElement.InnerText, TextElementName, ref result))
                        {
                            return false;
                        }
                        else
                        {
                            itemObject.Text = propertyElement.InnerText;
                        }
                        break;

                    // An unknown element is reported through result but still returns true, so
                    // reading goes on with the next element.
                    default:
                        Consistency.PropertyNotFound(propertyElement.InnerText, propertyElement.Name, ref result);
                        break;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the properties.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="itemElement">The item element.</param>
        /// <param name="itemObject">The item object.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        protected internal override bool WriteProperties(XmlDocument doc, XmlElement itemElement, ref CfgLanguageString itemObject, ref string result)
        {
            // Export writes no child elements for language strings and reports success.
            return true;
        }

        #endregion
    }

}
