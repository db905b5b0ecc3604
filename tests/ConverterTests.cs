using System;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Text;
using Xunit;

namespace Tests
{
    public class ConverterTests
    {
        // Runs the built converter as a user does, in a fresh folder that may hold Config/config.xml.
        static string Run(byte[] config)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "Config"));
            if (config != null)
                File.WriteAllBytes(Path.Combine(dir, "Config", "config.xml"), config);
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigConfiguration.exe") + "\"")
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(start))
            {
                string err = p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, err);
            }
            return Path.Combine(dir, "Config");
        }

        [Fact]
        public void Windows1252FileBecomesUtf8WithBomAndTheOriginalIsKept()
        {
            byte[] ansi = Encoding.GetEncoding(1252).GetBytes("<a>café naïve</a>");
            string config = Run(ansi);
            byte[] converted = File.ReadAllBytes(Path.Combine(config, "config.xml"));
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, converted.Take(3));
            Assert.Equal("<a>café naïve</a>", Encoding.UTF8.GetString(converted, 3, converted.Length - 3));
            Assert.Equal(ansi, File.ReadAllBytes(Path.Combine(config, "ansiconfig.xml")));
        }

        [Fact]
        public void FileWithUtf8BomIsLeftAlone()
        {
            byte[] utf8 = Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes("<a>café</a>")).ToArray();
            string config = Run(utf8);
            Assert.Equal(utf8, File.ReadAllBytes(Path.Combine(config, "config.xml")));
            Assert.False(File.Exists(Path.Combine(config, "ansiconfig.xml")));
        }

        [Fact]
        public void WithoutConfigNothingIsCreated()
        {
            string config = Run(null);
            Assert.Empty(Directory.GetFileSystemEntries(config));
        }
    }
}
