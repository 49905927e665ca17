using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using CYBEVIO.Cryptography;
using Microsoft.Win32;
using Xunit;

namespace CYBEVIO.Tests
{
	public class LibraryTests
	{
		// Points the WMI stand-in at a file holding the given instances.
		static void Wmi(string instances)
		{
			string file = Path.Combine(Sandbox.Fresh(), "wmi.xml");
			File.WriteAllText(file, "<wmi>" + instances + "</wmi>");
			Environment.SetEnvironmentVariable("WMI_DATA", file);
		}

		[Fact]
		public void LanguageCollectionSurvivesAFileRoundTrip()
		{
			string file = Path.GetTempFileName();
			LanguageCollection written = new LanguageCollection();
			// A handler whose target can't be serialized is not saved with the collection.
			int added = 0;
			written.OnItemAdded += position => added++;
			written.Add(new Language("English", "en-US", (int)Shortcut.CtrlE));
			written.Add(new Language("French", "fr-FR", (int)Shortcut.CtrlF));
			Assert.True(written.SerializeIntoFile(file));

			LanguageCollection read = new LanguageCollection();
			Assert.True(read.DeSerializeFromFile(file));
			Assert.Equal(2, read.Count);
			Assert.Equal("fr-FR", read[1].LanguageCulture);
			Assert.Equal((int)Shortcut.CtrlF, read[1].ShortCutValue);
			File.Delete(file);
		}

		[Fact]
		public void PlugInLanguageAndSystemDataSurviveSaveAndLoad()
		{
			string file = Path.Combine(Sandbox.Fresh(), "object.xml");
			new PlugIn("a.dll", "A.Ctl", "a.srv.dll", "A.Srv", "alpha", "a.chm").Save(file);
			PlugIn plugIn = new PlugIn();
			plugIn.Load(file);
			Assert.Equal(new[] { "a.dll", "A.Ctl", "a.srv.dll", "A.Srv", "alpha", "a.chm" },
				new[] { plugIn.AssemblyName, plugIn.TypeName, plugIn.ServerAssemblyName, plugIn.ServerTypeName, plugIn.Name, plugIn.HelpFile });

			new Language("French", "fr-FR", (int)Shortcut.CtrlF).Save(file + "2");
			Language language = new Language();
			language.Load(file + "2");
			Assert.Equal("French fr-FR " + (int)Shortcut.CtrlF, language.LanguageName + " " + language.LanguageCulture + " " + language.ShortCutValue);

			SystemData data = new SystemData();
			data.StringData.Add("one");
			data.StringData.Add("two");
			data.Save(file + "3");
			SystemData read = new SystemData();
			read.Load(file + "3");
			Assert.Equal(new object[] { "one", "two" }, read.StringData.ToArray());

			// A shorter save over a longer one leaves none of the old bytes behind.
			data.StringData.RemoveAt(1);
			data.Save(file + "3");
			read.Load(file + "3");
			Assert.Equal(new object[] { "one" }, read.StringData.ToArray());
		}

		[Fact]
		public void TheHardwareIdIsTheHashOfTheDevicesAndFollowsThem()
		{
			string devices = "<Win32_Bios Version='B1' /><Win32_BaseBoard Version='M1' /><Win32_DiskDrive /><Win32_DiskDrive PNPDeviceID='D1' /><Win32_IDEController PNPDeviceID='I1' />";
			Wmi(devices);
			byte[] id = new Hardware().GetALLHardwareID();
			// Bios, disk, IDE controller, board; the first disk has no PNPDeviceID and is passed over.
			Assert.Equal(MD5.Create().ComputeHash(Encoding.Unicode.GetBytes("B1D1I1M1")), id);

			Wmi(devices.Replace("D1", "D2"));
			Assert.NotEqual(id, new Hardware().GetALLHardwareID());
		}

		[Fact]
		public void WindowsUsersAreListedWithTheirProfileFlag()
		{
			Wmi("<Win32_UserAccount Name='ann' FullName='Ann A' SID='S-1' Description='first' LocalAccount='True' />"
				+ "<Win32_UserAccount Name='bob' SID='S-2' LocalAccount='True' />"
				+ "<Win32_UserAccount Name='cy' SID='S-3' LocalAccount='True' />");
			string profiles = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList\";
			Registry.LocalMachine.CreateSubKey(profiles + "S-1").Close();
			Registry.LocalMachine.CreateSubKey(profiles + "S-3").Close();
			// Without MONO_IOMAP, Mono takes the pictures' Windows path for a file name in the working folder.
			using (Bitmap picture = new Bitmap(4, 3))
				picture.Save(@"C:\Documents and Settings\All Users\Application Data\Microsoft\User Account Pictures\ann.bmp");

			WindowsUserCollection users = new WindowsUsersManager().RetrieveWindowsUsers();

			Assert.Equal(new[] { "ann Ann A S-1 first True False", "bob  S-2  False False", "cy  S-3  True False" },
				users.Cast<WindowsUser>().Select(u => string.Join(" ", u.Name, u.FullName, u.SID, u.Description, u.IsWelcomeScreenUser, u.IsSpecialUser)));
			Assert.Equal(4, users[0].UserImage.Width);
		}

		[Fact]
		public void RsaRoundTripsWithItsKeyPairAndFindsAChangedText()
		{
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048);
			string privateKey = rsa.ToXmlString(true);
			string publicKey = rsa.ToXmlString(false);
			RSACrypt crypt = new RSACrypt(new RSAKeyStruct(privateKey, publicKey));

			string encrypted = crypt.EncryptData("a secret");
			Assert.NotEqual("a secret", encrypted);
			Assert.Equal("a secret", crypt.DecryptData(encrypted));
			Assert.Null(new RSACrypt().EncryptData("a secret"));

			string signed = crypt.SignData("a text", privateKey);
			Assert.True(crypt.VerifyData(signed, publicKey));
			Assert.False(crypt.VerifyData(signed.Replace("a text", "a test"), publicKey));
		}

		[Fact]
		public void TripleDesRoundTripsAndRecoversAPrivateKeySplitInTwo()
		{
			TripleDESCrypt des = new TripleDESCrypt("passphrase");
			string encrypted = des.EncryptTripleDES("some text");
			Assert.Equal("some text", des.DecryptTripleDES(encrypted));
			Assert.Null(new TripleDESCrypt("another").DecryptTripleDES(encrypted));

			string key = new RSACryptoServiceProvider(1024).ToXmlString(true);
			string stored = des.EncryptTripleDES(key);
			int half = stored.Length / 2;
			Assert.Equal(key, new RSACrypt().RetreivePrivateKey(stored.Substring(0, half), stored.Substring(half), "passphrase"));
		}

		[Fact]
		public void PlugInsAreListedFromTheirRegistryPathAndAMissingPathThrows()
		{
			Sandbox.Fresh();
			RegistryKey client = Registry.LocalMachine.CreateSubKey(@"Software\Test\Plugins\Client");
			client.SetValue("AssemblyName", "c.dll");
			client.SetValue("ControlType", "C.Ctl");
			client.SetValue("HelpFile", "c.chm");
			client.Close();
			RegistryKey server = Registry.LocalMachine.CreateSubKey(@"Software\Test\Plugins\Server");
			server.SetValue("ServerAssemblyName", "s.dll");
			server.SetValue("ServerClassType", "S.Srv");
			server.Close();
			Registry.LocalMachine.CreateSubKey(@"Software\Test\Plugins\Incomplete").SetValue("AssemblyName", "i.dll");

			PlugInCollection plugIns = new RegPlugInManager(Registry.LocalMachine, @"Software\Test\Plugins").RetrievePlugIns();

			Assert.Equal(new[] { "client c.dll C.Ctl   c.chm", "server   s.dll S.Srv " },
				plugIns.Cast<PlugIn>().OrderBy(p => p.Name).Select(p => string.Join(" ", p.Name, p.AssemblyName, p.TypeName, p.ServerAssemblyName, p.ServerTypeName, p.HelpFile)));
			Assert.Throws<PlugInManagerException>(() => new RegPlugInManager(Registry.LocalMachine, @"Software\Missing").RetrievePlugIns());
		}
	}
}
