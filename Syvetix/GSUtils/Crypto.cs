using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace Syvetix.GSUtils
{
	public class Crypto
	{
		/// <summary>
		/// Masks a text for the log: a one-way digest, so the log shows whether the same text came
		/// again without showing it.
		/// </summary>
		public static string CryptIt(string text)
		{
			using (SHA256 sha = SHA256.Create())
			{
				return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
			}
		}

		/// <summary>
		/// Decompresses a gzip file into outFile (which may be the same file).
		/// </summary>
		public static void DeCompRess(string inFile, string outFile)
		{
			byte[] plain;
			using (GZipStream zip = new GZipStream(File.OpenRead(inFile), CompressionMode.Decompress))
			using (MemoryStream output = new MemoryStream())
			{
				zip.CopyTo(output);
				plain = output.ToArray();
			}
			File.WriteAllBytes(outFile, plain);
		}

		/// <summary>
		/// Compresses a file into outFile, as DeCompRess reads it.
		/// </summary>
		public static void CompRess(string inFile, string outFile)
		{
			File.WriteAllBytes(outFile, CompressFileToBytes(inFile));
		}

		/// <summary>
		/// A file's contents gzip-compressed, as DeCompRess reads them.
		/// </summary>
		public static byte[] CompressFileToBytes(string file)
		{
			using (MemoryStream output = new MemoryStream())
			{
				using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
				{
					byte[] plain = File.ReadAllBytes(file);
					zip.Write(plain, 0, plain.Length);
				}
				return output.ToArray();
			}
		}

		/// <summary>
		/// Writes a zip archive that holds the file (the archive takes no password).
		/// </summary>
		public static void ZipFile(string file, string zipFile, string password)
		{
			File.Delete(zipFile);
			using (ZipArchive zip = System.IO.Compression.ZipFile.Open(zipFile, ZipArchiveMode.Create))
			{
				zip.CreateEntryFromFile(file, Path.GetFileName(file));
			}
		}
	}
}
