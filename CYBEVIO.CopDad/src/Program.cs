/*
 * Starts the application. A "/u=" argument launches msiexec on the named package and exits. If
 * another process with the same name is running, its window is brought forward and this one exits.
 * Otherwise frmConsole opens with the settings file path in the current directory, plus the loaded
 * settings when that file exists and the first argument when one is given.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using CYBEVIO.UtilityLibrary.Win32;

namespace CYBEVIO.CopDad
{
    public class Program
    {
        private const string settingsFileName = "appData.bin";
        
        private static bool CheckOtherProcess()
        {
             string name = Process.GetCurrentProcess().ProcessName;

             Process[] processes = Process.GetProcessesByName(name);

             if (processes.Length > 1)
             {
                 Process currentProcess = Process.GetCurrentProcess();

                 int index = 0;

                 // The list may include the current process, so the second entry is used when the
                 // first is this one.
                 if (processes[0].Id == currentProcess.Id)
                     index = 1;

                 IntPtr hWnd = processes[index].MainWindowHandle;

                 // A minimized window is shown again before being brought to the foreground.
                 if (WindowsAPI.IsIconic(hWnd))
                     WindowsAPI.ShowWindowAsync(hWnd, 9);

                 WindowsAPI.SetForegroundWindow(hWnd);

                 return true;

             }
             return false;     
        }
        
        [STAThread]
        private static void Main(string[] args)
        {
            foreach (string arg in args) {
                // The text before the first '=' is matched case-insensitively, and the text after
                // it is used with quotes removed; for example, /U="a.msi" runs msiexec /i "a.msi".
                if (arg.Split('=')[0].ToLower() == "/u" && arg.Contains("=")) {
                    string msi = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\msiexec.exe";
                    Process.Start(msi, "/i \"" + arg.Split('=')[1].Replace("\"", "") + "\"");
                    return;
                }
            }
            if (CheckOtherProcess())
                return;
            string path = Environment.CurrentDirectory + @"\" + settingsFileName;

             if (File.Exists(path)) {
                var settings =new AppSettings();
                // A failed read is ignored, so the form opens with whatever the settings object
                // holds.
                try {
                    settings.DeSerializeFromFile(path);
                }
                catch {}
                if (settings == null) {
                    settings = new AppSettings();
                }
                // A missing culture defaults to en-US and is written back to the file.
                if (settings.Culture==null) {
                	settings.Culture=new CultureInfo("en-US");
                	settings.SerializeIntoFile(path);
                }
                if (args.Length > 0)
                	Application.Run(new frmConsole(path,args[0],settings));
                else
                	Application.Run(new frmConsole(path,settings));
             } else {
             	if (args.Length > 0)
                 	Application.Run(new frmConsole(path,args[0]));
             	else
             		Application.Run(new frmConsole(path));
             }

        }
        
    }
}
