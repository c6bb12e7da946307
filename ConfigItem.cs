/*
 * Base class requiring each configuration item to report a consistency-check result.
 */
namespace bravoRix
{
    public abstract class ConfigItem
    {
        protected ConfigItem() { }

        public abstract bool CheckConsistency(out string result);
    }
}
