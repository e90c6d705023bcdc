/*
 * Encrypts and decrypts with TripleDES using the Key and IV given at construction, creating a new
 * provider and CryptoStream on each call. EncryptBase and DecryptBase work on raw bytes, and
 * Encrypt and Decrypt add text encoding through Enc. EncryptStr and DecryptStr also wrap the
 * ciphertext as Base64 and, by default, as uppercase hex of that Base64 text. Both sides must use
 * the same Key, IV and Enc to round-trip.
 */
using System;
using System.Collections;
using System.Text;
using System.Security.Cryptography;


namespace HelperLibrary
{
	public class Encryption
	{
		/// <summary>
		/// Held by reference and passed to every CreateEncryptor and CreateDecryptor call;
		/// TripleDES accepts only a 16- or 24-byte key.
		/// </summary>
		private byte[] Key;
		private byte[] IV;
		public Encoding Enc
		{
			get { return enc; }
			protected set { enc = value; }
		} private Encoding enc = new UTF8Encoding();

		public Encryption(byte[] Key, byte[] IV)
		{
			this.Key = Key;
			this.IV = IV;
		}

		/// <summary>
		/// Encrypt input in bytes
		/// </summary>
		/// <param name="inputInBytes"></param>
		/// <returns></returns>
		public byte[] EncryptBase(byte[] inputInBytes)
		{
			TripleDESCryptoServiceProvider tDes = new TripleDESCryptoServiceProvider();
			ICryptoTransform encryptor = tDes.CreateEncryptor(Key, IV);

			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
			CryptoStream cryptStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
			cryptStream.Write(inputInBytes, 0, inputInBytes.Length);
			// FlushFinalBlock pads and writes the last block; without it, the trailing bytes would
			// stay buffered and never reach memoryStream.
			cryptStream.FlushFinalBlock();

			memoryStream.Position = 0;

			byte[] encoded = new byte[memoryStream.Length];
			memoryStream.Read(encoded, 0, (int)memoryStream.Length);

			// Closing the CryptoStream also closes memoryStream, which is why the result is copied
			// out first.
			cryptStream.Close();

			return encoded;
		}

		/// <summary>
		/// Encrypt string
		/// </summary>
		/// <param name="plainText"></param>
		/// <returns></returns>
		public byte[] Encrypt(string plainText)
		{
			byte[] input = enc.GetBytes(plainText);
			return EncryptBase(input);
		}

		/// <summary>
		/// Dencrypt input in bytes
		/// </summary>
		/// <param name="inputInBytes"></param>
		/// <returns></returns>
		public byte[] DecryptBase(byte[] inputInBytes)
		{
			TripleDESCryptoServiceProvider tDes = new TripleDESCryptoServiceProvider();
			ICryptoTransform decryptor = tDes.CreateDecryptor(Key, IV);

			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
			CryptoStream cryptStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write);
			cryptStream.Write(inputInBytes, 0, inputInBytes.Length);
			// On decryption this step removes the padding, and it throws CryptographicException
			// when the padding is invalid, for example with the wrong key.
			cryptStream.FlushFinalBlock();

			memoryStream.Position = 0;

			byte[] decoded = new byte[memoryStream.Length];
			memoryStream.Read(decoded, 0, (int)memoryStream.Length);

			cryptStream.Close();
			return decoded;
		}

		/// <summary>
		/// Decrypt input in bytes
		/// </summary>
		/// <param name="inputInBytes"></param>
		/// <returns></returns>
		public string Decrypt(byte[] inputInBytes)
		{
			byte[] output = DecryptBase(inputInBytes);
			return enc.GetString(output, 0, output.Length);
		}

		public string EncryptStr(string s)
		{
			return EncryptStr(s, true);
		}

		/// <summary>
		/// For example, ciphertext whose Base64 is "QQ==" becomes "51513D3D", each Base64 character
		/// written as two hex digits.
		/// </summary>
		public string EncryptStr(string s, bool convertToHex)
		{
			byte[] input = enc.GetBytes(s);
			string output = Convert.ToBase64String(EncryptBase(input));
			if (convertToHex)
				return ConvertToHexStr(output);
			else
				return output;
		}

		public string DecryptStr(string sHex)
		{
			return DecryptStr(sHex, true);
		}
		public string DecryptStr(string sHex, bool convertFromHex)
		{
			byte[] dataToBeDecrypted;
			string input;
			if (convertFromHex)
				input = ConvertFromHexStr(sHex);
			else
				input = sHex;

			dataToBeDecrypted = Convert.FromBase64String(input);
			byte[] decryptedData = DecryptBase(dataToBeDecrypted);

			return new string(enc.GetChars(decryptedData));
		}


		public string ConvertFromHexStr(string strInputstring)
		{
			byte[] bytOutputData = ConvertFromHex(strInputstring);

			return new string(enc.GetChars(bytOutputData));
		}

		/// <summary>
		/// Reads two characters per byte in either case, so "0aFF" gives {0x0A, 0xFF}. A string of
		/// odd length makes Substring throw ArgumentOutOfRangeException on the last character.
		/// </summary>
		public static byte[] ConvertFromHex(string strInputstring)
		{
			int i;
			ArrayList bytlist = new ArrayList();
			for (i = 0; i < strInputstring.Length; i += 2)
			{
				string strCharValue = strInputstring.Substring(i, 2);
				if (strCharValue != string.Empty)
					bytlist.Add(byte.Parse(strCharValue, System.Globalization.NumberStyles.HexNumber));
			}

			int j = 0;
			byte[] bytarry = new byte[bytlist.Count];
			foreach (byte b in bytlist)
			{
				bytarry[j] = b;
				j++;
			}
			return bytarry;
		}

		/// <summary>
		/// Single-digit values are padded, so 10 becomes "0A" and every byte yields exactly two
		/// uppercase digits.
		/// </summary>
		public static string ConvertToHex(byte[] bytCfrArray)
		{
			string strOutput = "";
			foreach (byte b in bytCfrArray)
			{
				string hexchar = b.ToString("X");
				strOutput += (hexchar.Length < 2) ? "0" + hexchar : hexchar;
			}
			return strOutput;
		}

		public string ConvertToHexStr(string str)
		{
			return ConvertToHex(Encoding.Convert(Encoding.UTF8, enc, Encoding.UTF8.GetBytes(str)));
		}
	}
}
