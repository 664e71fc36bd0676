/*
 * Tests script generation, the error-message fallback and T2 against a fresh temporary directory
 * holding an id list. The expected text shows the output format: a version comment, then one entry
 * per id with escaped texts and only the keys the field has. Numbers stay invariant under a
 * comma-decimal culture. An existing script with the same version line is left untouched.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using TrackIt.Application.Web.Framework.Common;
using TrackIt.Framework.ErrorHandling;
using Xunit;

namespace Tests
{
    public class MetadataManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates one instance per test, so each test gets its own GUID-named directory,
        /// which Dispose deletes with its contents.
        /// </summary>
        private readonly string path = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly string scriptFile;

        public MetadataManagerTests()
        {
            // The negative id -3 shows up as key $_3, its minus sign replaced by an underscore.
            File.WriteAllLines(Path.Combine(path, "ids.txt"), new[] { "101", "102", "-3" });
            scriptFile = Path.Combine(path, "UIMetadata.en-US.js");
        }

        public void Dispose()
        {
            Directory.Delete(path, true);
        }

        [Fact]
        public void GenerateJavaScriptWritesEachIdWithItsEscapedTextsAndOptionalKeys()
        {
            Assert.Equal(1, MetadataManager.GenerateJavaScript("en-US", path, "UIMetadata", "ids.txt"));
            // In the expected text an apostrophe is written as \', a backslash is doubled and a
            // line break becomes <br/>. A field without a tooltip, default value, length, required
            // rule or range leaves that key out.
            Assert.Equal("// Version: 1" + Environment.NewLine + "Ext.ns('TI');TI.UIMetadata = {"
                + "$101: {txt: 'Name & title',tt: 'The person\\'s name',len: 50,req: true},"
                + "$102: {txt: 'Priority',val: '5',min: 1,max: 10},"
                + "$_3: {txt: 'Status',tt: 'Line one<br/>line \\\\ two',val: 'Open'}}", File.ReadAllText(scriptFile));
        }

        [Fact]
        public void GenerateJavaScriptWritesInvariantNumbersAndNoRawLineBreaks()
        {
            File.WriteAllLines(Path.Combine(path, "ids.txt"), new[] { "103" });
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // fr-FR writes 0.5 as "0,5", so the assertion's "0.5" proves numbers are written
            // culture-invariantly; the finally block restores the thread's culture for later
            // tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                MetadataManager.GenerateJavaScript("en-US", path, "UIMetadata", "ids.txt");
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.EndsWith("{$103: {txt: 'Weight<br/>in kg<br/>net',min: 0.5,max: 2.5}}", File.ReadAllText(scriptFile));
        }

        [Fact]
        public void GenerateJavaScriptRewritesTheScriptOnlyWhenItsVersionDiffers()
        {
            // The same version line means the file is kept as is, even though its body is not a
            // valid script.
            File.WriteAllText(scriptFile, "// Version: 1\nkept");
            Assert.Equal(1, MetadataManager.GenerateJavaScript("en-US", path, "UIMetadata", "ids.txt"));
            Assert.Equal("// Version: 1\nkept", File.ReadAllText(scriptFile));

            // A different version causes the whole file to be regenerated.
            File.WriteAllText(scriptFile, "// Version: 2\nstale");
            MetadataManager.GenerateJavaScript("en-US", path, "UIMetadata", "ids.txt");
            Assert.StartsWith("// Version: 1" + Environment.NewLine + "Ext.ns('TI');", File.ReadAllText(scriptFile));
        }

        [Fact]
        public void ErrorMessageFormatsTheDefaultMessageOrFallsBack()
        {
            Assert.Equal("The JSON action failed: save",
                MetadataManager.GetErrorCodeNotFoundMessage(ErrorCode.JsonActionFailed, new object[] { "save" }));
            Assert.Equal("No message is defined for error code 99. Arguments: save, 2",
                MetadataManager.GetErrorCodeNotFoundMessage((ErrorCode)99, new object[] { "save", 2 }));
        }

        [Fact]
        public void T2ReturnsItsArgument()
        {
            Assert.Equal("Save", MetadataManager.T2("Save"));
        }
    }
}
