/*
 * Parses and checks product license keys of the form "code-version-serial-hash". The constructor
 * splits the key into its four parts, then requires the product code to start with the assembly's
 * build configuration, the version to match the assembly's major and minor version, and the hash
 * part to equal a hash recomputed from the other three parts. The hash runs ten rounds of a
 * table-driven checksum over the ASCII key body and renders three resulting bytes as six lowercase
 * hex digits.
 */
using System;
using System.Reflection;
using System.Text;
using Briderix.Internal;

namespace Encryption
{
	internal class ProductLicense : LicenseBase
	{
		/// <summary>
		/// Number of output bytes rendered, giving six hex characters.
		/// </summary>
		private static int hashByteCount = 3;

		/// <summary>
		/// Number of checksum rounds, each round feeding on the previous round's output.
		/// </summary>
		private static ulong hashRounds = 10uL;

		protected string ProductCodeValue;

		protected string VersionValue;

		protected string SerialValue;

		protected string ProductHashValue;

		/// <summary>
		/// The base constructor rejects null or empty keys before parsing starts.
		/// </summary>
		internal ProductLicense(string key) : base(key)
		{
			this.ParseLicenseKey(key);
		}

		protected ProductLicense()
		{
		}

		public string ProductCode
		{
			get
			{
				return this.ProductCodeValue;
			}
		}

		/// <summary>
		/// Plugin licenses are marked by a product code ending in "P".
		/// </summary>
		public bool IsPlugin
		{
			get
			{
				return this.ProductCodeValue.EndsWith("P");
			}
		}

		public string Version
		{
			get
			{
				return this.VersionValue;
			}
		}

		public int MajorVersion
		{
			get
			{
				return this.GetVersionPart(this.VersionValue, 0);
			}
		}

		public int MinorVersion
		{
			get
			{
				return this.GetVersionPart(this.VersionValue, 1);
			}
		}

		public string Serial
		{
			get
			{
				return this.SerialValue;
			}
		}

		public string ProductHash
		{
			get
			{
				return this.ProductHashValue;
			}
		}

		/// <summary>
		/// Each check throws UnverifiedLicenseException on failure, so a constructed instance has
		/// passed all three.
		/// </summary>
		protected virtual string[] ParseLicenseKey(string key)
		{
			string[] array = this.SplitLicenseKey(key);
			string text = LicenseHelper.GetBuildConfiguration();

			if (!this.ProductCodeValue.StartsWith(text))
			{
				throw new UnverifiedLicenseException(string.Concat(new string[]
				{
					"The product license is for another product.(",
					this.ProductCodeValue,
					" vs. ",
					text,
					")"
				}));
			}
			System.Version version = Assembly.GetExecutingAssembly().GetName().Version;
			// The version check is skipped when the executing assembly's major version is 1 or its
			// minor version is 0.
			bool flag = version.Major != 1 && version.Minor != 0;
			if (flag && (version.Major != this.MajorVersion || version.Minor != this.MinorVersion))
			{
				throw new UnverifiedLicenseException("The product license is for another version of the product.");
			}
			// The hash is compared as a string, so it must be the exact lowercase,
			// low-nibble-first form that EncodeHash produces.
			if (this.ProductHashValue != this.ComputeProductHash())
			{
				throw new UnverifiedLicenseException("The product license is invalid.");
			}
			return array;
		}

		protected virtual string BuildLicenseKey()
		{
			return this.ComposeKeyBody() + "-" + this.ProductHashValue;
		}

		/// <summary>
		/// Needs at least four dash-separated parts; any parts after the fourth are ignored.
		/// </summary>
		protected string[] SplitLicenseKey(string key)
		{
			string[] array = key.Split(new char[]
			{
				'-'
			});
			bool flag = array.Length < 4;
			if (flag)
			{
				throw new MalformedLicenseException("The product license key is not long enough.");
			}
			this.ProductCodeValue = array[0];
			this.VersionValue = array[1];
			this.SerialValue = array[2];
			this.ProductHashValue = array[3];
			return array;
		}

		private string ComposeKeyBody()
		{
			return string.Concat(new string[]
			{
				this.ProductCodeValue,
				"-",
				this.VersionValue,
				"-",
				this.SerialValue
			});
		}

		/// <summary>
		/// For "2.5", index 0 gives 2 and index 1 gives 5; a missing or non-numeric part gives 0.
		/// </summary>
		private int GetVersionPart(string versionText, int index)
		{
			int result;
			try
			{
				string[] array = versionText.Split(new char[]
				{
					'.'
				});
				result = int.Parse(array[index]);
			}
			catch
			{
				result = 0;
			}
			return result;
		}

		/// <summary>
		/// The hash covers only the code, version and serial, rejoined with dashes.
		/// </summary>
		protected string ComputeProductHash()
		{
			string s = this.ComposeKeyBody();
			byte[] bytes = Encoding.ASCII.GetBytes(s);
			return this.EncodeHash(bytes);
		}

		/// <summary>
		/// Each round overwrites the input array with the round's output, so the caller's array is
		/// changed; the checksum's return value is not used.
		/// </summary>
		protected string EncodeHash(byte[] data)
		{
			byte[] array = new byte[data.Length];
			ulong[] array2 = new ulong[256];
			ulong num = 2938327934uL;
			this.BuildCrcTable(array2);
			ulong num2 = 0uL;
			while (num2 < ProductLicense.hashRounds)
			{
				this.ComputeCrc(num, data, array, array2);
				array.CopyTo(data, 0);
				num2 += 1uL;
			}
			string text = "";
			int i = 0;
			while (i < ProductLicense.hashByteCount)
			{
				// Low nibble first: byte 0x3C gives 'c' then '3', so "c3".
				text += this.ToHexDigit((byte)(array[i] % 16));
				text += this.ToHexDigit((byte)(array[i] / 16));
				i++;
			}
			return text;
		}

		/// <summary>
		/// Fills 256 entries, each by eight shifts right, XORing the constant whenever the low bit
		/// is set.
		/// </summary>
		private void BuildCrcTable(ulong[] table)
		{
			for (ulong num = 0uL; num < 256uL; num += 1uL)
			{
				ulong num2 = num;
				for (ulong num3 = 0uL; num3 < 8uL; num3 += 1uL)
				{
					if (num2 % 2uL == 1uL)
					{
						num2 = (3988292384uL ^ num2 >> 1);
					}
					else
					{
						num2 >>= 1;
					}
				}
				table[num] = num2;
			}
		}

		/// <summary>
		/// Writes the low byte of the running register after each input byte into the output in
		/// reverse order, so the last input position determines output[0].
		/// </summary>
		private ulong ComputeCrc(ulong seed, byte[] input, byte[] output, ulong[] table)
		{
			// XOR with all 32 one-bits inverts the seed before the loop and the result after it.
			ulong num = seed ^ 4294967295uL;
			for (uint num2 = 0u; num2 < input.Length; num2 += 1u)
			{
				num = (table[(num ^ input[(int)num2]) % 256uL] ^ num >> 8);
				output[(int)unchecked(input.Length - (int)num2 - 1)] = (byte)(num % 256uL);
			}
			return num ^ 4294967295uL;
		}

		/// <summary>
		/// Expects a nibble: 0 to 9 map to '0' to '9' and 10 to 15 map to 'a' to 'f'.
		/// </summary>
		private char ToHexDigit(byte value)
		{
			char result;
			if (value < 10)
			{
				result = (char)(value + 48);
			}
			else
			{
				result = (char)(value + 87);
			}
			return result;
		}
	}
}
