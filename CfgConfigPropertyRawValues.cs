/*
 * Maps ConfigPropertyRawValues XML into a collection of raw name/value entries keyed by property
 * name. The base collection calls ReadProperty for each child element of an item and
 * WriteProperties to emit one child element per field. GetExistingItem reports no existing match
 * for any element.
 */
namespace bravoRix
{
	using System.Xml;
	using bravoRix;


	[System.Serializable]
	[XmlTag("ConfigPropertyRawValues")]
	public class CfgConfigPropertyRawValues : ConfigKeyedCollectionBase<string, CfgConfigPropertyRawValue>
	{
		internal const string ConfigPropertyNameElementName = "ConfigPropertyName";

		internal const string RawValueElementName = "RawValue";

		public CfgConfigPropertyRawValues()
		{
		}

		protected override string GetKeyForItem(CfgConfigPropertyRawValue item)
		{
			return item.ConfigPropertyName;
		}

		protected internal override bool GetExistingItem(XmlElement itemElement, ref CfgConfigPropertyRawValue itemObject)
		{
			return false;
		}

		/// <summary>
		/// Returns false only when an argument is null, the name text fails the string check, or
		/// assigning the raw value throws. An unknown element name is noted in result and still
		/// returns true, so the rest of the item keeps loading.
		/// </summary>
		protected internal override bool ReadProperty(XmlElement itemElement, XmlElement propertyElement, ref CfgConfigPropertyRawValue itemObject, ref string result)
		{
			if (itemElement != null && propertyElement != null && itemObject != null)
			{
				string name = propertyElement.Name;
				if (name != null)
				{
					if (name == ConfigPropertyNameElementName)
					{
						if (!Consistency.CheckString(propertyElement.InnerText, ConfigPropertyNameElementName, ref result))
						{
							return false;
						}
						itemObject.ConfigPropertyName = propertyElement.InnerText;
					}
					else if (name == RawValueElementName)
					{
						try
						{
							itemObject.RawValue = propertyElement.InnerText;
						}
						catch
						{
							return false;
						}
					}
					else
					{
						Conversion.PropertyNotFound(propertyElement.InnerText, propertyElement.Name, ref result);
					}
				}
				return true;
			}
			return false;
		}

		protected internal override bool WriteProperties(XmlDocument doc, XmlElement itemElement, ref CfgConfigPropertyRawValue itemObject, ref string result)
		{
			base.WriteProperty(doc, itemElement, ConfigPropertyNameElementName, itemObject.ConfigPropertyName);
			base.WriteProperty(doc, itemElement, RawValueElementName, itemObject.RawValue);
			return true;
		}
	}
}
