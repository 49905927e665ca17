using System;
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
		/// <summary>
		/// Connects to the spy server on this machine; while it can't be reached, m_SpySrv stays
		/// null and every call is skipped.
		/// </summary>
		public CSpyServerClient()
		{
			if (ChannelServices.GetChannel("tcp") == null)
				ChannelServices.RegisterChannel(new TcpChannel(), false);
			try
			{
				m_SpySrv = (CYBEVIO.CopDad.Server.ISpyServer.ISpyServer)Activator.GetObject(typeof(CYBEVIO.CopDad.Server.ISpyServer.ISpyServer),
					"tcp://localhost:" + SpyServer.Port + "/" + SpyServer.ObjectUri);
				m_SpySrv.getValue();
			}
			// .NET reports a server that isn't there as a SocketException, Mono as a RemotingException.
			catch (SocketException)
			{
				m_SpySrv = null;
			}
			catch (RemotingException)
			{
				m_SpySrv = null;
			}
		}

		/// <summary>
		/// The SID of the account; throws IdentityNotMappedException for an unknown one.
		/// </summary>
		private string GetSID(string userName, string domainName)
		{
			return new NTAccount(domainName, userName).Translate(typeof(SecurityIdentifier)).Value;
		}
	}
}
