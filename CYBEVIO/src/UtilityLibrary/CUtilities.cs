using System;

namespace CYBEVIO.UtilityLibrary.General.Tools
{
	/// <summary>
	/// General helpers.
	/// </summary>
	public class CUtilities
	{
		/// <summary>
		/// True only on NT platform version 5.1 (Windows XP).
		/// </summary>
		public static bool IsWinXP()
		{
			Version version = Environment.OSVersion.Version;
			return Environment.OSVersion.Platform == PlatformID.Win32NT && version.Major == 5 && version.Minor == 1;
		}

		/// <summary>
		/// Converts each two hex digits of the text to a byte; text that isn't hex throws.
		/// </summary>
		public static byte[] ConvertHexStringToArr(string hexString)
		{
			byte[] result = new byte[(hexString.Length + 1) / 2];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
			}
			return result;
		}
	}
}
