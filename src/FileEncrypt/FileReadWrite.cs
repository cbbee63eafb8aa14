using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FileEncrypt
{
	/// <summary>
	/// Keeps a text file encrypted with TripleDES under key. clsTrial stores its trial data
	/// through it and sets the key through TripleDESKey.
	/// </summary>
	internal static class FileReadWrite
	{
		public static byte[] key = { 21, 10, 64, 10, 100, 40, 200, 4, 21, 54, 65, 246, 5, 62, 1, 54, 54, 6, 8, 9, 65, 4, 65, 9 };
		private static byte[] iv = { 0, 0, 0, 0, 0, 0, 0, 0 };

		public static void WriteFile(string FilePath, string Data)
		{
			using (TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider())
			using (FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write))
			using (CryptoStream cs = new CryptoStream(fs, tdes.CreateEncryptor(key, iv), CryptoStreamMode.Write))
			{
				byte[] bytes = Encoding.UTF8.GetBytes(Data);
				cs.Write(bytes, 0, bytes.Length);
			}
		}

		public static string ReadFile(string FilePath)
		{
			using (TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider())
			using (FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
			using (CryptoStream cs = new CryptoStream(fs, tdes.CreateDecryptor(key, iv), CryptoStreamMode.Read))
			using (StreamReader sr = new StreamReader(cs, Encoding.UTF8))
			{
				return sr.ReadToEnd();
			}
		}
	}
}
