/*
 * Tests how Configuration.Open picks a language file from its Directory for a culture, and how
 * texts are then fetched by key. English, identifier 9, is chosen both for English and for a
 * culture that has no file. A file whose root GUID differs from Declarations.RootGUID is passed
 * over. A folder without any language file makes Open throw NoResourceFoundException.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;

namespace bravoRix.Tests
{
    public class LanguageTests
    {
        [Theory]
        [InlineData("en-US")]
        [InlineData("ja-JP")]
        public void OpenPicksEnglishForEnglishAndForAnUnsupportedCulture(string cultureName)
        {
            Configuration configuration = new Configuration();
            // Open looks for the language files in this folder, here the build output that holds
            // the shipped English.lf.
            configuration.Directory = AppContext.BaseDirectory;

            configuration.Open(new CultureInfo(cultureName));

            Assert.Equal(9, configuration.SelectedPrimaryLanguageIdentifier);
            Assert.Equal("Invalid", configuration.GetLanguageTextByKey(Declarations.InvalidStringKey));
            string raw = configuration.GetLanguageTextByKey("Message.LnsMessageBoxTypesSearchXIF");
            // Passing true returns the formatted text: the ¶ marks are gone, while placeholders
            // such as {1} are left in place.
            string formatted = configuration.GetLanguageTextByKey("Message.LnsMessageBoxTypesSearchXIF", true);
            Assert.Contains("¶", raw);
            Assert.DoesNotContain("¶", formatted);
            Assert.Contains("{1}", formatted);
        }

        [Fact]
        public void StandardExceptionTextKeepsBracesOfTheMessage()
        {
            TestSupport.OpenConfiguration();

            // The braces come back unchanged, so the message is not treated as a format string.
            // The support sentence follows after a space and \n.
            string text = Declarations.GetStandardExceptionString("List<{T}> failed");

            Assert.Equal("List<{T}> failed \nIf this problem persists, please contact bravoRix support.", text);
        }

        [Fact]
        public void LanguageFileWithWrongGuidIsSkipped()
        {
            string folder = TestSupport.NewFolder();
            File.Copy(TestSupport.LanguageFile, Path.Combine(folder, "English.lf"));
            // The copy matches de-DE by identifier 7 and is not the default. That leaves its
            // changed GUID as the only thing keeping it out, and English is still chosen.
            string german = File.ReadAllText(TestSupport.LanguageFile)
                .Replace(Declarations.RootGUID, "00000000-0000-0000-0000-000000000000")
                .Replace("<PrimaryLanguageIdentifier>9<", "<PrimaryLanguageIdentifier>7<")
                .Replace("<DefaultFlag>true<", "<DefaultFlag>false<")
                .Replace(">Invalid<", ">Ungültig<");
            File.WriteAllText(Path.Combine(folder, "German.lf"), german);
            Configuration configuration = new Configuration();
            configuration.Directory = folder;

            configuration.Open(new CultureInfo("de-DE"));

            Assert.Equal(9, configuration.SelectedPrimaryLanguageIdentifier);
            Assert.Equal("Invalid", configuration.GetLanguageTextByKey(Declarations.InvalidStringKey));
        }

        [Fact]
        public void EmptyFolderGivesNoResourceFoundException()
        {
            Configuration configuration = new Configuration();
            configuration.Directory = TestSupport.NewFolder();

            Assert.Throws<NoResourceFoundException>(() => configuration.Open(new CultureInfo("en-US")));
        }
    }
}
