using System;
using System.IO;
using Echelon.LNS.Interop;
using Xunit;

// Configuration and LnsConfigProperty keep process-wide state (Declarations.GlobalConfiguration,
// LnsConfigProperty.IsDeviceOnline), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace bravoRix.Tests
{
    /// <summary>
    /// Folders and stand-in LNS objects the tests share.
    /// </summary>
    internal static class TestSupport
    {
        /// <summary>
        /// The shipped language file, copied beside the plug-in on build.
        /// </summary>
        public static string LanguageFile
        {
            get { return Path.Combine(AppContext.BaseDirectory, "English.lf"); }
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "bravoRix.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A Configuration opened on the shipped language file for English.
        /// </summary>
        public static Configuration OpenConfiguration()
        {
            Configuration configuration = new Configuration();
            configuration.Directory = AppContext.BaseDirectory;
            configuration.Open(new System.Globalization.CultureInfo("en-US"));
            return configuration;
        }

        /// <summary>
        /// An app device whose interface holds LonMark objects at the indices 1 to count.
        /// </summary>
        public static AppDevice Device(string programId, int count)
        {
            AppDevice device = new AppDevice("Device 1", programId);
            for (int index = 1; index <= count; index++)
            {
                device.Interface.LonMarkObjects.Add(new LonMarkObject(index, "Object" + index, "Object" + index));
            }
            return device;
        }

        /// <summary>
        /// A LonMark object with one config property whose LNS database holds the given bytes.
        /// </summary>
        public static LonMarkObject LonMarkObjectWithConfigProperty(byte[] rawValue, short flagsByte = 0)
        {
            LonMarkObject lonMarkObject = new LonMarkObject(7, "Occupancy Controller 1 (3071)", "OccupancyController1");
            ConfigProperty configProperty = lonMarkObject.ConfigProperties.Add(new ConfigProperty(rawValue.Length, flagsByte));
            configProperty.SetRawValue(0, 0, rawValue);
            return lonMarkObject;
        }
    }
}
