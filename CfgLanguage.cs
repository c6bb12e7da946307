/*
 * Holds one language entry: its name, a default flag, a primary and a sub language identifier, and
 * its collection of strings. All setters are internal, so only code in the same assembly fills an
 * entry. Key is derived from the two identifiers on every read.
 */
using Echelon.LNS.Interop;
using System.Xml.Serialization;
using System.Windows;

namespace bravoRix
{
    [XmlTagAttribute("Language")]
    public class CfgLanguage : ConfigItem
    {
        private bool _defaultFlag;
        private string _name = string.Empty;
        private ushort _primaryLanguageIdentifier;
        private ushort _subLanguageIdentifier;
        private CfgLanguageStrings _languageStrings;

        public CfgLanguage()
        {
            // The strings collection starts empty rather than null, so LanguageStrings can be used
            // right after construction.
            this._languageStrings = new CfgLanguageStrings();
        }

        public bool DefaultFlag
        {
            get { return _defaultFlag; }
            internal set { _defaultFlag = value; }
        }

        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }


        public ushort PrimaryLanguageIdentifier
        {
            get { return _primaryLanguageIdentifier; }
            internal set { _primaryLanguageIdentifier = value; }
        }

        public ushort SubLanguageIdentifier
        {
            get { return _subLanguageIdentifier; }
            internal set { _subLanguageIdentifier = value; }
        }

        /// <summary>
        /// This is computed on each read, so changing either identifier changes the key; no stored
        /// copy goes stale.
        /// </summary>
        public string Key
        {
            get { return Conversion.LanguageIdentifiersToKey(_primaryLanguageIdentifier, _subLanguageIdentifier); }
        }

        public CfgLanguageStrings LanguageStrings
        {
            get { return _languageStrings; }
            internal set { _languageStrings = value; }
        }

        /// <summary>
        /// This always reports the entry as consistent, with an empty result; no field is checked.
        /// </summary>
        public override bool CheckConsistency(out string result)
        {
            result = string.Empty;
            return true;
        }
    }
}
