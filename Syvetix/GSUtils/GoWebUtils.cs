using System;
using System.Security.Cryptography;
using System.Text;

namespace Syvetix.GSUtils
{
	/// <summary>
	/// What the maker's web pages are handed in their addresses.
	/// </summary>
	public class GoWebUtils
	{
		/// <summary>
		/// The message encrypted with the key (AES, a key and IV derived from it), in base64 as an
		/// address may carry it.
		/// </summary>
		public static string EncryptMessage(string message, string key)
		{
			using (Aes aes = Aes.Create())
			using (Rfc2898DeriveBytes derived = new Rfc2898DeriveBytes(key, Encoding.ASCII.GetBytes("GoWebUtils"), 1000))
			{
				aes.Key = derived.GetBytes(32);
				aes.IV = derived.GetBytes(16);
				byte[] plain = Encoding.UTF8.GetBytes(message);
				using (ICryptoTransform encryptor = aes.CreateEncryptor())
				{
					return Uri.EscapeDataString(Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length)));
				}
			}
		}
	}
}
