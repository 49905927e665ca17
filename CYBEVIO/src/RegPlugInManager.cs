using Microsoft.Win32;

namespace CYBEVIO
{
	/// <summary>
	/// Retrieves plug in information from the registry.
	/// </summary>
	public class RegPlugInManager:IPlugInManager
	{
		#region Constant Variables
		private const string assemblyNameTag = "AssemblyName";
		private const string controlTypeTag = "ControlType";
		private const string serverAssemblyNameTag = "ServerAssemblyName";
		private const string serverTypeTag = "ServerClassType";
		private const string helpFileTag = "HelpFile";
		#endregion Constant Variables

		#region Variables
		private string regPath;
		private RegistryKey regRoot;
		#endregion Variables

		#region Initialization
		/// <summary>
		/// Initializes an instance of RegPlugInManager.
		/// </summary>
		/// <param name="regRoot"> - Registry Key to the plug in Registry Node</param>
		public RegPlugInManager(RegistryKey regRoot, string regPath)
		{
			this.regPath = regPath;
			this.regRoot = regRoot;
		}
		#endregion Initialization

		#region Properties
		/// <summary>
		/// Gets the registry path that contains the plug in information
		/// </summary>
		public string RegistryPath
		{
			get{return this.regPath;}
		}

		/// <summary>
		/// Gets the registry key to the RegistryRoot
		/// </summary>
		public RegistryKey RegistryRoot
		{
			get{return this.regRoot;}
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Retrieve plugins.
		/// </summary>
		/// <returns>PlugInCollection</returns>
		public PlugInCollection RetrievePlugIns()
		{
			PlugInCollection result = new PlugInCollection();

			// The root key passed to the constructor is closed at the end of every call, so one
			// instance can retrieve plug-ins only once.
			RegistryKey xKey = this.regRoot;
			RegistryKey aKey;

			aKey = xKey.OpenSubKey(this.regPath,false);
			if (aKey == null)
			{
				// The root is closed here as well before throwing, so the caller must not reuse
				// it.
				xKey.Close();
				throw(new PlugInManagerException("Application Registry Path is not found"));
			}

			RegistryKey pKey;
			string[] plugInList = aKey.GetSubKeyNames();
			string assemblyName = null;
			string typeName = null;
			string serverAssemblyName = null;
			string serverTypeName = null;
			string helpFile = null;

			foreach (string plugIn in plugInList)
			{
				// The values are reset for each subkey so that nothing carries over from the
				// previous plug-in.
				assemblyName = null;
				typeName = null;
				serverAssemblyName = null;
				serverTypeName = null;
				helpFile = null;

				// OpenSubKey can return null if a subkey is removed after the names are listed;
				// pKey is used without a check.
				pKey = aKey.OpenSubKey(plugIn,false);

				//Get the value for the Plug In
				if ((pKey.GetValue(assemblyNameTag) != null)&&(pKey.GetValue(controlTypeTag) != null))
				{
					assemblyName = pKey.GetValue(assemblyNameTag).ToString();
					typeName = pKey.GetValue(controlTypeTag).ToString();
				}

				//Get the server value.
				if ((pKey.GetValue(serverAssemblyNameTag) != null)&&(pKey.GetValue(serverTypeTag) != null))
				{
					serverAssemblyName = pKey.GetValue(serverAssemblyNameTag).ToString();
					serverTypeName = pKey.GetValue(serverTypeTag).ToString();
				}

				//Get the help file value.
				if( pKey.GetValue( helpFileTag ) != null )
					helpFile = pKey.GetValue( helpFileTag ).ToString();

				// A subkey is listed when at least one complete pair is present, and the subkey
				// name becomes the plug-in name.
				if((assemblyName != null &&typeName !=null)||(serverAssemblyName !=null &&serverTypeName != null))
				{
					result.Add(new PlugIn(assemblyName,typeName,serverAssemblyName,serverTypeName,plugIn,helpFile));
				}
				pKey.Close();
			}
			aKey.Close();
			xKey.Close();
			return result;
		}
		#endregion Methods
	}
}
