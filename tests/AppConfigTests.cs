/*
 * Checks AppConfig.LoadConfig against the config file in the fresh temporary directory that
 * InTempDir gives each test. A missing file is expected to be written with the default, a valid
 * option to be read, and a bad value or missing option to reset the flag to true.
 */
using System.IO;
using Xunit;

namespace PokemonTTRPG_Lib.Tests
{
    public class AppConfigTests : InTempDir
    {
        /// <summary>
        /// Must be the same path LoadConfig reads and writes, backslash included, because the tests
        /// prepare and inspect the file through it.
        /// </summary>
        private static string ConfigFile => VersionChecker.CD + "\\AppData\\Config.txt";

        [Fact]
        public void LoadConfig_MissingFile_IsCreatedWithDefault()
        {
            var config = new AppConfig();

            // The result is false for a freshly written default but true for bad content, so it
            // reports a parse problem, not whether the file existed.
            Assert.False(config.LoadConfig());
            Assert.True(config.MessageBoxOnParseFail);
            Assert.Equal("AskOnParseFail: 1", File.ReadAllText(ConfigFile));
        }

        [Fact]
        public void LoadConfig_ReadsOption()
        {
            File.WriteAllText(ConfigFile, "AskOnParseFail: 0");
            var config = new AppConfig();

            Assert.False(config.LoadConfig());
            Assert.False(config.MessageBoxOnParseFail);
        }

        [Theory]
        [InlineData("AskOnParseFail: 2")]
        [InlineData("SomethingElse: 0")]
        public void LoadConfig_BadValueOrMissingOption_ReturnsTrueAndResets(string content)
        {
            File.WriteAllText(ConfigFile, content);
            // The flag starts as false, so the assertion below passes only if LoadConfig set it
            // back to true.
            var config = new AppConfig { MessageBoxOnParseFail = false };

            Assert.True(config.LoadConfig());
            Assert.True(config.MessageBoxOnParseFail);
        }
    }
}
