/*
 * Gives tests a fresh temporary folder and runs a built program under mono inside it, returning
 * its standard output and failing the test on a nonzero exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs a built program as a user does: mono with MONO_IOMAP=all, in a folder of the test's.
    /// </summary>
    static class Programs
    {
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Run(string exe, string arguments, string dir, string locale = null)
        {
            // The exe path is taken from the test's base directory and quoted so that spaces stay
            // in one argument, while the arguments are appended as given.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\" " + arguments)
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // LC_ALL is set only when a locale is given.
            if (locale != null)
                start.EnvironmentVariables["LC_ALL"] = locale;
            using (Process p = Process.Start(start))
            {
                string output = p.StandardOutput.ReadToEnd();
                string err = p.StandardError.ReadToEnd();
                p.WaitForExit();
                // The program's stderr text becomes the assertion message.
                Assert.True(p.ExitCode == 0, err);
                return output;
            }
        }
    }
}
