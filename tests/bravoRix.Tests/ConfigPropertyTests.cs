/*
 * Tests LnsConfigProperty against LonMark objects built in memory. GetObject binds an instance to
 * one config property, chosen by scope, a zero-based position and a name. The tests then compare
 * the instance's ValueCurrent, ValueCurrentDevice and ValuePending bytes with the raw values
 * stored under that property. They cover reading by position, writing a pending change back, and
 * the static IsDeviceOnline switch, whose value when GetObject runs decides IsLnsValueAvailable.
 */
using Echelon.LNS.Interop;
using Xunit;

namespace bravoRix.Tests
{
    // OpdParameter itself can't be loaded here: it implements IOpdParameter, whose WpfControl is a
    // WPF FrameworkElement. These tests cover the config property data it rests on.
    public class ConfigPropertyTests
    {
        [Fact]
        public void DatabaseAndDeviceValuesAreReadByIndex()
        {
            LonMarkObject lonMarkObject = TestSupport.LonMarkObjectWithConfigProperty(new byte[] { 0x00 });
            // TestSupport has already added one property, so this one sits second and GetObject
            // reaches it at position 1. Its slot 0 shows up in ValueCurrent, and its slot 1 shows
            // up in ValueCurrentDevice after ReadValueFromDevice.
            ConfigProperty holdTime = lonMarkObject.ConfigProperties.Add(new ConfigProperty(2, 0));
            holdTime.SetRawValue(0, 0, new byte[] { 0x17, 0x70 });
            holdTime.SetRawValue(0, 1, new byte[] { 0x0B, 0xB8 });
            NetworkVariable luxLevel = lonMarkObject.NetworkVariables.Add(new NetworkVariable(4, "nvoLuxLevel"));
            luxLevel.ConfigProperties.Add(new ConfigProperty(2, 0)).SetRawValue(0, 0, new byte[] { 0x02, 0x58 });
            LnsConfigProperty objectProperty = new LnsConfigProperty();
            LnsConfigProperty networkVariableProperty = new LnsConfigProperty();

            Assert.True(objectProperty.GetObject(lonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 1, "SCPTholdTime"));
            // With this scope and the trailing 0, the value comes from nvoLuxLevel's own property
            // list (02 58), not from the object's first property.
            Assert.True(networkVariableProperty.GetObject(lonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject_NetworkVariable, 0, "SCPTmaxSendTime", 0));
            objectProperty.ReadValueFromDevice();

            Assert.Equal(new byte[] { 0x17, 0x70 }, objectProperty.ValueCurrent);
            Assert.Equal(new byte[] { 0x0B, 0xB8 }, objectProperty.ValueCurrentDevice);
            Assert.Equal(new byte[] { 0x02, 0x58 }, networkVariableProperty.ValueCurrent);
            // Position 2 is past the two properties, so binding fails with false rather than an
            // exception.
            Assert.False(objectProperty.GetObject(lonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 2, "UCPTmissing"));
        }

        [Fact]
        public void PendingValueIsWrittenIntoTheDataPoint()
        {
            LonMarkObject lonMarkObject = TestSupport.LonMarkObjectWithConfigProperty(new byte[] { 0x17, 0x70, 0x05, 0xFE });
            LnsConfigProperty configProperty = new LnsConfigProperty();
            configProperty.GetObject(lonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, "UCPTexample");

            // Changing one byte of ValuePending turns 17 70 05 FE into 17 70 C8 FE, and that alone
            // makes UpdateRequired true.
            configProperty.ValuePending[2] = 200;
            Assert.True(configProperty.UpdateRequired);
            configProperty.WriteValue(true, false);
            Assert.False(configProperty.UpdateRequired);
            // After the re-read, UpdateRequired stays false, so the bytes read back match the ones
            // written.
            configProperty.IsValueReadPending = true;
            configProperty.ReadValue();

            // The collection indexer counts from 1, so item 1 is the property bound at position 0.
            ConfigProperty stored = (ConfigProperty)lonMarkObject.ConfigProperties[1];
            Assert.Equal(new byte[] { 0x17, 0x70, 200, 0xFE }, stored.GetRawValue(0, 0));
            Assert.False(configProperty.UpdateRequired);
        }

        [Fact]
        public void OnlineOnlyPropertyIsReadOnlyWhileTheDeviceIsOnline()
        {
            LonMarkObject lonMarkObject = TestSupport.LonMarkObjectWithConfigProperty(new byte[] { 0x01 }, 32);
            LnsConfigProperty offline = new LnsConfigProperty();
            LnsConfigProperty online = new LnsConfigProperty();

            LnsConfigProperty.IsDeviceOnline = false;
            offline.GetObject(lonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, "UCPTonline");
            LnsConfigProperty.IsDeviceOnline = true;
            online.GetObject(lonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, "UCPTonline");
            // IsDeviceOnline is static and outlives the test, so it is reset to false; each
            // instance keeps the availability it saw at bind time.
            LnsConfigProperty.IsDeviceOnline = false;

            Assert.False(offline.IsLnsValueAvailable);
            Assert.True(online.IsLnsValueAvailable);
        }
    }
}
