/*
 * Checks a license key through a COM-visible method, comparing 20-byte buffers that a native
 * library fills from the key, a public key and a guid. For trial keys, it also keeps per-guid
 * files under a directory path. IsValid first matches the decrypted buffer against the guid hash.
 * Then, if the key's last four characters after removing dashes begin with "T", it stores the key,
 * an activation time and a signature, reloads them through GetLicenseFromComputer and checks the
 * signature before reporting the days left. LicensePath is static, so all instances share it, and
 * each IsValid call sets it. VerifyInfo turns the outcome into the returned text.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;


namespace Crypto 
{
	[Guid("D6F88E95-8A27-4ae6-B6DE-0542A0FC7039")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ICrypto
	{
		[DispId(1)]
		String IsValid(String license, String pubkey, String guid, String path);
	}


	[Guid("13FE32AD-4BF8-495f-AB4D-6C61BD463EA4")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("TALBELOR.Crypto")]
	public class Crypto : ICrypto
	{
		//解密license
		[DllImport("VikLM.dll",EntryPoint = "viklm_decrypt")]
		public static extern int viklm_decrypt(String license, String pubkey, byte[] md5_s);

		//取得license中的GUID信息
		[DllImport("VikLM.dll", EntryPoint = "viklm_get_hash")]
		public static extern int viklm_get_hash(String license, String guid, byte[] md5_s);

		public class LicenseInfo
		{
			private string license;
			private DateTime activeDate;
			private byte[] signature;

			public string License
			{
				get { return license; }
				set { license = value; }
			}

			public DateTime ActiveDate
			{
				get { return activeDate; }
				set { activeDate = value; }
			}

			//License中的有效期
			public int LeaveDay
			{
				get
				{
					// Days left are the trial length minus whole days since activation; for a key
					// ending "T030" activated 12 days ago, 30 - 12 = 18. The result never goes
					// below 0.
					int expireDay = getExpireDayFromLicense(license) - ((TimeSpan)(DateTime.Now - activeDate)).Days;
					if (expireDay < 0)
						expireDay = 0;
					return expireDay;
				}
			}

			public byte[] Signature
			{
				get { return signature; }
				set { signature = value; }
			}


			/// <summary>
			/// Dashes are removed first, so "AB-CD-T030" becomes "ABCDT030", its tail is "T030" and
			/// the result is 30. A tail not starting with "T" gives 0, which IsValid treats as a
			/// non-trial key. A key shorter than four characters, or non-digits after "T", makes
			/// this throw.
			/// </summary>
			public static int getExpireDayFromLicense(string license)
			{
				license = license.Replace("-", "");
				string expireStr = license.Substring(license.Length - 4);
				if (expireStr.StartsWith("T"))
				{
					return int.Parse(expireStr.Substring(1));
				}

				return 0;
			}

			public bool IsValidSignature(String guid)
			{
				byte[] computerSignature = new byte[20];
				// Hashes the key with the guid joined to the activation time's ToBinary value as
				// decimal text, the same input SaveLicenseActiveDateSignature uses. An edited
				// "-AD" file therefore no longer matches the stored signature bytes.
				viklm_get_hash(license, guid + activeDate.ToBinary().ToString(), computerSignature);
				if ((this.signature == null) || (this.signature == null))
					return false;
				// Stored signature bytes come from a file of any length, so a different length
				// fails before the byte-by-byte comparison.
				if (computerSignature.Length != signature.Length)
					return false;
				for (int i = 0; i < computerSignature.Length; i++)
					if (computerSignature[i] != signature[i])
						return false;
				return true;
			}
		}



		public class VerifyInfo
		{
			private int type;
			private int expireDay;
			public int Type
			{
				get { return type; }
				set { type = value; }
			}

			public int ExpireDay
			{
				get { return expireDay; }
				set { expireDay = value; }
			}

			public VerifyInfo(int type)
			{
				this.type = type;
			}

			/// <summary>
			/// Any code other than 0, 1 or 2 yields the same text as -1.
			/// </summary>
			public String toString()
			{
				if (type == 0) return "verify ok.";
				if (type == -1) return "verify fail.";
				if (type == 1) return "this is a trial version. expire day:" + expireDay;
				if (type == 2) return "this is a new trial license key";
				return "verify fail.";
			}
		}

		private static string licensepath;

		//检查license
		public String IsValid(string license, String pubkey, String guid, String path)
		{
			// Set first because every file name built by SaveLicense and GetLicenseFromComputer
			// starts with this path.
			LicensePath = path;
			if ((license.Trim() == "") || (pubkey.Trim() == "") || (guid.Trim() == ""))
			{
				return new VerifyInfo(-1).toString();
			}

			byte[] md5_0 = new byte[20];
			byte[] md5_1 = new byte[20];

			viklm_decrypt(license, pubkey, md5_0);
			viklm_get_hash(license, guid, md5_1);
			// Only the first 7 of the 20 bytes must match.
			for (int i = 0; i < 7; i++)
			{
				if (md5_0[i] != md5_1[i])
				{
					return new VerifyInfo(-1).toString();
				}
			}

			// 验证时间
			int expireDay = LicenseInfo.getExpireDayFromLicense(license);
			// A non-trial key is stored and accepted without reading the files back.
			if (expireDay == 0)
			{
				SaveLicense(guid, license);
				return new VerifyInfo(0).toString();
			}

            LicenseInfo computerLicenseInfo = GetLicenseFromComputer(guid);

			// Only a key that differs from the stored one is saved, which resets its activation
			// time to now. A repeated key keeps its first activation time, so the trial counts
			// from first use.
			if (computerLicenseInfo.License != license)
			{
				SaveLicense(guid, license);
			}

            // Reloaded so the signature check and day count use what is now on disk.
            computerLicenseInfo = GetLicenseFromComputer(guid);
			if (!computerLicenseInfo.IsValidSignature(guid))
			{
				return new VerifyInfo(-1).toString();
			}
			VerifyInfo info = new VerifyInfo(1);
            info.ExpireDay = computerLicenseInfo.LeaveDay;

			return info.toString();
		}




		/// <summary>
		/// Writes "-license", then "-AD", then the signature file. Any exception stops the
		/// remaining writes and is ignored, so IsValid continues as if saving succeeded.
		/// </summary>
		private static void SaveLicense(String guid, String license)
		{

			try
			{
				string fileName = LicensePath + "\\" + guid + "-license";
				TextWriter tw = new StreamWriter(fileName);
				tw.WriteLine(license);
				tw.Close();

				fileName = LicensePath + "\\" + guid + "-AD";
				TextWriter tw_1 = new StreamWriter(fileName);
				DateTime activeDate = DateTime.Now;
				tw_1.WriteLine(activeDate.ToBinary().ToString());
				tw_1.Close();
				
				SaveLicenseActiveDateSignature(guid, license, activeDate);
			}
			catch (Exception ex)
			{

			}
		}
		public static string LicensePath
		{
			get { return Crypto.licensepath; }
			set { Crypto.licensepath = value; }
		}

		private static void SaveLicenseActiveDateSignature(String guid, String license, DateTime activeDate)
		{

			try
			{
				byte[] md5_0 = new byte[20];
				viklm_get_hash(license, guid + activeDate.ToBinary().ToString(), md5_0);
				string fileName = LicensePath + "\\" + guid + "-signature";
				Stream stream = new FileStream(fileName, FileMode.OpenOrCreate);
				for (int i = 0; i < md5_0.Length; i++)
					stream.WriteByte(md5_0[i]);
				stream.Close();
			}
			catch (Exception ex)
			{

			}
		}

		/// <summary>
		/// Each of the three files is read in its own try block, so a missing or unreadable file
		/// leaves its default: an empty key, a null signature or a fixed fallback activation time.
		/// </summary>
		public static LicenseInfo GetLicenseFromComputer(String guid)
		{
			LicenseInfo info = new LicenseInfo();

			info.License = "";
			try
			{
				string fileName = LicensePath + "\\" + guid + "-signature";
				if(!File.Exists(fileName))
				{
					info.Signature = null;
				}
				else
				{
					using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
					{
						int count = (int)fs.Length;
						byte[] temp = new byte[fs.Length];
						int readCount = 0;
						// Read may return fewer bytes than asked, so the offset advances until the
						// whole length is read or the stream ends.
						while (count > 0)
						{
							int n = fs.Read(temp, readCount, count);
							if (n == 0)
								break;
							readCount += n;
							count -= n;
						}
						fs.Close();
						info.Signature = temp;
					}
				}
			}
			catch (Exception ex)
			{

			}

			try
			{
				string fileName = LicensePath + "\\" + guid + "-license";
				if(!File.Exists(fileName))
				{
					info.License = "";
				}
				else
				{
					using (StreamReader sr = new StreamReader(fileName))
					{
						String line;
						// Only the last line of the file is kept as the key.
						while ((line = sr.ReadLine()) != null)
						{
							info.License = line;
						}
						sr.Close();
					}
				}

			}
			catch (Exception ex)
			{

			}

			try
			{
				string fileName = LicensePath + "\\" + guid + "-AD";
				if(!File.Exists(fileName))
				{
					info.ActiveDate = DateTime.Parse("24 Dec 2001");
				}
				else
				{
					using (StreamReader sr = new StreamReader(fileName))
					{
						String line;
						while ((line = sr.ReadLine()) != null)
						{
							Int64 lAD = 0;
							lAD = Convert.ToInt64(line);
							info.ActiveDate = DateTime.FromBinary(lAD);
						}
						sr.Close();
					}
				}
			}
			catch (Exception ex)
			{

			}
			return info;
		}

	}
}
