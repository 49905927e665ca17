/*
 * Holds a list of install parameters plus the inherited signature, saved as XML under the
 * installinfo root or in binary. Each Load overload reads a new InstallInfo through
 * BaseObject.Load and copies its fields into this instance. DeSerialize does the same from a
 * binary buffer and returns false instead of throwing.
 */
using System;
using System.Xml.Serialization; 
using System.Collections;
using System.IO;
using System.Xml;

namespace CYBEVIO
{
	/// <summary>
	/// Summary description for Install Info.
	/// </summary>
	[Serializable]
	[XmlRoot("installinfo")]

	public class InstallInfo : BaseObject
	{
		// Our member objects
		private ArrayList instParams;

        [System.Xml.Serialization.XmlElementAttribute("Parameters")]
        public ArrayList Parameters
		{
            get { return instParams; }
            set { instParams = value; }
		}

		#region Constructors

        /// <summary>
        /// Public Constructor
        /// </summary>
		public InstallInfo()
		{
            instParams = new ArrayList();
		}

        public InstallInfo(ArrayList instParams)
        {
            this.instParams = instParams;
        }

	    #endregion

		#region Methods

        public void Load(string sFilePath)
        {
            // BaseObject.Load closes the file. A document whose root is not installinfo makes
            // XmlSerializer throw InvalidOperationException, which reaches the caller.
            this.Copy((InstallInfo)(BaseObject.Load(File.OpenRead(sFilePath),
                typeof(InstallInfo))));
        }
        public void Load(XmlReader reader)
        {
            Copy((InstallInfo)BaseObject.Load(reader, typeof(InstallInfo)));
        }
        public void Load(TextReader reader)
        {
            Copy((InstallInfo)BaseObject.Load(reader, typeof(InstallInfo)));
        }


		/// <summary>
		/// Used during deserialization
		/// </summary>
		private void Copy(InstallInfo info)
		{
            // The parameter list reference is shared with the loaded object, not copied. The
            // signature is copied into a new array. A source without a signature leaves this
            // instance's existing signature in place.
            instParams = info.Parameters;
			if(info.Signature != null)
			{
				this.signature = new byte[info.Signature.Length];
				info.Signature.CopyTo(this.signature, 0);
			}
		}

		#endregion

		#region ISerializable
		public bool DeSerialize(byte [] arrInput)
		{
			try
			{
                InstallInfo o = (InstallInfo)base.DeSerialize(arrInput);
				this.Copy(o);
				return true;
			}
			catch
			{
				// Any failure, including a buffer that holds another type, returns false and
				// leaves this instance unchanged.
				return false;
			}
		}
		#endregion		
	}
}
