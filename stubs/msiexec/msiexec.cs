// Stand-in for the Windows installer, msiexec.exe in the Windows system folder, to which the
// console hands a package given as /u=package (Program.Main: /i "package"). Under Mono the system
// folder is "", so with MONO_IOMAP=all the console finds it at the file-system root. There is no
// Windows installer here: it names the package it would install, or, when that file isn't
// there, says that the package could not be opened and ends with the installer's code for that.
using System;
using System.IO;

class msiexec
{
	static int Main(string[] args)
	{
		if (args.Length != 2 || args[0].ToLower() != "/i")
			return 0;
		string package = Path.GetFullPath(args[1]);
		if (!File.Exists(package))
		{
			Console.WriteLine("This installation package could not be opened: " + package);
			return 1619;
		}
		Console.WriteLine("Installing " + package);
		return 0;
	}
}
