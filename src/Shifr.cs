using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES (Rijndael with a 128-bit block) in CBC mode. The key is derived from the passphrase, salt,
/// hash name and iteration count; the IV is the 16-character string. Text goes in and out as
/// Base64, and the same arguments always give the same result.
/// </summary>
public class Shifr {

	public static string Encrypt (string plainText, string passPhrase, string saltValue, string hashAlgorithm,
		int passwordIterations, string initVector, int keySize) {
		using (Aes aes = Create (passPhrase, saltValue, hashAlgorithm, passwordIterations, initVector, keySize)) {
			byte[] plain = Encoding.UTF8.GetBytes (plainText);
			return Convert.ToBase64String (aes.CreateEncryptor ().TransformFinalBlock (plain, 0, plain.Length));
		}
	}

	public static string Decrypt (string cipherText, string passPhrase, string saltValue, string hashAlgorithm,
		int passwordIterations, string initVector, int keySize) {
		using (Aes aes = Create (passPhrase, saltValue, hashAlgorithm, passwordIterations, initVector, keySize)) {
			byte[] cipher = Convert.FromBase64String (cipherText);
			return Encoding.UTF8.GetString (aes.CreateDecryptor ().TransformFinalBlock (cipher, 0, cipher.Length));
		}
	}

	static Aes Create (string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize) {
		Aes aes = Aes.Create ();
		aes.Mode = CipherMode.CBC;
		aes.Key = Rfc2898DeriveBytes.Pbkdf2 (Encoding.UTF8.GetBytes (passPhrase), Encoding.ASCII.GetBytes (saltValue),
			passwordIterations, new HashAlgorithmName (hashAlgorithm), keySize / 8);
		aes.IV = Encoding.ASCII.GetBytes (initVector);
		return aes;
	}
}
