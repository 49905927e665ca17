using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using CYBEVIO.Data;
using CYBEVIO.Screenspy.GUI;
using Xunit;

namespace CYBEVIO.Tests
{
	public class ScreenSpyTests
	{
		static string Text(string key)
		{
			return new ResourceManager("CYBEVIO.Screenspy.GUI.ScreenSpyString", typeof(frmAbout).Assembly).GetString(key);
		}

		static Control Register(Form about)
		{
			return about.Controls["btnRegister"];
		}

		// Clicks Register, enters the serial and confirms; frmAbout then answers with a message.
		static Func<bool>[] RegisterWith(Form about, string serial, List<string> messages)
		{
			return new Func<bool>[]
			{
				Ui.Post(() => ((Button)Register(about)).PerformClick()),
				delegate
				{
					frmRegister register = Ui.Find<frmRegister>();
					if (register == null)
						return false;
					register.Controls["txtUserName"].Text = "user";
					register.Controls["txtSerial"].Text = serial;
					((Button)register.Controls["btnOK"]).PerformClick();
					return true;
				},
				Ui.Message(messages)
			};
		}

		[Fact]
		public void AboutStartsInTrialAndAnInvalidSerialKeepsItThere()
		{
			Ui.Run(() =>
			{
				Sandbox.Fresh();
				frmAbout about = new frmAbout();
				List<string> messages = new List<string>();
				List<Func<bool>> steps = new List<Func<bool>>();
				steps.Add(() => Register(about).Visible);
				steps.AddRange(RegisterWith(about, "not hex", messages));
				steps.AddRange(RegisterWith(about, "00112233", messages));
				steps.Add(() => { Assert.True(Register(about).Visible); about.Close(); return true; });

				Ui.Drive(() => Application.Run(about), steps.ToArray());

				string warning = "Virtual Screen Spy: " + Text("frmAbout.invalidData");
				Assert.Equal(new[] { warning, warning }, messages);
			});
		}

		[Fact]
		public void AboutWarnsAndEndsTheProgramWhenItsStateWasChanged()
		{
			Ui.Run(() =>
			{
				string folder = Sandbox.Fresh();
				frmAbout about = new frmAbout();
				Ui.Drive(() => Application.Run(about), () => Register(about).Visible, () => { about.Close(); return true; });

				string[] written = Directory.GetFiles(folder);
				Assert.NotEmpty(written);
				foreach (string file in written)
				{
					byte[] data = File.ReadAllBytes(file);
					data[0] ^= 0xFF;
					File.WriteAllBytes(file, data);
				}

				List<string> messages = new List<string>();
				about = new frmAbout();
				Ui.Drive(() => Application.Run(about), Ui.Message(messages));

				Assert.Single(messages);
				Assert.StartsWith("Virtual Screen Spy: ", messages[0]);
				Assert.Empty(Application.OpenForms);
			});
		}

		[Fact]
		public void TheKeySequenceOnOKShowsItsMessage()
		{
			Ui.Run(() =>
			{
				Sandbox.Fresh();
				frmAbout about = new frmAbout();
				List<string> messages = new List<string>();
				Control ok = about.Controls["btnOK"];
				Ui.Drive(() => Application.Run(about),
					() => Register(about).Visible,
					Ui.Post(() => { foreach (char c in "xJimmy") ControlsTests.Raise(ok, "OnKeyPress", new KeyPressEventArgs(c)); }),
					Ui.Message(messages),
					() => { about.Close(); return true; });

				Assert.Single(messages);
				Assert.StartsWith("Robin: ", messages[0]);
			});
		}

		[Fact]
		public void AppCheckSumFollowsTheFileBytes()
		{
			Ui.Run(() =>
			{
				string file = Path.GetTempFileName();
				// 0xFFFF + 0x0002 carries into bit 16, which folds back: 0x0002, plus the length 4.
				File.WriteAllBytes(file, new byte[] { 0xFF, 0xFF, 0x02, 0x00 });
				HardData data = new HardData();
				Assert.Equal(6, data.GetAppCheckSum(file));
				Assert.Equal(6, data.GetAppCheckSum(file));

				// An odd last byte counts as the low byte of a word.
				File.WriteAllBytes(file, new byte[] { 0x01, 0x02, 0x03 });
				Assert.Equal(0x0204 + 3, data.GetAppCheckSum(file));
				File.Delete(file);
			});
		}
	}
}
