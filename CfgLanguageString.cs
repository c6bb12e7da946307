using System;

namespace bravoRix
{
	/// <summary>
	/// Key-/text-pair tags for fast look-up; text can be empty, then nothing will be shown
	/// </summary>
    // /Configuration/LanguageStrings/LanguageString !!!
    [XmlTag("LanguageString")]
    public class CfgLanguageString : ConfigItem
    {
		private string _key = string.Empty;
		private string _text = string.Empty;

        public CfgLanguageString() { } 

        /// <summary>
        /// key of a language string, i.e. unique and hardcoded
        /// </summary>
        public string Key
		{
			get { return _key; }
			set { _key = value; }
		}

        public string Text
        {
            get { return _text; }
            internal set { _text = value; }
        }

        /// <summary>
        /// example: "Language setting for the application and meta data language.¶Supported languages are de (German) and en (English)."
        /// produces a text with 2 paragraphs
        /// </summary>
        public string FormattedText
        {
            // Each ¶ becomes the platform newline, so "a¶b" produces two lines.
            get { return _text.Replace("¶", Environment.NewLine); }
        }

        /// <param name="result">no consistency checks</param>
        public override bool CheckConsistency(out string result)
        {
            result = string.Empty;
            return true;
        }

        public override string ToString()
        {
            return base.ToString() + " Key: '" + this.Key +"'";
        }
	}
}
