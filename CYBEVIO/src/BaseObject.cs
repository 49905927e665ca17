/*
 * Gives derived data objects two separate persistence paths: XML through XmlSerializer built on
 * the runtime type, and binary through BinaryFormatter to byte arrays or files. The shorter Save
 * and Load overloads pass AutoClose as true into the three-argument forms. Those forms close the
 * stream, writer or reader in a finally block, so the target is closed even when serialization
 * throws. Load is static and returns a new object, and subclasses copy its fields into themselves.
 * The protected DeSerialize methods let exceptions pass so that callers decide how to report
 * failure.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CYBEVIO
{
	/// <summary>
	/// Summary description for BaseObject.
	/// </summary>
	[Serializable]
	public class BaseObject
	{
		//define signature
		protected byte [] signature = null;
		/// <summary>
		/// XmlSerializer writes a byte array as Base64 text inside the signature element.
		/// </summary>
		[XmlElementAttribute("signature")]
		public byte[] Signature
		{
			get
			{
				return this.signature ;
			}
			set
			{
				this.signature = value ;
			}
		}
		public void Save(string sFilePath)
		{
			// File.Create creates or truncates the file, and the stream passed on is closed after
			// writing, even on error.
			this.Save(File.Create(sFilePath), true);
		}

		public void Save(FileStream fs)
		{
			this.Save(fs, true);
		}

		public void Save(FileStream fs, bool AutoClose)
		{
			XmlSerializer xs = null;
			try
			{
				// Built from GetType() so that a subclass's own fields and root name are written,
				// not just those of BaseObject.
				xs = new XmlSerializer(this.GetType());
				xs.Serialize(fs, this);
			}
			finally
			{
				// With AutoClose false the caller keeps the stream and must close it.
				if (AutoClose)
					fs.Close();
			}
		}

		public void Save(XmlWriter writer)
		{
			this.Save(writer, true);
		}

		public void Save(XmlWriter writer, bool AutoClose)
		{
			XmlSerializer ser = null;
			try
			{
				ser = new XmlSerializer(this.GetType());
				ser.Serialize(writer, this);
			}
			finally
			{
				if (AutoClose)
					writer.Close();
			}

		}

		public void Save(TextWriter writer)
		{
			this.Save(writer, true);
		}

		public void Save(TextWriter writer, bool AutoClose)
		{
			XmlSerializer ser = null;
			try
			{
				ser = new XmlSerializer(this.GetType());
				ser.Serialize(writer, this);
			}
			finally
			{
				if (AutoClose)
					writer.Close();
			}
		}

		public static BaseObject Load(string sFilePath, Type objectType)
		{
			// File.OpenRead opens the file, and passing true closes it once deserializing ends,
			// whether or not it succeeded.
			return Load(File.OpenRead(sFilePath), objectType, true);
		}

		public static BaseObject Load(FileStream fs, Type objectType)
		{
			return Load(fs, objectType, true);
		}

		public static BaseObject Load(FileStream fs, Type objectType, bool AutoClose)
		{
			XmlSerializer ser = null;
			try
			{
				// objectType must match the document's root element. The result is then cast to
				// BaseObject, so a type not derived from it throws InvalidCastException after
				// reading.
				ser = new XmlSerializer(objectType);
				return (BaseObject) ser.Deserialize(fs);
			}
			finally
			{
				if (AutoClose)
					fs.Close();
			}
		}

		public static BaseObject Load(XmlReader reader, Type objectType)
		{
			return Load(reader, objectType, true);
		}

		public static BaseObject Load(XmlReader reader, Type objectType, bool AutoClose)
		{
			XmlSerializer ser = null;
			try
			{
				ser = new XmlSerializer(objectType);
				return (BaseObject) ser.Deserialize(reader);
			}
			finally
			{
				if (AutoClose)
					reader.Close();
			}
		}

		public static BaseObject Load(TextReader reader, Type objectType)
		{
			return Load(reader, objectType, true);
		}

		public static BaseObject Load(TextReader reader, Type objectType, bool AutoClose)
		{
			XmlSerializer ser = null;
			try
			{
				ser = new XmlSerializer(objectType);
				return (BaseObject) ser.Deserialize(reader);
			}
			finally
			{
				if (AutoClose)
					reader.Close();
			}
		}
		/// <summary>
		/// Serializes into memory, We're using memorystreams
		/// </summary>
		public byte[] Serialize()
		{
			try
			{
				IFormatter formatter = new BinaryFormatter();
				MemoryStream stream = new MemoryStream();
				formatter.Serialize(stream, this);
				byte [] arrReturn = stream.ToArray();
				stream.Close();
				return arrReturn;
			}
			catch
			{
				// Null means the object could not be serialized, for example a field whose type is
				// not serializable.
				return null;
			}
		}
		/// <summary>
		/// DeSerializes a buffer
		/// </summary>
		protected Object DeSerialize(byte [] arrInput)
		{
			//Simple deserialization
			//all the exception handling is done in the calling method.
			IFormatter formatter = new BinaryFormatter();
			// No catch here, so a malformed buffer throws to the caller. InstallInfo.DeSerialize
			// and Language.DeSerialize catch it and return false.
			Stream stream = new MemoryStream(arrInput);
			Object o = formatter.Deserialize(stream);
			stream.Close();
			return o;
		}

		/// <summary>
		/// Uses the same binary format as Serialize but writes to a file that FileMode.Create
		/// truncates. Any failure gives false.
		/// </summary>
		public bool SerializeIntoFile(string fileName)
		{
			try
			{
				IFormatter formatter = new BinaryFormatter();
				using (Stream stream = new FileStream(fileName, FileMode.Create,FileAccess.Write, FileShare.None))
				{
					formatter.Serialize(stream, this);
					stream.Close();
				}
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// DeSerializes a file
		/// </summary>
		protected Object DeSerializeFromFile(string fileName)
		{
			// Unlike SerializeIntoFile, errors propagate, and the using block still closes the
			// file. The untyped result must be cast by the caller.
			IFormatter formatter = new BinaryFormatter();
			using (Stream stream = new FileStream(fileName, FileMode.Open,FileAccess.Read, FileShare.Read))
			{
				Object o = formatter.Deserialize(stream);
				stream.Close();
				return o;
			}
		}
	}
}
