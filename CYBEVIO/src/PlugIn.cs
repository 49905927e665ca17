using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace CYBEVIO
{
	#region Class PlugIn
	/// <summary>
	/// Serializable PlugIn class.
	/// This class derives from BaseObject, so its can be persisted to a 
	/// file using the Save and Load methods.
	/// </summary>
	[Serializable()]
	[XmlRoot("plugin")]
	public class PlugIn : BaseObject
	{
		#region Fields
		private string assemblyName;
		private string typeName;
		private string serverAssemblyName;
		private string serverTypeName;
		private string helpFile;
		private string plugInName;
		#endregion

		#region Constructor Logic
		/// <summary>
		/// Initializes a new instance of the <see cref="PlugIn"/> class.
		/// </summary>
		public PlugIn()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PlugIn"/> class.
		/// </summary>
		/// <param name="assemblyName">- Name of the assembly that contains the type in the next parameter.</param>
		/// <param name="typeName">- Name of the type. This type should derive from an Element Control or a CE Managed Form.</param>
		public PlugIn(string assemblyName, string typeName, string plugInName)
		{
			// Server names and the help file default to empty strings rather than null, so XML
			// serialization writes them out as empty elements.
			this.assemblyName = assemblyName;
			this.typeName = typeName;
			this.serverAssemblyName = "";
			this.serverTypeName = "";
			this.helpFile = "";
			this.plugInName = plugInName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PlugIn"/> class.
		/// </summary>
		/// <param name="assemblyName">- Name of the client assembly</param>
		/// <param name="typeName">- Name of the client type.</param>
		/// <param name="serverAssemblyName">- Name of the server assembly.</param>
		/// <param name="serverTypeName">- Name of the server type.</param>
		public PlugIn(string assemblyName, string typeName, string serverAssemblyName, string serverTypeName, string plugInName)
		{
			this.assemblyName = assemblyName;
			this.typeName = typeName;
			this.serverAssemblyName = serverAssemblyName;
			this.serverTypeName = serverTypeName;
			this.helpFile = "";
			this.plugInName = plugInName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PlugIn"/> class.
		/// </summary>
		/// <param name="assemblyName">- Name of the assembly that contains the type in the next parameter.</param>
		/// <param name="typeName">- Name of the type. This type should derive from an Element Control or a CE Managed Form.</param>
		public PlugIn(string assemblyName, string typeName, string plugInName, string helpFile)
		{
			// This overload takes the plug-in name before the help file, unlike the six-argument
			// overload.
			this.assemblyName = assemblyName;
			this.typeName = typeName;
			this.serverAssemblyName = "";
			this.serverTypeName = "";
			this.helpFile = helpFile;
			this.plugInName = plugInName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PlugIn"/> class.
		/// </summary>
		/// <param name="assemblyName">- Name of the client assembly</param>
		/// <param name="typeName">- Name of the client type.</param>
		/// <param name="serverAssemblyName">- Name of the server assembly.</param>
		/// <param name="serverTypeName">- Name of the server type.</param>
		public PlugIn(string assemblyName, string typeName, string serverAssemblyName, string serverTypeName, string plugInName, string helpFile)
		{
			this.assemblyName = assemblyName;
			this.typeName = typeName;
			this.serverAssemblyName = serverAssemblyName;
			this.serverTypeName = serverTypeName;
			this.helpFile = helpFile;
			this.plugInName = plugInName;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the name of the assemblyName for this plugin.
		/// </summary>
		[XmlElement("assemblyName")]
		public string AssemblyName
		{
			get {return this.assemblyName;}
			set {this.assemblyName = value;}
		}

		/// <summary>
		/// Gets or sets the name of the typeName for this plugin.
		/// </summary>
		[XmlElement("typeName")]
		public string TypeName
		{
			get {return this.typeName;}
			set {this.typeName = value;}
		}

		/// <summary>
		/// Gets or sets the name of the serverassemblyName for this plugin.
		/// </summary>
		[XmlElement("serverassemblyName")]
		public string ServerAssemblyName
		{
			get {return this.serverAssemblyName;}
			set {this.serverAssemblyName = value;}
		}

		/// <summary>
		/// Gets or sets the name of the serverTypeName for this plugin.
		/// </summary>
		[XmlElement("serverTypeName")]
		public string ServerTypeName
		{
			get {return this.serverTypeName;}
			set {this.serverTypeName = value;}
		}

		/// <summary>
		/// Gets or sets the name of the help file for this plugin.
		/// </summary>
		[XmlElement("helpFile")]
		public string HelpFile
		{
			get {return this.helpFile;}
			set {this.helpFile = value;}
		}

		/// <summary>
		/// Gets or sets the plugin name
		/// </summary>
		[XmlElement("plugInName")]
		public string Name
		{
			get {return this.plugInName;}
			set {this.plugInName = value;}
		}

		#endregion

		#region Load Logic

		/// <summary>
		/// Load this instance from an XML file.
		/// </summary>
		public void Load(string sFilePath)
		{
			// The stream from File.OpenRead is handed to the base Load and not closed here, so
			// whether the file stays locked depends on that method.
			Copy((PlugIn)PlugIn.Load(File.OpenRead(sFilePath), typeof(PlugIn)));
		}

		/// <summary>
		/// Load.
		/// </summary>
		/// <param name="reader">XmlReader</param>
		public void Load(XmlReader reader)
		{
			Copy((PlugIn) PlugIn.Load(reader, typeof(PlugIn)));
		}

		/// <summary>
		/// Load.
		/// </summary>
		/// <param name="reader">TextReader</param>
		public void Load(System.IO.TextReader reader)
		{
			Copy((PlugIn) PlugIn.Load(reader, typeof(PlugIn)));
		}
		#endregion Load Logic

		#region Copy
		/// <summary>
		/// Copies every field from a freshly loaded instance so that Load and DeSerialize can fill
		/// this object in place instead of returning a new one.
		/// </summary>
		private void Copy(PlugIn plugIn)
		{
			this.assemblyName = plugIn.AssemblyName;
			this.typeName = plugIn.TypeName;
			this.plugInName = plugIn.Name;
			this.helpFile = plugIn.HelpFile;
			this.serverAssemblyName = plugIn.ServerAssemblyName;
			this.serverTypeName = plugIn.ServerTypeName;

			// When the loaded object has no signature, the current signature is kept as it was
			// rather than cleared.
			if( plugIn.Signature != null )
			{
				// The signature is copied into a new array so that the two objects never share one
				// byte buffer.
				this.signature = new byte[plugIn.Signature.Length];
				Array.Copy( plugIn.Signature, this.signature, plugIn.Signature.Length );
			}
		}
		/// <summary>
		/// DeSerialize the XML-encoded array of bytes to the object's properties.
		/// This object is then able to be authenticated.
		/// </summary>
		/// <param name="arrInput">Source byte array.</param>
		/// <returns>bool - True if the object was deserialized, false if the
		/// object was not deserialized.</returns>
		new public bool DeSerialize( byte[] arrInput )
		{
			// Any failure, whether bad XML or an instance of another type that fails the cast, is
			// reported as false; the exception itself is lost.
			try
			{
				PlugIn plugIn = (PlugIn) base.DeSerialize(arrInput);
				this.Copy(plugIn);
				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion Copy
	}
	#endregion PlugIn

	#region Class PlugInCollection
	/// <summary>
	/// Represents a collection of PlugIn objects.
	/// </summary>
	[Serializable()]
	public class PlugInCollection : BaseCollection
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PlugInCollection"/> class.
		/// </summary>
		public PlugInCollection()
		{
		}

		/// <summary>
		/// Gets the specified <see cref="PlugIn"/> at the give index
		/// </summary>
		/// <value></value>
		new public PlugIn this[ int index ]
		{
			get {return (PlugIn) this.GetItem(index);}
		}

		/// <summary>
		/// Adds a PlugIn object to the collection.
		/// </summary>
		/// <param name="item">PlugIn object to add</param>
		new public int Add( PlugIn item ) { return base.Add (item);}

		/// <summary>
		/// Determines if the item exists in the collection
		/// </summary>
		/// <param name="item">Item to check existence</param>
		new public bool Contains( PlugIn item ) { return base.Contains( item ); }

		/// <summary>
		/// Gets the index of a specified PlugIn item
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		new public int IndexOf( PlugIn item ) { return base.IndexOf( item ); }

		/// <summary>
		/// Removes a PlugIn item from the PlugIn collection
		/// </summary>
		/// <param name="item">PlugIn object to remove</param>
		new public void Remove( PlugIn item ) { base.Remove( item ); }

		/// <summary>
		/// Copies the contents of the PlugIn collection
		/// </summary>
		/// <param name="collection">PlugInCollection to copy from</param>
		new public void Copy( PlugInCollection collection ) {base.Copy( collection );}

		/// <summary>
		/// Adds two PlugIn collections together
		/// </summary>
		public static PlugInCollection operator+( PlugInCollection coll1, PlugInCollection coll2 )
		{
			// Builds a new collection holding the items of coll1 followed by the items of coll2;
			// neither operand is changed and duplicates are kept.
			PlugInCollection result = new PlugInCollection();
			
			// The same PlugIn references are added, not copies, so a change to an item shows
			// through both collections.
			foreach( PlugIn b in coll1 )
			{
				result.Add(b);
			}
			foreach( PlugIn b in coll2 )
			{
				result.Add(b);
			}
			
			return result;
		}

	}
	#endregion PlugInCollection
}
