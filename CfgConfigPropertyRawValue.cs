/*
 * Holds one configuration property's name and its raw, unparsed string value, so that a collection
 * can key its entries by name.
 */
namespace bravoRix
{
	using System.ComponentModel;
	using bravoRix;


	public partial class CfgConfigPropertyRawValue
	{
		private string m_rawValue;

		private string m_configPropertyName = string.Empty;

		[DescriptionAttribute("---")]
		public string ConfigPropertyName
		{
			get
			{
				return m_configPropertyName;
			}
			set
			{
				m_configPropertyName = value;
			}
		}

		[DescriptionAttribute("---")]
		public string RawValue
		{
			get
			{
				return m_rawValue;
			}
			set
			{
				m_rawValue = value;
			}
		}

		/// <summary>
		/// RawValue stays null until it is assigned; the name passed here becomes the collection
		/// key.
		/// </summary>
		public CfgConfigPropertyRawValue(string configPropertyName)
		{
			m_configPropertyName = configPropertyName;
		}
	}
}
