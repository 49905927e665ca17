using System;
using System.Security.Cryptography;
using Microsoft.Win32;
using CYBEVIO;
using CYBEVIO.Cryptography;
using CYBEVIO.Data;

// Prints the hardware ID, the Windows users, an RSA round trip and the checksum of the file given
// as argument.
class Program
{
	static void Main(string[] args)
	{
		Console.WriteLine("Hardware ID: " + BitConverter.ToString(new Hardware().GetALLHardwareID()));

		// Windows always has the profile list; a new Mono registry folder doesn't.
		Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList").Close();
		foreach (WindowsUser user in new WindowsUsersManager().RetrieveWindowsUsers())
			Console.WriteLine("User: " + user.Name + " (" + user.FullName + ") " + user.SID + ", welcome screen: " + user.IsWelcomeScreenUser);

		RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048);
		RSACrypt crypt = new RSACrypt(new RSAKeyStruct(rsa.ToXmlString(true), rsa.ToXmlString(false)));
		string encrypted = crypt.EncryptData("Hello, RSA");
		Console.WriteLine("RSA: " + encrypted.Substring(0, 20) + "... -> " + crypt.DecryptData(encrypted));

		if (args.Length > 0)
			Console.WriteLine("Checksum of " + args[0] + ": " + new HardData().GetAppCheckSum(args[0]));
	}
}
