/*
 * Tests device-level steps. These are matching a program ID to a model, building the named LonMark
 * object lists, and saving and loading parameter files. The DeviceInfo methods and SetDeviceInfos
 * return false on success and true on failure, while SaveParameterFile and LoadParameterFile
 * return true. Loading puts saved bytes only into ValuePending, and not at all once SetDeviceInfos
 * has switched the configuration to another model.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Echelon.LNS.Interop;
using Xunit;

namespace bravoRix.Tests
{
    /// <summary>
    /// What the device window rests on: the device's identity, its LonMark object list and its
    /// parameter file.
    /// </summary>
    public class DeviceTests
    {
        [Fact]
        public void PclonAndPslonListThirteenObjectsByIndex()
        {
            // The device's objects are named Object1 to Object13, yet the list entries carry the
            // declared names. So the names come from the method, and the device objects are taken
            // by index.
            LcaInterface lcaInterface = TestSupport.Device(Declarations.ProgramIdPlanoCentroLon, 13).Interface;

            // False means success here; the out collection is keyed by the declared object names.
            Assert.False(Declarations.DeviceInfoPclonAndPslon(ref lcaInterface, out LonMarkObjectInfoCollection collection));

            Assert.Equal(13, collection.Count);
            Assert.Equal(4, collection[Declarations.OccupancySensor].ObjectIndex);
            Assert.Equal(Declarations.OccupancySensor, collection[Declarations.OccupancySensor].LnsLonMarkObject.Name);
            // Index 13 is the last of the thirteen objects the device holds.
            Assert.Equal(13, collection[Declarations.ConstantLightController2].ObjectIndex);
        }

        [Fact]
        public void PresenceLightListsElevenObjectsWithOneLightSensor()
        {
            LcaInterface lcaInterface = TestSupport.Device(Declarations.ProgramIdPresenceLight180, 11).Interface;

            // This model has its own list method. It has the presence light sensor but not the
            // window light sensor, and its occupancy sensor sits at index 2 instead of 4.
            Assert.False(Declarations.DeviceInfoPresentLight180And360(ref lcaInterface, out LonMarkObjectInfoCollection collection));

            Assert.Equal(11, collection.Count);
            Assert.True(collection.Contains(Declarations.LightSensorPresenceLight));
            Assert.False(collection.Contains(Declarations.LightSensorWindow));
            Assert.Equal(2, collection[Declarations.OccupancySensor].ObjectIndex);
        }

        [Fact]
        public void DeviceLackingAnObjectGivesNoList()
        {
            // This device has one object fewer than the thirteen the PCLON list needs.
            LcaInterface lcaInterface = TestSupport.Device(Declarations.ProgramIdPlanoCentroLon, 12).Interface;

            // Failure is reported as true and leaves the collection null, so callers must check
            // the flag before using it.
            Assert.True(Declarations.DeviceInfoPclonAndPslon(ref lcaInterface, out LonMarkObjectInfoCollection collection));
            Assert.Null(collection);
        }

        [Theory]
        [InlineData(Declarations.ProgramIdPlanoCentroLon, Configuration.DeviceTypes.PlanoCentroLON, Declarations.NamePlanoCentroLon)]
        [InlineData(Declarations.ProgramIdPresenceLight180, Configuration.DeviceTypes.PresentLight180, Declarations.NamePresenceLight180)]
        [InlineData(Declarations.ProgramIdPresenceLight360, Configuration.DeviceTypes.PresentLight360, Declarations.NamePresenceLight360)]
        [InlineData(Declarations.ProgramIdPlanoSpot360, Configuration.DeviceTypes.PlanoSpot360, Declarations.NamePlanoSpot360)]
        public void SetDeviceInfosRecognisesTheFourModels(string programId, Configuration.DeviceTypes deviceType, string name)
        {
            Configuration configuration = new Configuration();
            // AppDevice is held as an LcaAppDevice because SetDeviceInfos takes that type by ref.
            LcaAppDevice device = new AppDevice("Device 1", programId);

            // A known program ID gives false and fills DeviceType, DeviceName and DeviceProgramID.
            Assert.False(configuration.SetDeviceInfos(ref device));

            Assert.Equal(deviceType, configuration.DeviceType);
            Assert.Equal(name, configuration.DeviceName);
            Assert.Equal(programId, configuration.DeviceProgramID);
        }

        [Fact]
        public void SetDeviceInfosRejectsAnUnknownProgramId()
        {
            Configuration configuration = new Configuration();
            LcaAppDevice device = new AppDevice("Device 1", "9000EF1E00060400");

            // An unrecognised program ID gives true and leaves DeviceType at Unknown.
            Assert.True(configuration.SetDeviceInfos(ref device));
            Assert.Equal(Configuration.DeviceTypes.Unknown, configuration.DeviceType);
        }

        /// <summary>
        /// Builds a one-entry list for OccupancyController1. Its SCPTholdTime property is bound to
        /// a LonMark object holding rawValue, and the bound property is also returned so a test can
        /// inspect it after loading.
        /// </summary>
        private static LonMarkObjectInfoCollection ObjectsWithConfigProperty(byte[] rawValue, out LnsConfigProperty configProperty)
        {
            LonMarkObject lonMarkObject = TestSupport.LonMarkObjectWithConfigProperty(rawValue);
            configProperty = new LnsConfigProperty();
            configProperty.GetObject(lonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, "SCPTholdTime");
            LonMarkObjectInfo info = new LonMarkObjectInfo(Declarations.OccupancyController1);
            info.LnsConfigProperties = new LnsConfigProperties();
            info.LnsConfigProperties.Add(configProperty);
            LonMarkObjectInfoCollection collection = new LonMarkObjectInfoCollection();
            collection.Add(info);
            return collection;
        }

        /// <summary>
        /// Saves a PCLON's config property holding 17 70 and returns the file.
        /// </summary>
        private static string SavePclonParameterFile(Configuration configuration)
        {
            LcaAppDevice device = new AppDevice("Device 1", Declarations.ProgramIdPlanoCentroLon);
            // Setting the PCLON device type first means the file is saved for that model.
            configuration.SetDeviceInfos(ref device);
            string fileName = Path.Combine(TestSupport.NewFolder(), "device.brx");
            // SaveParameterFile returns true on success, the reverse of the device-info methods.
            Assert.True(configuration.SaveParameterFile(fileName, ObjectsWithConfigProperty(new byte[] { 0x17, 0x70 }, out _)));
            return fileName;
        }

        [Fact]
        public void ParameterFileCarriesTheRawValuesToPendingValues()
        {
            Configuration configuration = new Configuration();
            string fileName = SavePclonParameterFile(configuration);

            LonMarkObjectInfoCollection target = ObjectsWithConfigProperty(new byte[] { 0x00, 0x0A }, out LnsConfigProperty targetProperty);
            // Loading returns true and moves the saved 17 70 into ValuePending, while ValueCurrent
            // keeps 00 0A. Loading therefore only stages a change.
            Assert.True(configuration.LoadParameterFile(fileName, target));

            // The file stores raw bytes as hex text separated by spaces.
            Assert.Contains("17 70", File.ReadAllText(fileName));
            Assert.Equal(new byte[] { 0x17, 0x70 }, targetProperty.ValuePending);
            Assert.Equal(new byte[] { 0x00, 0x0A }, targetProperty.ValueCurrent);
        }

        [Fact]
        public void ParameterFileOfAnotherModelIsNotApplied()
        {
            Configuration configuration = new Configuration();
            string fileName = SavePclonParameterFile(configuration);
            LcaAppDevice device = new AppDevice("Device 2", Declarations.ProgramIdPlanoSpot360);
            // The same configuration now holds the PlanoSpot360 type, but the file was saved for
            // PCLON.
            configuration.SetDeviceInfos(ref device);

            LonMarkObjectInfoCollection target = ObjectsWithConfigProperty(new byte[] { 0x00, 0x0A }, out LnsConfigProperty targetProperty);
            // Loading still returns true, yet ValuePending keeps 00 0A, so a file from another
            // model is skipped without an error flag.
            Assert.True(configuration.LoadParameterFile(fileName, target));

            Assert.Equal(new byte[] { 0x00, 0x0A }, targetProperty.ValuePending);
        }
    }
}
