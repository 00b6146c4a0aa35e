using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Checksums the game stores beside its saved values (money, unlocks) and sends with its web
/// calls: the MD5 of the UTF-8 text, as 32 lower-case hex digits.
/// </summary>
public class Encription
{
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(strToEncrypt);
		byte[] hashBytes;
		using (MD5 md5 = MD5.Create())
		{
			hashBytes = md5.ComputeHash(bytes);
		}

		StringBuilder hashString = new StringBuilder(32);
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString.Append(hashBytes[i].ToString("x2"));
		}
		return hashString.ToString();
	}
}
