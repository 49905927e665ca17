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
		public SpyServer()
		{
		}

		public virtual int getValue() { return 0; }

		public virtual void SetLoggedOnUser(string userSID)
		{
		}

		public virtual void StopServer()
		{
		}

		public virtual void UpdateRestictions()
		{
		}
	}
}
