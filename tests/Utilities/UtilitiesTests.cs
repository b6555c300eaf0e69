/*
 * Tests the utility library: file paths under application data, directory copying, configuration
 * values, alphanumeric sorting, HSL colours and string helpers. ConfigAppDomain holds process-wide
 * settings, so the first test restores them afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tallenex.LANTAVIA.Utilities.AppDomainUtils;
using Tallenex.LANTAVIA.Utilities.ColorUtilities;
using Tallenex.LANTAVIA.Utilities.Comparers;
using Tallenex.LANTAVIA.Utilities.SerializationUtils;
using Tallenex.Products;
using Xunit;

namespace LANTAVIA.Tests.Utilities
{
    public class UtilitiesTests
    {
        [Fact]
        public void ApplicationData_GetFileName_AppliesTheFileExistsAction()
        {
            // A unique product name keeps this folder apart from real application data and lets
            // the finally block delete it.
            var product = "lantavia-tests-" + Guid.NewGuid().ToString("N");
            ConfigAppDomain.InitAppDomain("en", product, "Sub", "");
            var productFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), product);
            try
            {
                var path = ApplicationData.GetFileName("log.txt", ApplicationData.FileExistsAction.None);
                // Building the first path already created the product folder and its "Sub"
                // subfolder.
                Assert.True(Directory.Exists(Path.Combine(productFolder, "Sub")));
                File.WriteAllText(path, "x");

                // With None, an existing file keeps the same path and is left in place.
                Assert.Equal(path, ApplicationData.GetFileName("log.txt", ApplicationData.FileExistsAction.None));
                Assert.True(File.Exists(path));

                var indexed = ApplicationData.GetFileName("log.txt", ApplicationData.FileExistsAction.AddIndex);
                // AddIndex puts a number before the extension, so "log.txt" becomes "log1.txt",
                // and the existing file stays.
                Assert.EndsWith("log1.txt", indexed);
                Assert.True(File.Exists(path));

                // Passing true deletes the existing file; passing false, as below, keeps it.
                ApplicationData.GetFileName("log.txt", true);
                Assert.False(File.Exists(path));

                File.WriteAllText(ApplicationData.GetFileName("kept.txt", false), "keep");
                // Renaming from a file that does not exist leaves the target's content unchanged.
                ApplicationData.RenameFile("missing.txt", "kept.txt");
                Assert.Equal("keep", File.ReadAllText(ApplicationData.GetFileName("kept.txt", false)));

                // The "new" folder does not exist yet, so this write succeeds only because the
                // call creates it.
                File.WriteAllText(ApplicationData.GetFileNameInFolder("a.xml", Path.Combine(productFolder, "new"), ApplicationData.FileExistsAction.None), "x");

                ApplicationData.SerializeXml(new List<string> { "a", "b" }, "list.xml");
                Assert.Equal(new[] { "a", "b" }, (List<string>)ApplicationData.DeserializeXml(typeof(List<string>), "list.xml"));
                // A missing file yields null rather than an exception.
                Assert.Null(ApplicationData.DeserializeXml(typeof(List<string>), "none.xml"));
            }
            finally
            {
                // Resets the product and subfolder to null before the folder is deleted.
                ConfigAppDomain.InitAppDomain("en", null, null, "");
                Directory.Delete(productFolder, true);
            }
        }

        [Fact]
        public void InputOutputUtilities_CopyDirectory_CreatesTheDestination()
        {
            using (var folder = new TestFolder())
            {
                var source = Directory.CreateDirectory(folder.File("source")).FullName;
                File.WriteAllText(Path.Combine(source, "top.txt"), "t");

                // The destination "copy" does not exist beforehand; the copy creates it.
                InputOutputUtilities.CopyDirectoryAndSubDirectories(source, folder.File("copy"));

                Assert.True(File.Exists(folder.File("copy/top.txt")));
            }
        }

        [Fact]
        public void ConfigAppDomain_KeepsValues_AndFindsTheHelpAddressByAppGuid()
        {
            ConfigAppDomain.SetDesiredLanguage(" ");
            // With a blank language set, the result is "en" even though "de" is passed in.
            Assert.Equal("en", ConfigAppDomain.GetDesiredLanguage("de"));
            Assert.Equal("fallback", ConfigAppDomain.GetValue("lantavia.tests.unset", "fallback"));

            var component = new Component();
            // The help address is empty both without an AppGuid parameter and while no value is
            // set for the AppGuid plus "HelpUrl" key, here "app-1HelpUrl".
            Assert.Equal("", ConfigAppDomain.GetHelpAddress(component));

            component.Parameters.Add(new ComponentParameter { Key = "AppGuid", Value = "app-1" });
            Assert.Equal("", ConfigAppDomain.GetHelpAddress(component));

            ConfigAppDomain.SetValue("app-1HelpUrl", "http://localhost/help");
            Assert.Equal("http://localhost/help", ConfigAppDomain.GetHelpAddress(component));
        }

        [Fact]
        public void AlphanumComparers_SortNumbersByValue()
        {
            // Digit runs compare by numeric value, so 2 sorts before 10, although a plain string
            // comparison would put "item10" first.
            Assert.Equal(new[] { "item2", "item10" }, new[] { "item10", "item2" }.OrderBy(x => x, new AlphanumComparatorFast<string>()));
            Assert.Equal(new[] { "2.5", "10" }, new[] { "10", "2.5" }.OrderBy(x => x, new AlphanumComparatorInvariantCultureInfo<string>()));
            // Letters are not compared by raw character code, which would put "B" before "a".
            Assert.Equal(new[] { "a2", "B10" }, new[] { "B10", "a2" }.OrderBy(x => x, new AlphanumComparatorInvariantCultureInfo<string>()));
        }

        [Fact]
        public void ColorRGB_FromHSL()
        {
            // Hue, saturation and lightness are given as fractions. Hue 0 at full saturation and
            // half lightness gives pure red, and alpha defaults to 255.
            var red = ColorRGB.FromHSL(0, 1, 0.5);
            Assert.Equal(new byte[] { 255, 0, 0, 255 }, new[] { red.R, red.G, red.B, red.A });

            // Hue 0.5 gives cyan, and an alpha of 2, above 1, still comes out as 255.
            var cyan = ColorRGB.FromHSLA(0.5, 1, 0.5, 2);
            Assert.Equal(new byte[] { 0, 255, 255, 255 }, new[] { cyan.R, cyan.G, cyan.B, cyan.A });

            // Zero saturation gives grey whatever the hue, so the channels match.
            var grey = ColorRGB.FromHSL(0.3, 0, 0.5);
            Assert.Equal(grey.R, grey.B);
        }

        [Fact]
        public void StringUtils_NumbersLettersAndFileNames()
        {
            // Numbers map to letters in spreadsheet-column style: 0 is empty, 26 is "Z", 27 is
            // "AA" and 28 in lower case is "ab".
            Assert.Equal("", StringUtils.NumberToLetter(0));
            Assert.Equal("Z", StringUtils.NumberToLetter(26));
            Assert.Equal("AA", StringUtils.NumberToLetter(27));
            Assert.Equal("ab", StringUtils.NumberToLetterLower(28));
            // The angle brackets are dropped from the file name, and "&amp;" decodes to "&".
            Assert.Equal("name.xml", StringUtils.PrepareFileName("<name>.xml"));
            Assert.Equal("a & b", StringUtils.DecodeString("a &amp; b"));
        }
    }
}
