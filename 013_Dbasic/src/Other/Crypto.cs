using System;
using System.Security.Cryptography;
using System.Text;

namespace Dbasic.Other
{
	/// <summary>
	/// Encrypts bytes with Triple DES under a key made from the MD5 hash of the key string.
	/// </summary>
	public class Crypto
	{
		public byte[] Encrypt(string key, byte[] data)
		{
			TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
			des.Key = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(key));
			des.Mode = CipherMode.ECB;
			return des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
		}
	}
}
