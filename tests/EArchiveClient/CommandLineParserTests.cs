/*
 * Checks the client's command-line parser. The help switches set only Help. Switches and paths may
 * come in any order, and "--" ends switch reading, so a path that looks like a switch is taken as
 * a file. An unknown switch or a path that does not exist makes the constructor throw
 * ArgumentException.
 */
using System;
using System.IO;
using System.Linq;
using Dalbetec.eArchivum.Winforms;
using Xunit;

namespace Security.Tests.EArchiveClient
{
    public class CommandLineParserTests
    {
        [Theory]
        [InlineData("-h")]
        [InlineData("--help")]
        [InlineData("/?")]
        public void HelpSwitchesAskForHelp(string arg)
        {
            var parser = new CommandLineParser(new[] { arg });
            Assert.True(parser.Help);
            Assert.False(parser.NoUI);
            Assert.Empty(parser.Files);
        }

        [Fact]
        public void SwitchesAndFilesAreReadInAnyOrder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "eacli-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // A real file named "-n" exists, so after "--" it must be read as a path, even
                // though the same text earlier in the arguments sets NoUI.
                string dash = Path.Combine(dir, "-n");
                File.WriteAllText(dash, "x");
                var parser = new CommandLineParser(new[] { "--debug", dir, "-n", "--", dash });
                Assert.True(parser.Debug);
                Assert.True(parser.NoUI);
                Assert.False(parser.Help);
                // The directory itself is accepted as a file argument, and the files keep the
                // order in which they were given.
                Assert.Equal(new[] { dir, dash }, parser.Files.ToArray());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void UnknownSwitchAndMissingFileAreRefused()
        {
            var unknown = Assert.Throws<ArgumentException>(() => new CommandLineParser(new[] { "--colour" }));
            Assert.Contains("--colour", unknown.Message);
            // The refusal message carries the full help text as well as the offending switch.
            Assert.Contains(CommandLineParser.GetHelp(), unknown.Message);
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Assert.Throws<ArgumentException>(() => new CommandLineParser(new[] { missing }));
        }
    }
}
