using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace CYBEVIO
{
	#region Class SystemData
	/// <summary>
	/// Serializable SystemData class.
	/// This class derives from BaseObject, so its can be persisted to a 
	/// file using the Save and Load methods.
	/// </summary>
	[Serializable()]
	[XmlRoot("SystemData")]
	public class SystemData : BaseObject
	{
		#region Fields
		/// <summary>
		/// Holds untyped items; XmlSerializer writes them as Parameters elements.
		/// </summary>
		ArrayList stringData;
		#endregion

		#region Constructor Logic
		/// <summary>
		/// Initializes a new instance of the <see cref="SystemData"/> class.
		/// </summary>
		public SystemData()
		{
			this.stringData = new ArrayList();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the string parameters of the system data.
		/// </summary> 
		[XmlElement("Parameters")]
		public ArrayList StringData
		{
			get {return this.stringData;}
			set {this.stringData = value;}
		}
		#endregion

		#region Load Logic

		/// <summary>
		/// Load this instance from an XML file.
		/// </summary>
		public void Load(string sFilePath)
		{
			this.Copy((SystemData)SystemData.Load(File.OpenRead(sFilePath), typeof(SystemData)));
		}

		/// <summary>
		/// Load.
		/// </summary>
		/// <param name="reader">XmlReader</param>
		public void Load(XmlReader reader)
		{
			this.Copy((SystemData) SystemData.Load(reader, typeof(SystemData)));
		}

		/// <summary>
		/// Load.
		/// </summary>
		/// <param name="reader">TextReader</param>
		public void Load(System.IO.TextReader reader)
		{
			this.Copy((SystemData) SystemData.Load(reader, typeof(SystemData)));
		}
		#endregion Load Logic

		#region Copy
		private void Copy(SystemData systemObj)
		{
			// The list is taken by reference, not copied, so later changes to the loaded object's
			// list show here too.
			this.stringData = systemObj.StringData;

			if( systemObj.Signature != null )
			{
				this.signature = new byte[systemObj.Signature.Length];
				Array.Copy( systemObj.Signature, this.signature, systemObj.Signature.Length );
			}
		}

		/// <summary>
		/// DeSerializeFromFile loads this object from the Xml data
		/// in fileName.
		/// </summary>
		/// <param name="fileName">The xml file to load.</param>
		new public bool DeSerializeFromFile(string fileName)
		{
			try
			{
				// Returns false on any failure, leaving this object unchanged because Copy is
				// never reached.
				SystemData systemObj = (SystemData) base.DeSerializeFromFile(fileName);
				this.Copy(systemObj);
				return true;
			}
			catch
			{
				return false;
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
			try
			{
				SystemData systemObj = (SystemData) base.DeSerialize(arrInput);
				this.Copy(systemObj);
				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion Copy
	}
	#endregion
}
