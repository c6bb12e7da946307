using System.Collections.ObjectModel;

namespace bravoRix
{
    /// <summary>
    ///  implementation of the OpdParameters
    /// </summary>
    public class OpdParameters : KeyedCollection<string, OpdParameter>
    {
        /// <summary>
        /// returns the key
        /// </summary>
        /// <param name="item">collection item</param>
        /// <returns>the key</returns>
        protected override string GetKeyForItem(OpdParameter item)
        {
            // The item name is the key, so two parameters with the same name cannot both be added.
            return item.Name;
        }
    }

    /// <summary>
    /// implementation of the LnsConfigProperties
    /// </summary>
    public class LnsConfigProperties : KeyedCollection<string, LnsConfigProperty>
    {
        /// <summary>
        /// returns the key
        /// </summary>
        /// <param name="item">collection item</param>
        /// <returns>the key</returns>
        protected override string GetKeyForItem(LnsConfigProperty item)
        {
            // The property name is the key, so property names must be unique within the
            // collection.
            return item.Name;
        }
    }
}
