/*
 * Rewrites a Config file under the current directory as UTF-8 unless it begins with a byte-order
 * mark. Main runs UTF8Converter on config.xml, which first asks DetectFileEncoding for a flag:
 * Encoding.Unicode means a mark was found, ASCII means none, and null means the check failed. Any
 * result other than Unicode, null included, renames the file with an "ansi" prefix and writes its
 * decoded text back under the original name.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;

namespace ConfigConfiguration
{
    class Program
    {
        static void Main(string[] args)
        {
            UTF8Converter("config.xml");
        }
        public static Encoding DetectFileEncoding(string filename)
        {
            try
            {
                Encoding encoding = null;
                string dir = Directory.GetCurrentDirectory();
                dir = dir + "\\Config";
                // The name is resolved against the current working directory, so "config.xml"
                // becomes that directory plus "\Config\config.xml".
                filename = dir + "\\" + filename;
                FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                if (fileStream.CanSeek)
                {
                    byte[] buffer = new byte[4];
                    // The return count is ignored, so in a file shorter than four bytes the unread
                    // slots stay zero; a two-byte file of FF FE still matches.
                    fileStream.Read(buffer, 0, 4);
                    // Every listed mark maps to Encoding.Unicode, which serves only as a "has a
                    // mark" flag for the caller, not as the actual encoding.
                    if ((buffer[0] == 0xEF && buffer[1] == 0xBB && buffer[2] == 0xBF)   //UTF8
                                || (buffer[0] == 0xFF && buffer[1] == 0xFE)     // UTF16LE
                                || (buffer[0] == 0xFE && buffer[1] == 0xFF)     // UTF16BE
                                || (buffer[0] == 0 && buffer[1] == 0 && buffer[2] == 0xFE && buffer[3] == 0xFF)) // UTF32BE
                        encoding = Encoding.Unicode;
                    else
                        encoding = Encoding.ASCII;
                    fileStream.Seek(0, SeekOrigin.Begin);
                }
                else
                {
                    encoding = Encoding.ASCII;
                }
                fileStream.Close();
                return encoding;
            }
            catch
            {
                return null;
            }
        }
        public static void UTF8Converter(string filename)
        {
            try
            {
                // A null result from a failed check also reaches the conversion branch, where the
                // move or open then throws into the catch.
                if (!(DetectFileEncoding(filename) == Encoding.Unicode))
                {
                    string newContents = "";
                    byte[] bytes;
                    byte[] uc_bytes;
                    int codepage = CultureInfo.InstalledUICulture.TextInfo.ANSICodePage;
                    string dir = Directory.GetCurrentDirectory();
                    string config_file = dir + "\\Config\\" + filename;
                    // For "config.xml" the original is kept as "ansiconfig.xml"; an older copy of
                    // that name is deleted first so File.Move does not throw.
                    string ansi_file = dir + "\\Config\\ansi" + filename;
                    if (File.Exists(ansi_file))
                    {
                        File.Delete(ansi_file);
                    }
                    File.Move(config_file, ansi_file);
                    StreamReader objReader = new StreamReader(ansi_file, Encoding.GetEncoding(codepage), true);
                    // Encoding.UTF8 makes the writer emit an EF BB BF mark, so a later run sees it
                    // and skips the file.
                    StreamWriter objWriter = new StreamWriter(config_file, false, Encoding.UTF8);

                    newContents = objReader.ReadToEnd();

                    // The text is re-encoded in the installed ANSI code page it was read in, and
                    // those bytes are converted to UTF-8.
                    bytes = Encoding.GetEncoding(codepage).GetBytes(newContents);
                    uc_bytes = Encoding.Convert(Encoding.GetEncoding(codepage), Encoding.UTF8, bytes);
                    objWriter.Write(Encoding.UTF8.GetString(uc_bytes));
                    objReader.Close();
                    objWriter.Close();
                }
                else
                {
                    return;
                }
            }
            catch (Exception e)
            {
                // Every error is reported on standard error; a failure after the move can leave
                // only the renamed copy.
                Console.Error.WriteLine(e.Message);
                return;
            }
        }
    }
}
