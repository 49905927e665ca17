using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace CYBEVIO.CopDad.Server
{
	/// <summary>
	/// Starts the spy server: it listens on SpyServer.Port until StopServer is called.
	/// </summary>
	public class Program
	{
		private static void Main()
		{
			SpyServer server = new SpyServer();
			ChannelServices.RegisterChannel(new TcpChannel(SpyServer.Port), false);
			RemotingServices.Marshal(server, SpyServer.ObjectUri);
			server.ServiceStarted();
			server.WaitForStop();
			// StopServer returns to its client after this wakes: give its answer time to go out.
			System.Threading.Thread.Sleep(1000);
		}
	}
}
