using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using CYBEVIO.CopDad.Server;
using CYBEVIO.ScreenSpyClient;
using Microsoft.Win32;
using Xunit;

namespace CYBEVIO.Tests
{
	/// <summary>
	/// A server plug-in as a plug-in author writes one: it notes each call in server.log in the
	/// server's working folder.
	/// </summary>
	public class RecordingPlugIn : IServerPlugIn
	{
		void Note(string call) { File.AppendAllText("server.log", call + "\n"); }
		public void SetRegistryPath(string appRegPath) { Note("SetRegistryPath " + appRegPath); }
		public void SetLoggedOnUser(string userSID) { Note("SetLoggedOnUser " + userSID); }
		public void StopServer() { Note("StopServer"); }
		public void UpdateRestictions() { Note("UpdateRestictions"); }
		public void ServiceStarted() { Note("ServiceStarted"); }
	}

	public class ServerTests
	{
		[Fact]
		public void TheServerPassesTheClientsCallsToItsPlugInsAndStops()
		{
			string folder = Sandbox.Fresh();
			RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\BranoTor\CopDad\10\Recorder");
			key.SetValue("ServerAssemblyName", new Uri(typeof(RecordingPlugIn).Assembly.CodeBase).LocalPath);
			key.SetValue("ServerClassType", typeof(RecordingPlugIn).FullName);
			key.Close();
			string log = Path.Combine(folder, "server.log");
			Func<string[]> calls = () => File.Exists(log) ? File.ReadAllLines(log) : new string[0];

			// Without a server, the client's calls are skipped.
			new CSpyServerClient().SetLogOnUserSID("S-1-5-21-0");

			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + new Uri(typeof(SpyServer).Assembly.CodeBase).LocalPath + "\"");
			info.UseShellExecute = false;
			info.WorkingDirectory = folder;
			Process server = Process.Start(info);
			try
			{
				for (int i = 0; i < 100 && !calls().Contains("ServiceStarted"); i++)
					Thread.Sleep(200);

				CSpyServerClient client = new CSpyServerClient();
				client.SetLogOnUserName("Administrators", "BUILTIN");
				client.SetLogOnUserSID("S-1-5-21-7");
				Assert.Throws<IdentityNotMappedException>(() => client.SetLogOnUserName("nobody-here", "BUILTIN"));
				((CYBEVIO.CopDad.Server.ISpyServer.ISpyServer)Activator.GetObject(typeof(CYBEVIO.CopDad.Server.ISpyServer.ISpyServer),
					"tcp://localhost:" + SpyServer.Port + "/" + SpyServer.ObjectUri)).UpdateRestictions();
				client.StopSpyServer();

				Assert.True(server.WaitForExit(20000));
				Assert.Equal(new[]
				{
					@"SetRegistryPath Software\BranoTor\CopDad\10\recorder", "ServiceStarted", "SetLoggedOnUser S-1-5-32-544",
					"SetLoggedOnUser S-1-5-21-7", "UpdateRestictions", "StopServer"
				}, calls());
			}
			finally
			{
				if (!server.HasExited)
					server.Kill();
			}
		}
	}
}
