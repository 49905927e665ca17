namespace CYBEVIO
{
	/// <summary>
	/// IServerPlugIn is implemented by all server plugins (programs running as Windows Services and having a starting point in class that
	/// inherits from System.ServiceProcess.ServiceBase).
	/// </summary>
	public interface IServerPlugIn
	{
		/// <summary>
		/// This function sets the registry path used by the plugin.
		/// </summary>
		/// <param name="appRegPath">Path to the plugin in the registry.</param>
		void SetRegistryPath(string appRegPath);

		/// <summary>
		/// This function sets the logged on user SID. This method will be called when there is a logged on user.
		/// </summary>
		/// <param name="userSID">User SID</param>
		void SetLoggedOnUser(string userSID);

		/// <summary>
		/// This function is called to stop the service. The function is supposed to be called as the last
		/// step in stopping the service and shutdown of all plugins.
		/// </summary>
		void StopServer();

		/// <summary>
		/// This function updates the plugins restrictions.
		/// </summary>
		void UpdateRestictions();

		/// <summary>
		/// This function is called after the service has started and all plugins are loaded (but only if
		/// the plugin is actually running). This method can be used to e.g. start listen ports or network
		/// connections. If a service is stopped the plugin will be stopped using a stop call, so the stopping
		/// of ports etc. is not necessary.
		/// </summary>
		void ServiceStarted();
	}
}
