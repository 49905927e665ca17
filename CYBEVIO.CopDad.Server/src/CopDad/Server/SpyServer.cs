using System;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Security.Principal;
using System.Management;

namespace CYBEVIO.CopDad.Server
{
	/// <summary>
	/// Derives from MarshalByRefObject so Remoting clients call this instance through a proxy
	/// instead of receiving a copy.
	/// </summary>
	public class SpyServer : MarshalByRefObject, CYBEVIO.CopDad.Server.ISpyServer.ISpyServer
	{
		// Where the client finds the server: tcp://localhost:Port/ObjectUri
		public const int Port = 8228;
		public const string ObjectUri = "SpyServer";
		// The console's plug-in path (frmConsole.appRegPath)
		private const string appRegPath = @"Software\BranoTor\CopDad\10\";

		private System.Collections.ArrayList plugIns = new System.Collections.ArrayList();
		private System.Threading.ManualResetEvent stopped = new System.Threading.ManualResetEvent(false);

		/// <summary>
		/// Loads the server plug-ins that the registry lists under the console's path.
		/// </summary>
		public SpyServer()
		{
			foreach (PlugIn plugIn in new RegPlugInManager(Microsoft.Win32.Registry.LocalMachine, appRegPath).RetrievePlugIns())
			{
				if (string.IsNullOrEmpty(plugIn.ServerAssemblyName) || string.IsNullOrEmpty(plugIn.ServerTypeName))
					continue;
				IServerPlugIn server = (IServerPlugIn)System.Reflection.Assembly.LoadFrom(plugIn.ServerAssemblyName).CreateInstance(plugIn.ServerTypeName);
				server.SetRegistryPath(appRegPath + plugIn.Name);
				plugIns.Add(server);
			}
		}

		/// <summary>
		/// The server lives as long as its process, not for a lease.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public virtual int getValue() { return 0; }

		public virtual void SetLoggedOnUser(string userSID)
		{
			foreach (IServerPlugIn plugIn in plugIns)
				plugIn.SetLoggedOnUser(userSID);
		}

		public virtual void StopServer()
		{
			foreach (IServerPlugIn plugIn in plugIns)
				plugIn.StopServer();
			stopped.Set();
		}

		public virtual void UpdateRestictions()
		{
			foreach (IServerPlugIn plugIn in plugIns)
				plugIn.UpdateRestictions();
		}

		// Called by the start once all plug-ins are loaded and the server listens.
		internal void ServiceStarted()
		{
			foreach (IServerPlugIn plugIn in plugIns)
				plugIn.ServiceStarted();
		}

		internal void WaitForStop()
		{
			stopped.WaitOne();
		}
	}
}
