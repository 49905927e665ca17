namespace CYBEVIO.CopDad.Server.ISpyServer
{
	/// <summary>
	/// Client and server must both reference this same interface type.
	/// </summary>
	public interface ISpyServer {
		void SetLoggedOnUser(string userSID);
		void StopServer();
		int getValue();
		void UpdateRestictions();
	}
}
