// Stand-in for the game's server: the Rijndael (256-bit block, CBC, zero padding) the game's requests and
// master data use (DataManager.EncryptTextAsset / DecryptTextAsset), from the server's side.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace StandInServer
{
	public static class Crypto
	{
		static RijndaelManaged Cipher()
		{
			RijndaelManaged r = new RijndaelManaged();
			r.Padding = PaddingMode.Zeros;
			r.Mode = CipherMode.CBC;
			r.KeySize = 256;
			r.BlockSize = 256;
			return r;
		}

		/// <summary>A request's param: Base64 cipher text, key and IV as UTF-8 text; the trailing zero padding is dropped.</summary>
		public static string DecryptParam(string base64, string key, string iv)
		{
			byte[] plain = Decrypt(Convert.FromBase64String(base64), Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(iv));
			return Encoding.UTF8.GetString(plain).TrimEnd('\0');
		}

		/// <summary>The other way round, as the game's TQWebProtocol sends it (for clients written against this server).</summary>
		public static string EncryptParam(string json, string key, string iv)
		{
			return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(json), Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(iv)));
		}

		public static byte[] Encrypt(byte[] plain, byte[] key, byte[] iv)
		{
			using (RijndaelManaged r = Cipher())
			using (ICryptoTransform t = r.CreateEncryptor(key, iv)) {
				MemoryStream m = new MemoryStream();
				using (CryptoStream c = new CryptoStream(m, t, CryptoStreamMode.Write)) {
					c.Write(plain, 0, plain.Length);
					c.FlushFinalBlock();
				}
				return m.ToArray();
			}
		}

		public static byte[] Decrypt(byte[] cipher, byte[] key, byte[] iv)
		{
			using (RijndaelManaged r = Cipher())
			using (ICryptoTransform t = r.CreateDecryptor(key, iv))
			using (CryptoStream c = new CryptoStream(new MemoryStream(cipher), t, CryptoStreamMode.Read)) {
				MemoryStream m = new MemoryStream();
				c.CopyTo(m);
				return m.ToArray();
			}
		}

		/// <summary>32 bytes derived from a name, so a table's Key and IV are the same on every run.</summary>
		public static byte[] Derive(string name)
		{
			using (SHA256 h = SHA256.Create()) return h.ComputeHash(Encoding.UTF8.GetBytes(name));
		}
	}
}
