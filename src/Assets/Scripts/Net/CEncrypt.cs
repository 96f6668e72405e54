/*
 * Encrypt and Decrypt choose the coding from the crypt byte, and any other value passes the data
 * through unchanged. XOR is its own inverse, so both directions share one method. ASEInitKey must
 * run before the AES type is used.
 */
using System.Security.Cryptography;
using System.Text;

// Packet body coding that the crypt byte selects: XOR with a fixed key, or AES-128 (CBC, PKCS7) with a fixed key and IV.
public class CEncrypt
{
	private static readonly byte[] xorKey = Encoding.ASCII.GetBytes("PMOnline");
	/// <summary>
	/// These stay null until ASEInitKey runs, and CreateAes reads them on every AES call.
	/// </summary>
	private static byte[] aseKey;
	private static byte[] aseIV;

	public static void ASEInitKey()
	{
		aseKey = Encoding.ASCII.GetBytes("PrincessMakerPMO");
		aseIV = Encoding.ASCII.GetBytes("PMOClientPacket1");
	}

	public static byte[] Encrypt(byte[] data, byte cryptType)
	{
		switch (cryptType)
		{
			case Constants.DATA_CRYPT_XOR:
				return XOR(data);
			case Constants.DATA_CRYPT_ASE:
				// A new Aes is made and disposed on each call. PKCS7 pads up to whole 16-byte
				// blocks, so a 20-byte body encrypts to 32 bytes.
				using (Aes aes = CreateAes())
				using (ICryptoTransform t = aes.CreateEncryptor())
					return t.TransformFinalBlock(data, 0, data.Length);
		}
		return data;
	}

	public static byte[] Decrypt(byte[] data, byte cryptType)
	{
		switch (cryptType)
		{
			case Constants.DATA_CRYPT_XOR:
				return XOR(data);
			case Constants.DATA_CRYPT_ASE:
				using (Aes aes = CreateAes())
				using (ICryptoTransform t = aes.CreateDecryptor())
					return t.TransformFinalBlock(data, 0, data.Length);
		}
		return data;
	}

	private static Aes CreateAes()
	{
		Aes aes = Aes.Create();
		aes.Key = aseKey;
		aes.IV = aseIV;
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		return aes;
	}

	private static byte[] XOR(byte[] data)
	{
		byte[] ret = new byte[data.Length];
		for (int i = 0; i < data.Length; i++)
			ret[i] = (byte)(data[i] ^ xorKey[i % xorKey.Length]);
		return ret;
	}
}
