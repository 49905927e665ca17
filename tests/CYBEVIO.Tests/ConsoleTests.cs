using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using CYBEVIO.CopDad;
using CYBEVIO.Screenspy.GUI;
using Microsoft.Win32;
using Xunit;

namespace CYBEVIO.Tests
{
	public class ConsoleTests
	{
		const string plugIns = @"Software\BranoTor\CopDad\10\";

		static string Text(string key, string culture = "en-US")
		{
			return new ResourceManager("CYBEVIO.CopDad.CopDadString", typeof(frmConsole).Assembly).GetString(key, new CultureInfo(culture));
		}

		// The installer's stand-in registers the plug-in CYBEVIO.Screenspy.GUI and writes langs.bin.
		static void Install()
		{
			Assembly.Load("Setup").EntryPoint.Invoke(null, null);
		}

		// Starts the console as its Main does, with the given arguments.
		static void Start(params string[] args)
		{
			try
			{
				typeof(frmConsole).Assembly.EntryPoint.Invoke(null, new object[] { args });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		static frmConsole Console()
		{
			return Ui.Find<frmConsole>();
		}

		static Func<bool> Click(int menu, int item)
		{
			return Ui.Post(() => Console().Menu.MenuItems[menu].MenuItems[item].PerformClick());
		}

		static Func<bool> Exit()
		{
			return Click(0, 2);
		}

		static TabControl Tabs()
		{
			return Console().Controls.OfType<TabControl>().Single();
		}

		// Fills the named text boxes of the open dialog of type T and clicks the named button (from
		// the message loop, as the message box it may open holds up the timer).
		static Func<bool> Fill<T>(string button, params string[] boxesAndTexts) where T : Form
		{
			return delegate
			{
				T dialog = Ui.Find<T>();
				if (dialog == null)
					return false;
				for (int i = 0; i < boxesAndTexts.Length; i += 2)
					dialog.Controls.Find(boxesAndTexts[i], true)[0].Text = boxesAndTexts[i + 1];
				Button click = (Button)dialog.Controls.Find(button, true)[0];
				dialog.BeginInvoke((Action)click.PerformClick);
				return true;
			};
		}

		[Fact]
		public void TheConsoleShowsATabForThePlugInWithItsHelpAndAboutItems()
		{
			Ui.Run(() =>
			{
				Sandbox.Fresh();
				Install();
				Ui.Drive(() => Start(), delegate
				{
					Assert.Equal(new[] { "screenspy" }, Tabs().TabPages.Cast<TabPage>().Select(p => p.Text));
					Assert.IsType<ctlScreenSpy>(Tabs().TabPages[0].Controls[0]);
					Assert.Equal(new[] { "Help screenspy", "-", "About screenspy" }, Console().Menu.MenuItems[2].MenuItems.Cast<MenuItem>().Select(m => m.Text));
					Assert.Equal(new[] { "English", "French" }, Console().Menu.MenuItems[1].MenuItems.Cast<MenuItem>().Select(m => m.Text));
					// No theme data opens here, so the pages keep the system colour, also after a theme change.
					Assert.Equal(SystemColors.Control, Tabs().TabPages[0].BackColor);
					Message themeChanged = Message.Create(Console().Handle, 0x031A, IntPtr.Zero, IntPtr.Zero);
					typeof(frmConsole).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Console(), new object[] { themeChanged });
					Assert.Equal(SystemColors.Control, Tabs().TabPages[0].BackColor);
					return true;
				}, Exit());
			});
		}

		[Fact]
		public void WithNoPlugInRegisteredTheStartSaysSo()
		{
			Ui.Run(() =>
			{
				Sandbox.Fresh();
				Registry.LocalMachine.CreateSubKey(plugIns).Close();
				List<string> messages = new List<string>();
				Ui.Drive(() => Start(), Ui.Message(messages));
				Assert.Equal(new[] { "CopDad: " + Text("frmConsole.plugInsNotFound") }, messages);
			});
		}

		[Fact]
		public void APasswordIsSetAfterAMismatchWarningAndAskedForAtTheNextStart()
		{
			Ui.Run(() =>
			{
				Sandbox.Fresh();
				Install();
				List<string> messages = new List<string>();
				Ui.Drive(() => Start(),
					Click(0, 0),
					delegate
					{
						frmPasswordSet settings = Ui.Find<frmPasswordSet>();
						if (settings == null)
							return false;
						settings.Controls.OfType<CheckBox>().Single().Checked = true;
						return Fill<frmPasswordSet>("btnOK", "txtNewPass", "secret", "txtConfirmNewPass", "other")();
					},
					Ui.Message(messages),
					Fill<frmPasswordSet>("btnOK", "txtConfirmNewPass", "secret"),
					Exit());
				Assert.Equal(new[] { "CopDad: " + Text("frmPasswordSet.passwordDifferent") }, messages);

				Ui.Drive(() => Start(), Fill<frmLogOn>("btnLogOn", "txtPassPhrase", "wrong"), Ui.Message(messages));
				Assert.Equal("CopDad: " + Text("frmLogOn.notAuthenticated"), messages[1]);

				Ui.Drive(() => Start(), Fill<frmLogOn>("btnLogOn", "txtPassPhrase", "secret"), () => Console() != null && Console().Visible, Exit());
				Assert.Equal(2, messages.Count);

				// A pass phrase with letters beyond ASCII is told from another of the same length.
				Ui.Drive(() => Start(), Fill<frmLogOn>("btnLogOn", "txtPassPhrase", "secret"), Click(0, 0),
					Fill<frmPasswordSet>("btnOK", "txtNewPass", "éclair", "txtConfirmNewPass", "éclair"), Exit());
				Ui.Drive(() => Start(), Fill<frmLogOn>("btnLogOn", "txtPassPhrase", "àclair"), Ui.Message(messages));
				Assert.Equal(3, messages.Count);
			});
		}

		[Fact]
		public void FrenchIsChosenFromTheMenuAndKeptForTheNextStart()
		{
			Ui.Run(() =>
			{
				Sandbox.Fresh();
				Install();
				Assert.NotEqual(Text("frmConsole.mnuFile"), Text("frmConsole.mnuFile", "fr-FR"));
				Func<bool> french = () => Console().Menu.MenuItems[0].Text == Text("frmConsole.mnuFile", "fr-FR")
					&& Console().Menu.MenuItems[1].MenuItems[1].Text == Text("French", "fr-FR")
					&& Console().Menu.MenuItems[1].MenuItems[1].Checked;
				Ui.Drive(() => Start(), Click(1, 1), french, Exit());
				Ui.Drive(() => Start(), french, Exit());
			});
		}

		[Fact]
		public void HelpWithoutItsFileWarns()
		{
			Ui.Run(() =>
			{
				Sandbox.Fresh();
				Install();
				List<string> messages = new List<string>();
				Ui.Drive(() => Start(), Click(2, 0), Ui.Message(messages), Exit());
				Assert.Equal(new[] { "CopDad: " + Text("frmConsole.noHelpFile") }, messages);
			});
		}

		[Fact]
		public void AboutOpensThePlugInsAboutBox()
		{
			Ui.Run(() =>
			{
				Sandbox.Fresh();
				Install();
				Ui.Drive(() => Start(), Click(2, 2), delegate
				{
					frmAbout about = Ui.Find<frmAbout>();
					if (about == null || !about.Controls["btnRegister"].Visible)
						return false;
					about.Close();
					return true;
				}, Exit());
			});
		}

		[Fact]
		public void AStartWithAPlugInsNameSelectsItsTab()
		{
			Ui.Run(() =>
			{
				Sandbox.Fresh();
				Install();
				RegistryKey first = Registry.LocalMachine.OpenSubKey(plugIns + "ScreenSpy");
				RegistryKey second = Registry.LocalMachine.CreateSubKey(plugIns + "Second");
				foreach (string name in first.GetValueNames())
					second.SetValue(name, first.GetValue(name));
				second.Close();
				foreach (string name in new[] { "SECOND", "ScreenSpy" })
					Ui.Drive(() => Start(name), () => { Assert.Equal(name.ToLower(), Tabs().SelectedTab.Text); return true; }, Exit());
			});
		}

		// Starts a program in a process of its own, in the given folder with its own registry.
		static Process Child(string folder, string file, string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo(file, arguments);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.WorkingDirectory = folder;
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(folder, "registry");
			return Process.Start(info);
		}

		// The console is started as the README starts it, from its own output folder.
		static Process ConsoleChild(string folder, string arguments = "")
		{
			string bin = Path.GetDirectoryName(new Uri(typeof(frmConsole).Assembly.CodeBase).LocalPath).Replace(Path.Combine("tests", "CYBEVIO.Tests"), "CYBEVIO.CopDad");
			return Child(folder, Path.Combine(bin, "CYBEVIO.CopDad"), "\"" + Path.Combine(bin, "CYBEVIO.CopDad.exe") + "\" " + arguments);
		}

		[Fact]
		public void APackageArgumentGoesToTheInstallerBeforeAnythingElse()
		{
			string folder = Sandbox.Fresh();
			// The installer's stand-in at the file-system root, the Windows system folder under Mono.
			string installer = Path.Combine(Path.GetPathRoot(folder), "msiexec.exe");
			bool placed = !File.Exists(installer);
			if (placed)
				File.Copy(new Uri(Assembly.Load("msiexec").CodeBase).LocalPath, installer);
			try
			{
				File.WriteAllText(Path.Combine(folder, "my pkg.msi"), "");
				foreach (string[] packageAndLine in new[] { new[] { "my pkg.msi", "Installing " }, new[] { "none.msi", "This installation package could not be opened: " } })
				{
					Process console = ConsoleChild(folder, "\"/u=" + packageAndLine[0] + "\"");
					System.Threading.Tasks.Task<string> output = console.StandardOutput.ReadToEndAsync();
					Assert.True(console.WaitForExit(20000) && output.Wait(20000));
					Assert.Equal(0, console.ExitCode);
					Assert.Equal(packageAndLine[1] + Path.Combine(folder, packageAndLine[0]), output.Result.Trim());
				}
				// Mono runs the stand-in under the console's runtime, so it bears the console's process
				// name until it is gone: wait, or the next start would take it for a running console.
				Assert.True(System.Threading.SpinWait.SpinUntil(() => Process.GetProcessesByName("CYBEVIO.CopDad").Length == 0, 20000));
				// No window and no settings: only the package is in the working folder.
				Assert.Equal(new[] { "my pkg.msi" }, Directory.GetFileSystemEntries(folder).Select(Path.GetFileName));
			}
			finally
			{
				if (placed)
					File.Delete(installer);
			}
		}

		[Fact]
		public void ASecondStartEndsAtOnce()
		{
			string folder = Sandbox.Fresh();
			Assert.True(Child(folder, "mono", "\"" + new Uri(Assembly.Load("Setup").CodeBase).LocalPath + "\"").WaitForExit(20000));
			Process first = ConsoleChild(folder);
			try
			{
				System.Threading.Thread.Sleep(3000);
				Process second = ConsoleChild(folder);
				Assert.True(second.WaitForExit(20000));
				Assert.Equal(0, second.ExitCode);
				Assert.False(first.HasExited);
			}
			finally
			{
				if (!first.HasExited)
					first.Kill();
			}
		}
	}
}
