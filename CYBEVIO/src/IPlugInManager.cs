namespace CYBEVIO
{
	/// <summary>
	/// IPlugInManager is the interface to access element plug in or server plug ins.
	/// </summary>
	public interface IPlugInManager
	{
		/// <summary>
		/// Retrieve a the plug ins as a list.
		/// </summary>
		/// <returns>PlugInCollection</returns>
		PlugInCollection RetrievePlugIns();
	}
}
