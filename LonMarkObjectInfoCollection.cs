/*
 * Holds LonMark object descriptions keyed by name and offers linear-scan lookups by object index
 * or name. These lookups return null instead of throwing when nothing matches.
 */
namespace bravoRix
{
	using Echelon.LNS.Interop;
	using System.Collections.ObjectModel;
	using bravoRix;


	public class LonMarkObjectInfoCollection : KeyedCollection<string, LonMarkObjectInfo>
	{
		protected override string GetKeyForItem(LonMarkObjectInfo item)
		{
			return item.Name;
		}

		public LcaLonMarkObject GetLnsLonMarkObjectByIndex(int index)
		{
			LcaLonMarkObject lnsLonMarkObject = null;
			foreach (LonMarkObjectInfo item in this)
			{
				if (item.ObjectIndex == index)
				{
					lnsLonMarkObject = item.LnsLonMarkObject;
					break;
				}
			}
			return lnsLonMarkObject;
		}

		/// <summary>
		/// Compares names directly instead of using the keyed lookup, so an unknown name gives null
		/// rather than an exception.
		/// </summary>
		public LcaLonMarkObject GetLnsLonMarkObjectByName(string name)
		{
			LcaLonMarkObject lnsLonMarkObject = null;
			foreach (LonMarkObjectInfo item in this)
			{
				if (item.Name == name)
				{
					lnsLonMarkObject = item.LnsLonMarkObject;
					break;
				}
			}
			return lnsLonMarkObject;
		}

		/// <summary>
		/// An index of 0 or below returns null without a search; otherwise the first item in
		/// collection order with that ObjectIndex is returned.
		/// </summary>
		public LonMarkObjectInfo GetItemByObjectIndex(short index)
		{
			LonMarkObjectInfo item = null;
			if (index > 0)
			{
				foreach (LonMarkObjectInfo candidate in this)
				{
					if (candidate.ObjectIndex == index)
					{
						item = candidate;
						break;
					}
				}
			}
			return item;
		}

		/// <summary>
		/// Searches the named object's OpdParameters for the named parameter, skipping objects
		/// whose list is null, and returns null when either name is not found.
		/// </summary>
		public OpdParameter GetOpdParameterByNameAndLonMarkObjectName(string nameLonMarkObject, string nameOpdParameter)
		{
			OpdParameter opdParameter = null;
			bool found = false;
			foreach (LonMarkObjectInfo item in this)
			{
				if (item.Name != nameLonMarkObject || item.OpdParameters == null)
				{
					continue;
				}
				foreach (OpdParameter candidate in item.OpdParameters)
				{
					if (candidate.Name != nameOpdParameter)
					{
						continue;
					}
					opdParameter = candidate;
					found = true;
					break;
				}
				if (!found)
				{
					continue;
				}
				break;
			}
			return opdParameter;
		}
	}
}
