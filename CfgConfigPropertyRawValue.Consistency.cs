/*
 * Checks that a raw configuration property value has both its property name and its raw value
 * filled in. Each failed check adds one line to a result string passed by reference, so several
 * checks in a row build one multi-line report.
 */
using System;
using Echelon.LNS.Interop;
using System.Xml.Serialization;
using System.Windows;
using Microsoft.Win32;

namespace bravoRix
{
    [Serializable]
    [XmlTagAttribute("ConfigPropertyRawValue")]
    public partial class CfgConfigPropertyRawValue : ConfigItem
    {
        public CfgConfigPropertyRawValue()
        { }

        /// <summary>
        /// Both checks run even when the first one fails. An item missing both fields therefore
        /// reports two lines, the ConfigPropertyName line first and then the RawValue line.
        /// </summary>
        public override bool CheckConsistency(out string result)
        {
            result = string.Empty;
            bool consistency = true;
            if (!Consistency.CheckString(m_configPropertyName, "ConfigPropertyName", ref result)
            )
            {
                consistency = false;
            }

            if (!Consistency.CheckString(m_rawValue, "RawValue", ref result)
            )
            {
                consistency = false;
            }
            return consistency;
        }

    }

    static class Consistency
    {
        /// <summary>
        /// Null, empty and whitespace-only text all fail. For example, "  " appends one line and
        /// returns false, while "a" leaves result untouched and returns true.
        /// </summary>
        public static bool CheckString(string value, string name, ref string result)
        {
            if (String.IsNullOrWhiteSpace(value))
            {
                result += String.Format("'{0}' has no value\r\n", name);
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// This only appends a line and returns nothing, so the caller decides whether an
        /// unprocessed property counts as a failure.
        /// </summary>
        public static void PropertyNotFound(string value, string name, ref string result)
        {
            result += string.Format("Property '{0}' with value '{1}' could not be processed\r\n", name, value);
        }
    }
}
