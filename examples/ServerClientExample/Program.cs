using System;
using CYBEVIO.ScreenSpyClient;

// Tells the spy server on this machine who logged on: ServerClientExample <user> <domain>.
// Without a running server the call is skipped.
class Program
{
	static void Main(string[] args)
	{
		new CSpyServerClient().SetLogOnUserName(args[0], args[1]);
		Console.WriteLine("SetLogOnUserName(" + args[0] + ", " + args[1] + ") done");
	}
}
