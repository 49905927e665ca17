// Stand-in for the product's Windows installer. It registers the plug-in CYBEVIO.Screenspy.GUI
// where the console looks for its plug-ins (frmConsole.appRegPath): its assembly's full path, its
// start control and a help file path; and it writes the console's language list, langs.bin, into
// the working folder, with the two languages of the console's Languages menu.
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using CYBEVIO;
using CYBEVIO.Screenspy.GUI;

class Setup
{
	static void Main()
	{
		string assembly = typeof(ctlScreenSpy).Assembly.Location;
		RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\BranoTor\CopDad\10\ScreenSpy");
		key.SetValue("AssemblyName", assembly);
		key.SetValue("ControlType", typeof(ctlScreenSpy).FullName);
		key.SetValue("HelpFile", Path.Combine(Path.GetDirectoryName(assembly), "ScreenSpy.chm"));
		key.Close();

		LanguageCollection languages = new LanguageCollection();
		languages.Add(new Language("English", "en-US", (int)Shortcut.CtrlE));
		languages.Add(new Language("French", "fr-FR", (int)Shortcut.CtrlF));
		languages.SerializeIntoFile("langs.bin");
	}
}
