using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Security.Principal;
using CYBEVIO.CopDad.Server;

namespace CYBEVIO.ScreenSpyClient
{
	public partial class CSpyServerClient
	{
		private CYBEVIO.CopDad.Server.ISpyServer.ISpyServer m_SpySrv;

		public void SetLogOnUserName(string userName, string domainName)
		{
			// Every call here is silently skipped while no server reference is held.
			if (m_SpySrv != null)
			{
				// Name and domain are resolved to a SID on the client, so the server only receives
				// SIDs.
				m_SpySrv.SetLoggedOnUser(GetSID(userName, domainName));
			}
		}

		public void SetLogOnUserSID(string userSID)
		{
			if (m_SpySrv != null)
			{
				m_SpySrv.SetLoggedOnUser(userSID);
			}
		}

		public void StopSpyServer()
		{
			if (m_SpySrv != null)
			{
				m_SpySrv.StopServer();
			}
		}
	}
}
