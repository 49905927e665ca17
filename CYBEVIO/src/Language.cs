/*
 * Describes a language by name, culture string and integer shortcut value, saved as XML under a
 * plugin root element or in binary through BaseObject. The Load overloads and DeSerialize read a
 * fresh Language and copy its fields into this instance, so existing references to this object see
 * the loaded values.
 */
using System;
using System.Xml.Serialization; 
using System.IO;
using System.Xml;

namespace CYBEVIO
{
	/// <summary>
	/// Summary description for Language.
	/// </summary>
	[Serializable]
	[XmlRootAttribute("plugin")]
	public class Language:BaseObject
	{
		// Our member objects
		private string langName;
		private string langCulture;
        /// <summary>
        /// Stays 0 when not set, for example after the parameterless constructor that XmlSerializer
        /// uses.
        /// </summary>
        private int shortCut;

		/// <summary>
		/// Public Constructor
		/// </summary>
		public Language()
		{
		}

        public Language(string langName, string langCulture, int shortcutValue)
        {
            this.langName = langName;
            this.langCulture = langCulture;
            this.shortCut = shortcutValue;
        }

		[XmlElementAttribute("LanguageName")]
		public string LanguageName
		{
			get
			{return this.langName;}
			set
			{this.langName = value;}
		}

		[XmlElementAttribute("LanguageCulture")]
		public string LanguageCulture
		{
			get{return this.langCulture;}
			set{this.langCulture = value;}
		}

		[XmlElementAttribute("ShortCutValue")]
		public int ShortCutValue
		{
			get
			{return this.shortCut;}
			set
			{this.shortCut = value;}
		}

        public void Load(string sFilePath)
        {
            // BaseObject.Load closes the file after reading. A document with a different root
            // element throws before Copy runs, so the fields are left as they were.
            this.Copy((Language)(BaseObject.Load(File.OpenRead(sFilePath),
                typeof(Language))));
        }
        public void Load(XmlReader reader)
        {
            Copy((Language)BaseObject.Load(reader, typeof(Language)));
        }
        public void Load(TextReader reader)
        {
            Copy((Language)BaseObject.Load(reader, typeof(Language)));
        }


		/// <summary>
		/// Used during deserialization
		/// </summary>
		private void Copy(Language lang)
		{
			this.langName = lang.LanguageName;
			this.langCulture = lang.LanguageCulture;
            this.shortCut = lang.ShortCutValue;
			// A loaded object without a signature leaves this one's signature in place instead of
			// clearing it. When present, the signature is copied into a new array, so the two
			// objects do not share it.
			if(lang.Signature != null)
			{
				this.signature = new byte[lang.Signature.Length];
				lang.Signature.CopyTo(this.signature, 0);
			}
		}


		#region ISerializable
		public bool DeSerialize(byte [] arrInput)
		{
			try
			{
                Language o = (Language)base.DeSerialize(arrInput);
				this.Copy(o);
				return true;
			}
			catch
			{
				// A failed cast or a corrupt buffer returns false, and no field has changed by
				// then.
				return false;
			}
		}
		#endregion		
	}
}
