using System;
using System.Security.Cryptography;
using System.Text;

namespace MsgViewer
{
	public static class Security
	{
		/// <summary>
		/// Decrypts one base64 line of the config file: AES-CBC with the key's UTF-8 bytes, the
		/// first 16 bytes of the data being the IV. A key or line that does not fit throws.
		/// </summary>
		public static string Decrypt(string cipherText, string key)
		{
			byte[] data = Convert.FromBase64String(cipherText);
			using (Aes aes = Aes.Create())
			{
				aes.Key = Encoding.UTF8.GetBytes(key);
				byte[] plain = aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16));
				return Encoding.UTF8.GetString(plain);
			}
		}
	}
}
