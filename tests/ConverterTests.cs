using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
    public class ConverterTests
    {
        // Runs the converter in a fresh folder whose Config/config.xml holds the given bytes, if any.
        static string Convert(byte[] config)
        {
            string dir = Programs.NewFolder();
            Directory.CreateDirectory(Path.Combine(dir, "Config"));
            if (config != null)
                File.WriteAllBytes(Path.Combine(dir, "Config", "config.xml"), config);
            Programs.Run("ConfigConfiguration.exe", "", dir);
            return Path.Combine(dir, "Config");
        }

        [Fact]
        public void Windows1252FileBecomesUtf8WithBomAndTheOriginalIsKept()
        {
            byte[] ansi = Encoding.GetEncoding(1252).GetBytes("<a>café naïve</a>");
            string config = Convert(ansi);
            byte[] converted = File.ReadAllBytes(Path.Combine(config, "config.xml"));
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, converted.Take(3));
            Assert.Equal("<a>café naïve</a>", Encoding.UTF8.GetString(converted, 3, converted.Length - 3));
            Assert.Equal(ansi, File.ReadAllBytes(Path.Combine(config, "ansiconfig.xml")));
        }

        [Fact]
        public void FileWithUtf8BomIsLeftAlone()
        {
            byte[] utf8 = Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes("<a>café</a>")).ToArray();
            string config = Convert(utf8);
            Assert.Equal(utf8, File.ReadAllBytes(Path.Combine(config, "config.xml")));
            Assert.False(File.Exists(Path.Combine(config, "ansiconfig.xml")));
        }

        [Fact]
        public void WithoutConfigNothingIsCreated()
        {
            string config = Convert(null);
            Assert.Empty(Directory.GetFileSystemEntries(config));
        }
    }
}
