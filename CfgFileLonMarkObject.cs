#region Using Directives
using System;

#endregion

namespace bravoRix
{
    /// <summary>
    /// FileLonMarkObject object
    /// </summary>
    [Serializable]
    [XmlTag("FileLonMarkObject")]
    public class CfgFileLonMarkObject : ConfigItem
    {
        /// <summary>
        /// Name element name
        /// </summary>
        private string _name = string.Empty;
        /// <summary>
        /// ProgramID element name
        /// </summary>
        private string _programID = string.Empty;
        /// <summary>
        /// ConfigPropertyRawValues element name
        /// </summary>
        private CfgConfigPropertyRawValues _configPropertyRawValues;

        #region standard properties

        /// <summary>
        /// Gets or sets the Name property.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the ProgramID property.
        /// </summary>
        public string ProgramID
        {
            get { return _programID; }
            set { _programID = value; }
        }

        /// <summary>
        /// Gets or sets the ConfigPropertyRawValues object.
        /// </summary>
        public CfgConfigPropertyRawValues ConfigPropertyRawValues
        {
            get { return _configPropertyRawValues; }
            set { _configPropertyRawValues = value; }
        }

        #endregion standard properties

        #region overrides

        /// <summary>
        /// Checks if all needed properties are
        /// set and valid
        /// </summary>
        /// <param name="result">Result string</param>
        /// <returns>Ok -> true</returns>
        public override bool CheckConsistency(out string result)
        {
            // Both checks always run, so ok reflects every field, and each failed check adds
            // its line to result.
            result = "";
            bool ok = true;

            if (!Consistency.CheckString(_name, "Name", ref result))
            {
                ok = false;
            }

            if (!Consistency.CheckString(_programID, "ProgramID", ref result))
            {
                ok = false;
            }

            return ok;
        }

        #endregion overrides

        #region constructor/destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CfgFileLonMarkObject()
            : base()
        {
            // Created here so ConfigPropertyRawValues is not null after construction. Only the
            // setter can make it null, and CheckConsistency does not inspect it.
            this._configPropertyRawValues = new CfgConfigPropertyRawValues();
        }
        #endregion constructor/destructor
    }
}
