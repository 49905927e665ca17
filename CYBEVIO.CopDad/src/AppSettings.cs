/*
 * Holds a culture, a password flag and a password value as an XML-serializable settings object.
 * Each Load and DeSerialize method has BaseObject read a new AppSettings, then Copy moves its
 * values and signature bytes into this instance, so callers keep their reference.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;

namespace CYBEVIO.CopDad
{
	/// <summary>
	/// Settings of the application
	/// </summary>
	[Serializable]
	[XmlRoot("AppSettings")]
	public class AppSettings : BaseObject
	{
		/// <summary>
		/// Null means no culture; Copy keeps null when the loaded settings carry none.
		/// </summary>
		CultureInfo m_Culture = null;
		bool  bUsePass = false;
		string PassVal = "";

		#region constructor
		public AppSettings() { }
		public AppSettings(CultureInfo culture)
		{
			m_Culture =  culture;
		}
		#endregion constructor

		#region properties
		[XmlElement("Culture")]
		public CultureInfo Culture
		{
			get { return m_Culture; }
			set { m_Culture  = value; }
		}

		[XmlElement("UsePassword")]
		public bool UsePassword
		{
			get { return bUsePass; }
			set { bUsePass = value; }
		}

		[XmlElement("PassVal")]
		public string PassValue
		{
			get { return PassVal; }
			set { PassVal = value; }
		}
		#endregion properties

		#region Serialize / Deserialize	
		public void Load(string sFilePath)
		{		
			this.Copy((AppSettings)BaseObject.Load(File.OpenRead(sFilePath), typeof(AppSettings)));
		}

		public void Load(XmlReader reader)
		{		
			this.Copy((AppSettings)BaseObject.Load(reader, typeof(AppSettings)));
		}

		public void Load(TextReader reader)
		{		
			this.Copy((AppSettings)BaseObject.Load(reader, typeof(AppSettings)));
		}

		private void Copy(AppSettings settings)
		{
			// Made anew from its name: under Mono a deserialized CultureInfo has no culture data.
			m_Culture = settings.Culture == null ? null : new CultureInfo(settings.Culture.Name);
			bUsePass = settings.UsePassword;
			PassVal = settings.PassValue;
			// Without a loaded signature, the existing one stays as it was.
			if (settings.Signature != null)
			{
				// A new array keeps this instance from sharing the loaded object's bytes.
				this.signature = new byte[settings.Signature.Length];
				Array.Copy(settings.Signature, this.signature, settings.Signature.Length);
			}
		}
		
		public bool DeSerialize(byte[] arrInput)
		{
			// Any exception from the base call, the cast or Copy becomes false; a failure before
			// Copy leaves this instance unchanged.
			try
			{
				this.Copy((AppSettings)base.DeSerialize(arrInput));
			}
			catch
			{
				return false;
			}

			return true;
		}

		public bool DeSerializeFromFile(string fileName)
		{
			try
			{
				this.Copy((AppSettings)base.DeSerializeFromFile(fileName));
			}
			catch
			{
				return false;
			}

			return true;
		}
		#endregion Serialize / Deserialize
	}
}
