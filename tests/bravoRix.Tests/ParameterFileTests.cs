/*
 * Round-trips the LonMark object collection of a parameter file.
 * CfgFileLonMarkObjects.WriteCollection writes the collection under a root built by hand.
 * Configuration.LoadConfigurationFile with the Parameter type reads it back into
 * FileLonMarkObjects. Entries can then be found by object name or position, and their raw values
 * by property name, and an entry without a name is dropped on loading.
 */
using System.IO;
using System.Xml;
using Xunit;

namespace bravoRix.Tests
{
    public class ParameterFileTests
    {
        private static string WriteParameterFile(CfgFileLonMarkObjects fileLonMarkObjects)
        {
            XmlDocument doc = new XmlDocument();
            // The root element and its GUID attribute are built here. Only the collection is
            // written by the code under test, and WriteCollection returns true on success.
            XmlElement root = doc.CreateElement(Declarations.RootName);
            root.SetAttribute("GUID", Declarations.RootGUID);
            doc.AppendChild(root);
            Assert.True(fileLonMarkObjects.WriteCollection(doc, root));
            string fileName = Path.Combine(TestSupport.NewFolder(), "device.brx");
            doc.Save(fileName);
            return fileName;
        }

        [Fact]
        public void WrittenCollectionIsReadBack()
        {
            Configuration configuration = new Configuration();
            CfgFileLonMarkObject lonMarkObject = new CfgFileLonMarkObject();
            lonMarkObject.Name = Declarations.OccupancyController1;
            lonMarkObject.ProgramID = Declarations.ProgramIdPlanoCentroLon;
            CfgConfigPropertyRawValue rawValue = new CfgConfigPropertyRawValue();
            rawValue.ConfigPropertyName = "SCPTholdTime";
            // Raw values are held as the hex text that appears in the file, bytes separated by
            // spaces.
            rawValue.RawValue = "17 70";
            lonMarkObject.ConfigPropertyRawValues.Add(rawValue);
            CfgFileLonMarkObjects written = new CfgFileLonMarkObjects();
            written.Add(lonMarkObject);
            string fileName = WriteParameterFile(written);

            Assert.True(configuration.LoadConfigurationFile(fileName, Configuration.ConfigurationFileType.Parameter));

            CfgFileLonMarkObject read = configuration.FileLonMarkObjects[Declarations.OccupancyController1];
            Assert.Equal(Declarations.ProgramIdPlanoCentroLon, read.ProgramID);
            Assert.Equal("17 70", read.ConfigPropertyRawValues["SCPTholdTime"].RawValue);
        }

        [Fact]
        public void ItemWithoutNameIsRejected()
        {
            Configuration configuration = new Configuration();
            CfgFileLonMarkObject named = new CfgFileLonMarkObject();
            named.Name = Declarations.OccupancySensor;
            named.ProgramID = Declarations.ProgramIdPlanoCentroLon;
            CfgFileLonMarkObject unnamed = new CfgFileLonMarkObject();
            unnamed.ProgramID = Declarations.ProgramIdPlanoCentroLon;
            CfgFileLonMarkObjects written = new CfgFileLonMarkObjects();
            written.Add(named);
            written.Add(unnamed);
            string fileName = WriteParameterFile(written);

            // The result is not asserted; the test checks only that the named entry is kept and
            // the unnamed one dropped.
            configuration.LoadConfigurationFile(fileName, Configuration.ConfigurationFileType.Parameter);

            Assert.Single(configuration.FileLonMarkObjects);
            Assert.Equal(Declarations.OccupancySensor, configuration.FileLonMarkObjects[0].Name);
        }
    }
}
