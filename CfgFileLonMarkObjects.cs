/*
 * Holds a keyed collection of LonMark object entries that are read from and written to XML, keyed
 * by each entry's Name. ReadProperty maps one child element at a time onto an entry: Name and
 * ProgramID must hold text, and the nested raw values are read as a collection of their own.
 * WriteProperties emits Name, then ProgramID, then that nested collection under the item element.
 * GetExistingItem reports no match for any element and leaves itemObject unchanged. The three
 * element-name constants are shared by the read and write paths, so renaming one changes both the
 * expected and the produced XML.
 */
using System;
using Echelon.LNS.Interop;
using System.Xml;
using System.Xml.Serialization;

namespace bravoRix
{
    [Serializable]
    [XmlTagAttribute("FileLonMarkObjects")]
    public class CfgFileLonMarkObjects : ConfigKeyedCollectionBase<string, CfgFileLonMarkObject>
    {
        internal const string NameElementName = "Name";
        internal const string ConfigPropertyValuesElementName = "ConfigPropertyRawValues";
        internal const string ProgramIDElementName = "ProgramID";

        public CfgFileLonMarkObjects() : base()
        {

        }

        /// <summary>
        /// The key is the entry's Name, which is the value ReadProperty stores from the Name
        /// element.
        /// </summary>
        protected override string GetKeyForItem(CfgFileLonMarkObject item)
        {
            return item.Name;
        }

        protected internal override bool GetExistingItem(XmlElement itemElement, ref CfgFileLonMarkObject itemObject)
        {
            return false;
        }

        protected internal override bool ReadProperty(XmlElement itemElement, XmlElement propertyElement, ref CfgFileLonMarkObject itemObject, ref string result)
        {
            // If any argument is null, the method returns false without touching result.
            if (itemElement != null && propertyElement != null && itemObject != null)
            {
                switch (propertyElement.Name)
                {
                    case NameElementName:
                        // A blank Name or ProgramID appends a message and returns false at once,
                        // leaving that property unset. For example, a Name element holding only a
                        // space fails.
                        if (Consistency.CheckString(propertyElement.InnerText, NameElementName, ref result))
                        {
                            itemObject.Name = propertyElement.InnerText;
                        }
                        else
                            return false;
                        break;
                    case ProgramIDElementName:
                        if (Consistency.CheckString(propertyElement.InnerText, ProgramIDElementName, ref result))
                        {
                            itemObject.ProgramID = propertyElement.InnerText;
                        }
                        else
                            return false;
                        break;
                    case ConfigPropertyValuesElementName:
                        itemObject.ConfigPropertyRawValues.ReadCollection(itemElement);
                        break;

                    // An unknown element name is recorded in result, yet the method still returns
                    // true.
                    default:
                        Conversion.PropertyNotFound(propertyElement.InnerText, propertyElement.Name, ref result);
                        break;
                }
                return true;
            }
            return false;
        }



        /// <summary>
        /// Writes in a fixed order (Name, ProgramID, then the raw value collection) and returns
        /// true whatever the values are.
        /// </summary>
        protected internal override bool WriteProperties(XmlDocument doc, XmlElement itemElement, ref CfgFileLonMarkObject itemObject, ref string result)
        {

                WriteProperty(doc, itemElement, CfgFileLonMarkObjects.NameElementName,
                    itemObject.Name);

                WriteProperty(doc, itemElement, CfgFileLonMarkObjects.ProgramIDElementName,
                    itemObject.ProgramID);

                itemObject.ConfigPropertyRawValues.WriteCollection(doc, itemElement);

            return true;
        }
    }

 
}
