/*
 * Runs the ConfigConfiguration converter as its own process against throwaway folders and judges
 * it only by the files it leaves in Config. Config.xml written in a locale's ANSI code page is
 * expected to be rewritten as UTF-8 with a byte order mark, with the untouched bytes kept in
 * ansiconfig.xml. A file that already starts with the UTF-8 mark is expected to be left as it is,
 * and a missing config.xml should produce nothing.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
    public class ConverterTests
    {
        // Runs the converter in a fresh folder whose Config/config.xml holds the given bytes, if any.
        static string Convert(byte[] config, string locale = null)
        {
            string dir = Programs.NewFolder();
            // The Config folder is created even when config is null, so the case with no file
            // still has a folder to inspect.
            Directory.CreateDirectory(Path.Combine(dir, "Config"));
            if (config != null)
                File.WriteAllBytes(Path.Combine(dir, "Config", "config.xml"), config);
            Programs.Run("ConfigConfiguration.exe", "", dir, locale);
            return Path.Combine(dir, "Config");
        }

        // The file is read in the ANSI code page of the machine's locale.
        [Theory]
        [InlineData("en_US.UTF-8", 1252, "<a>café naïve</a>")]
        [InlineData("ru_RU.UTF-8", 1251, "<a>привет</a>")]
        public void AnsiFileBecomesUtf8WithBomAndTheOriginalIsKept(string locale, int codepage, string text)
        {
            byte[] ansi = Encoding.GetEncoding(codepage).GetBytes(text);
            string config = Convert(ansi, locale);
            byte[] converted = File.ReadAllBytes(Path.Combine(config, "config.xml"));
            // The first three bytes must be the UTF-8 byte order mark, and decoding starts at
            // offset 3 so the mark does not become part of the compared text.
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, converted.Take(3));
            Assert.Equal(text, Encoding.UTF8.GetString(converted, 3, converted.Length - 3));
            Assert.Equal(ansi, File.ReadAllBytes(Path.Combine(config, "ansiconfig.xml")));
        }

        [Fact]
        public void FileWithUtf8BomIsLeftAlone()
        {
            byte[] utf8 = Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes("<a>café</a>")).ToArray();
            string config = Convert(utf8);
            Assert.Equal(utf8, File.ReadAllBytes(Path.Combine(config, "config.xml")));
            // Ansiconfig.xml is expected only when a conversion took place.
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
