/*
 * Loads a collection of languages from configuration XML and picks the one that best fits a
 * culture. Each language is keyed by Conversion.LanguageIdentifiersToKey from its primary and sub
 * identifier, for example "7|1". GetExistingItem rebuilds that key from an item element to find an
 * entry already loaded, and ReadProperty fills an entry one child element at a time.
 * GetBestResource splits a culture's LCID into the same two identifiers, looks up the general and
 * the specific entry, and falls back to the flagged default language.
 */
namespace bravoRix
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Xml;
    using bravoRix;

    [XmlTag("Languages")]
    public class CfgLanguages : ConfigKeyedCollectionBase<string, CfgLanguage>
    {

        #region fields

        internal const string PrimaryLanguageIdentifierElementName = @"PrimaryLanguageIdentifier";
        /// <summary>
        /// Primary identifiers span 10 bits (max 0x03FF) and sub identifiers span 6 bits (max
        /// 0x003F), which is the same split GetBestResource takes from the LCID.
        /// </summary>
        internal const UInt16 PrimaryLanguageIdentifierMinValue = 0x0001;
        internal const UInt16 PrimaryLanguageIdentifierMaxValue = 0x03FF;
        internal const string SubLanguageIdentifierElementName = @"SubLanguageIdentifier";
        internal const UInt16 SubLanguageIdentifierMinValue = 0x0000;
        internal const UInt16 SubLanguageIdentifierMaxValue = 0x003F;
        internal const string NameElementName = @"Name";
        internal const bool NameNotEmpty = true;
        internal const string DefaultFlagElementName = @"DefaultFlag";

        internal const string LanguageStringsElementName = @"LanguageStrings";
        private CfgLanguage _currentLanguage;
        #endregion

        internal CfgLanguages()
        {
        }

        #region properties


        /// <summary>
        /// Returns the default language.
        /// <para>Returns null if no default language is found.</para>
        /// </summary>
        public CfgLanguage DefaultLanguage
        {
            // Returns the first language in collection order whose DefaultFlag is set, so later
            // flagged entries are ignored; an exception while enumerating also yields null.
            get
            {
                try
                {
                    foreach (CfgLanguage cfgLanguage in this)
                    {
                        if (cfgLanguage.DefaultFlag)
                        {
                            return cfgLanguage;
                        }
                    }
                }
                catch
                {
                    return null;
                }
                return null;
            }
        }
        public CfgLanguage CurrentLanguage { get { return _currentLanguage; } internal set { _currentLanguage = value; } }

        #endregion



        #region language block

        #region methods

        protected override string GetKeyForItem(CfgLanguage item)
        {
            return item.Key;
        }

        /// <summary>
        /// Rebuilds the key of an XML item from its identifier elements so that the item can be
        /// matched to an entry already loaded. Returns false if the children cannot be read, an
        /// identifier fails to convert, or no entry has that key.
        /// </summary>
        protected internal override bool GetExistingItem(XmlElement itemElement, ref CfgLanguage itemObject)
        {
            XmlNodeList xmlNodeList = null;
            try
            {
                xmlNodeList = itemElement.ChildNodes;
            }
            catch
            {
                trace(new TraceEventArgs(TraceEventType.Warning, (int)Event.ConfigKeyedCollectionBase,
                                         String.Format("subordinated elements for element '{0}' could not be read.",
                                                       itemElement.Name)));
                return false;
            }

            // An identifier element that is absent leaves its value at 0, so an item with only a
            // primary identifier of 7 gets the key "7|0".
            XmlElement xmlElement = null;
            ushort primaryLanguageIdentifier = 0;
            ushort subLanguageIdentifier = 0;
            // Conversion messages collected here stay local and are discarded; only the boolean
            // outcome reaches the caller.
            string result = String.Empty;
            ushort numericValue = 0;
            string key;
            foreach (XmlNode childNode in xmlNodeList)
            {
                numericValue = 0;
                if (XmlNodeType.Element == childNode.NodeType)
                {
                    if (itemElement != null)
                    {
                        xmlElement = (XmlElement)childNode;

                        // Other child elements, such as Name or DefaultFlag, do not affect the key
                        // and are skipped here.
                        switch (xmlElement.Name)
                        {
                            case CfgLanguages.PrimaryLanguageIdentifierElementName:
                                if (Conversion.StringToValue(xmlElement.InnerText, CfgLanguages.PrimaryLanguageIdentifierElementName, ref result, ref numericValue))
                                {
                                    primaryLanguageIdentifier = numericValue;
                                }
                                else
                                {
                                    return false;
                                }
                                break;
                            case CfgLanguages.SubLanguageIdentifierElementName:
                                if (!Conversion.StringToValue(xmlElement.InnerText, CfgLanguages.SubLanguageIdentifierElementName, ref result, ref numericValue))
                                {
                                    return false;
                                }
                                subLanguageIdentifier = numericValue;
                                break;
                            default:
                                break;
                        }//switch
                    }
                }
            }
            // create the key
            key = Conversion.LanguageIdentifiersToKey(primaryLanguageIdentifier, subLanguageIdentifier);
            
            //now search for the right item
            if (CheckIfKeyExists(itemElement, key, false))
            {
                // The stored entry replaces whatever object the caller passed in, so the caller
                // continues with the loaded entry.
                itemObject = this[key];
                return true;
            }

            return false;            
        }

        /// <summary>
        /// Applies one child element of a language item to itemObject. Each identifier, name or
        /// flag element must pass the string check and convert, or the method returns false with
        /// the reason appended to result. An unknown element name only appends a note and still
        /// returns true.
        /// </summary>
        protected internal override bool ReadProperty(XmlElement itemElement, XmlElement propertyElement, ref CfgLanguage itemObject, ref string result)
        {
            UInt16 numericValue = 0;
            string stringValue = String.Empty;
            bool boolValue = false;

            if (itemElement != null && propertyElement != null && itemObject != null)
            {


                switch (propertyElement.Name)
                {

                    case CfgLanguages.PrimaryLanguageIdentifierElementName:
                        if (!Conversion.StringToValue(propertyElement.InnerText, CfgLanguages.PrimaryLanguageIdentifierElementName, ref result,
                                                ref numericValue))
                        {
                            return false;
                        }
                        itemObject.PrimaryLanguageIdentifier = numericValue;
                        break;
                    case CfgLanguages.SubLanguageIdentifierElementName:
                        if (!Conversion.StringToValue(propertyElement.InnerText, CfgLanguages.SubLanguageIdentifierElementName, ref result,
                                                ref numericValue))
                        {
                            return false;
                        }
                        itemObject.SubLanguageIdentifier = numericValue;
                        break;
                    case CfgLanguages.NameElementName:
                        if (!Consistency.CheckString(propertyElement.InnerText, CfgLanguages.NameElementName, ref result))
                        {
                            return false;
                        }
                        else
                        {
                            itemObject.Name = propertyElement.InnerText;
                        }
                        break;
                    case CfgLanguages.DefaultFlagElementName:
                        // DefaultFlag accepts boolean words or integers, so both "1" and "true"
                        // set it.
                        if (!Conversion.StringToValue(propertyElement.InnerText, CfgLanguages.DefaultFlagElementName, ref result,
                                                ref boolValue))
                        {
                            return false;
                        }
                        itemObject.DefaultFlag = boolValue;
                        break;
                    case CfgLanguages.LanguageStringsElementName:
                        // The nested language strings are read by their own collection, which
                        // receives the whole item element rather than this property element.
                        itemObject.LanguageStrings.ReadCollection(itemElement);
                        break;
                    default:
                        Consistency.PropertyNotFound(propertyElement.InnerText, propertyElement.Name, ref result);
                        break;
                }//switch
            }
            else
            {
                return false;
            }
            return true;
        }

        protected internal override bool WriteProperties(XmlDocument doc, XmlElement itemElement, ref CfgLanguage itemObject, ref string result)
        {
            return true;
        }
        #endregion


        /// <summary>
        /// Return the best resource according to the culture.
        /// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
        public CfgLanguage GetBestResource(CultureInfo culture)
        {
            UInt16 actualPrimaryLangageIdentifier = 0;
            UInt16 actualSubLangageIdentifier = 0;
            CfgLanguage primaryLanguage = null;
            CfgLanguage subLanguage = null;
            string actualKey = String.Empty;
            bool primaryIdNotFound = false;
            bool subIdNotFound = false;

            if (culture != null)
            {
                // The LCID is written as 32 binary digits; the last 10 give the primary
                // identifier, the 6 before them give the sub identifier, and the upper 16 bits are
                // dropped. For LCID 1031 (0x0407) this yields primary 7 and sub 1, so the keys
                // tried are "7|0" and "7|1".
                string binaryLCID = Convert.ToString(culture.LCID, 2).PadLeft(32, '0');
                string primaryLangageIdentifier = binaryLCID.Substring(22);
                string subLangageIdentifier = binaryLCID.Substring(16, 6);
                actualPrimaryLangageIdentifier =
                    Convert.ToUInt16(primaryLangageIdentifier, 2);
                actualSubLangageIdentifier = Convert.ToUInt16(subLangageIdentifier, 2);
                //find first match
                try
                {
                    // The keyed indexer throws when a key is missing, so each catch records
                    // absence rather than an error.
                    actualKey = Conversion.LanguageIdentifiersToKey(actualPrimaryLangageIdentifier, 0);
                    primaryLanguage = this[actualKey];
                }
                catch
                {
                    primaryIdNotFound = true;
                }
                try
                {
                    actualKey = Conversion.LanguageIdentifiersToKey(actualPrimaryLangageIdentifier, actualSubLangageIdentifier);
                    subLanguage = this[actualKey];
                }
                catch
                {
                    subIdNotFound = true;
                }


                if (primaryIdNotFound && subIdNotFound)
                {
                    return this.DefaultLanguage;
                }

                // With only one of the two entries present, that entry is returned unchanged and
                // no strings are merged.
                if (primaryIdNotFound)
                {
                    return subLanguage;
                }
                if (subIdNotFound)
                {
                    return primaryLanguage;
                }
                // check the sublanguages for not existing strings, use the primary language strings instead
                foreach (CfgLanguageString languageString in primaryLanguage.LanguageStrings)
                {
                    // When both entries exist, every string key of the general language that is
                    // missing from the specific one is added to it, so lookups on the returned
                    // language fall back to the general text. This changes the stored specific
                    // entry, so later calls find those strings already present. When the culture's
                    // sub identifier is 0, both keys are equal and the entry is compared with
                    // itself, adding nothing.
                    actualKey = languageString.Key;
                    try
                    {
                        CfgLanguageString cls = subLanguage.LanguageStrings[actualKey];
                    }
                    catch
                    {
                        subLanguage.LanguageStrings.Add(languageString);
                    }
                }
                return subLanguage;

            }
            else
                return this.DefaultLanguage;
        }       
        #endregion
    }
}
