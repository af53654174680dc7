/*
 * Encrypts and decrypts strings with Rijndael in CBC mode, producing and accepting Base64 text.
 * The key is derived from the pass phrase by PasswordDeriveBytes with no salt. Because the IV is a
 * fixed constant, the same plaintext and pass phrase always produce the same ciphertext. Decrypt
 * reverses Encrypt's steps: Base64 decoding, decryption through a CryptoStream, then UTF-8
 * decoding.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

public static class StringCipher
{
	// Initialization vector for the CBC cipher; 16 characters give the 16 bytes of one AES block.
	private const string initVector = "h7g3e4m3t5st5zjw";
	
	// This constant is used to determine the keysize of the encryption algorithm.
	private const int keysize = 256;

	//Encrypt
	public static string Encrypt(string plainText, string passPhrase)
	{
		byte[] initVectorBytes = Encoding.UTF8.GetBytes(initVector);
		byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
		PasswordDeriveBytes password = new PasswordDeriveBytes (passPhrase, null);
		// 256 / 8 = 32 bytes, which gives a 256-bit key.
		byte[] keyBytes = password.GetBytes( keysize / 8 );
		// The default 128-bit block size matches the 16-byte IV.
		RijndaelManaged symmetricKey = new RijndaelManaged();
		symmetricKey.Mode = CipherMode.CBC;
		ICryptoTransform encryptor = symmetricKey.CreateEncryptor( keyBytes, initVectorBytes );
		MemoryStream memoryStream = new MemoryStream();
		CryptoStream cryptoStream = new CryptoStream( memoryStream, encryptor, CryptoStreamMode.Write );
		cryptoStream.Write( plainTextBytes, 0, plainTextBytes.Length );
		// Writes the padded final block. For example, 5 bytes of plaintext become 16 bytes of
		// ciphertext, and 16 bytes become 32.
		cryptoStream.FlushFinalBlock();
		byte[] cipherTextBytes = memoryStream.ToArray();
		memoryStream.Close();
		cryptoStream.Close();
		return Convert.ToBase64String( cipherTextBytes );
	}

	//Decrypt
	public static string Decrypt(string cipherText, string passPhrase)
	{
		// ASCII here and UTF-8 in Encrypt give the same 16 bytes, because the IV contains only
		// ASCII characters.
		byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
		// Input that is not valid Base64 throws a FormatException here.
		byte[] cipherTextBytes = Convert.FromBase64String( cipherText );
		PasswordDeriveBytes password = new PasswordDeriveBytes (passPhrase, null);
		byte[] keyBytes = password.GetBytes(keysize / 8);
		RijndaelManaged symmetricKey = new RijndaelManaged();
		symmetricKey.Mode = CipherMode.CBC;
		ICryptoTransform decryptor = symmetricKey.CreateDecryptor( keyBytes, initVectorBytes );
		MemoryStream memoryStream = new MemoryStream( cipherTextBytes );
		CryptoStream cryptoStream = new CryptoStream( memoryStream, decryptor, CryptoStreamMode.Read );
		// The ciphertext length is at least the plaintext length, so this buffer is large enough.
		// Only the count that Read reports is decoded below.
		byte[] plainTextBytes = new byte[cipherTextBytes.Length];
		int decryptedByteCount = cryptoStream.Read( plainTextBytes, 0, plainTextBytes.Length );
		memoryStream.Close();
		cryptoStream.Close();
		return Encoding.UTF8.GetString( plainTextBytes, 0, decryptedByteCount );
	}
	
}
