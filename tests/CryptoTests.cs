/*
 * Tests the Crypto class directly. IsValid is called through ICrypto with blank or made-up input.
 * GetLicenseFromComputer is checked against three files named after a GUID in the static
 * Crypto.LicensePath, which the tests that read stored files point at a fresh folder first. The
 * stored signature is made with viklm_get_hash over the licence and over the GUID followed
 * directly by the activation date's ToBinary digits, and IsValidSignature is expected to recompute
 * that same value.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class CryptoTests
    {
        const string Guid = "6B29FC40-CA47-1067-B31D-00DD010662DA";

        [Fact]
        public void IsValidRefusesEmptyFieldsAndEveryKey()
        {
            string dir = Programs.NewFolder();
            Crypto.ICrypto crypto = new Crypto.Crypto();
            Assert.Equal("verify fail.", crypto.IsValid(" ", "pubkey", Guid, dir));
            Assert.Equal("verify fail.", crypto.IsValid("ABCD-EFGH-IJKL-T030", "", Guid, dir));
            Assert.Equal("verify fail.", crypto.IsValid("ABCD-EFGH-IJKL-T030", "pubkey", "", dir));
            Assert.Equal("verify fail.", crypto.IsValid("ABCD-EFGH-IJKL-T030", "pubkey", Guid, dir));
            // None of the refused calls leaves a file in the folder passed as the path.
            Assert.Empty(Directory.GetFiles(dir));
        }

        [Fact]
        public void StoredLicenceIsReadBackAndItsSignatureChecked()
        {
            string dir = Programs.NewFolder();
            Crypto.Crypto.LicensePath = dir;
            const string license = "ABCD-EFGH-IJKL-T030";
            DateTime active = DateTime.Now.AddDays(-3);
            byte[] signature = new byte[20];
            // The hash input must be built exactly as the reader builds it: the GUID with the
            // ToBinary number appended and no separator, into a 20-byte buffer.
            Crypto.Crypto.viklm_get_hash(license, Guid + active.ToBinary(), signature);
            File.WriteAllText(Path.Combine(dir, Guid + "-license"), license + "\n");
            File.WriteAllText(Path.Combine(dir, Guid + "-AD"), active.ToBinary() + "\n");
            File.WriteAllBytes(Path.Combine(dir, Guid + "-signature"), signature);

            Crypto.Crypto.LicenseInfo info = Crypto.Crypto.GetLicenseFromComputer(Guid);
            Assert.Equal(license, info.License);
            Assert.Equal(active, info.ActiveDate);
            Assert.True(info.IsValidSignature(Guid));

            // Flipping one bit of the stored signature must make the check fail.
            signature[5] ^= 1;
            File.WriteAllBytes(Path.Combine(dir, Guid + "-signature"), signature);
            Assert.False(Crypto.Crypto.GetLicenseFromComputer(Guid).IsValidSignature(Guid));
        }

        [Fact]
        public void WithoutStoredFilesTheLicenceIsEmpty()
        {
            Crypto.Crypto.LicensePath = Programs.NewFolder();
            Crypto.Crypto.LicenseInfo info = Crypto.Crypto.GetLicenseFromComputer(Guid);
            Assert.Equal("", info.License);
            // With none of the three files present, the licence is empty and the activation date
            // falls back to a fixed default.
            Assert.Equal(new DateTime(2001, 12, 24), info.ActiveDate);
        }

        [Fact]
        public void TrialLicenceLeavesItsDaysFromTheActivationDate()
        {
            var info = new Crypto.Crypto.LicenseInfo { License = "ABCD-EFGH-IJKL-T030", ActiveDate = DateTime.Now.AddDays(-10) };
            // Worked case: this key activated 10 days ago leaves 20 days, and 40 days ago leaves 0
            // rather than a negative count. A key without that last group's form gives 0 expire
            // days.
            Assert.Equal(20, info.LeaveDay);
            info.ActiveDate = DateTime.Now.AddDays(-40);
            Assert.Equal(0, info.LeaveDay);
            Assert.Equal(0, Crypto.Crypto.LicenseInfo.getExpireDayFromLicense("ABCD-EFGH-IJKL-MNOP"));
        }
    }
}
