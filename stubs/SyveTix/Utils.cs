// Stand-in for the maker's native engine's utility wrapper (namespace SyveTix), which can't be
// had. It does the work plainly in a format of its own: compression is gzip, and the encrypted
// files are AES (a key derived from the registration key) in base64.
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace SyveTix
{
	public class Utils
	{
		public static byte[] CompressToBytes(byte[] data)
		{
			using (MemoryStream output = new MemoryStream())
			{
				using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
				{
					zip.Write(data, 0, data.Length);
				}
				return output.ToArray();
			}
		}

		/// <summary>
		/// Decrypts a base64 file of this stand-in's format with the key and writes the plain bytes
		/// to outFile; a wrong key or another format throws.
		/// </summary>
		public static void Decrypt64(byte[] encrypted, string key, string outFile)
		{
			byte[] cipher = Convert.FromBase64String(Encoding.ASCII.GetString(encrypted));
			using (Aes aes = Aes.Create())
			using (Rfc2898DeriveBytes derived = new Rfc2898DeriveBytes(key ?? "", Encoding.ASCII.GetBytes("SyveTix.Utils"), 1000))
			{
				aes.Key = derived.GetBytes(32);
				aes.IV = derived.GetBytes(16);
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					File.WriteAllBytes(outFile, decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
				}
			}
		}

		public static void Decrypt64(string inFile, string key, string outFile)
		{
			Decrypt64(File.ReadAllBytes(inFile), key, outFile);
		}
	}
}
