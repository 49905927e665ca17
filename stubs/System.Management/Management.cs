// Stand-in for System.Management (WMI), which is part of the Windows host: under Mono every
// query throws. It answers "SELECT * FROM <class>" with the instances of that class read from the
// XML file that the environment variable WMI_DATA names: one element an instance, named after its
// class, its attributes the properties (a property not given is null). Without the file, no
// instances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace System.Management
{
	public class ManagementObjectSearcher : IDisposable
	{
		private string className;

		public ManagementObjectSearcher(string queryString)
		{
			string[] words = queryString.Trim().Split(' ');
			className = words[words.Length - 1];
		}

		public ManagementObjectCollection Get()
		{
			List<ManagementObject> found = new List<ManagementObject>();
			string file = Environment.GetEnvironmentVariable("WMI_DATA");
			if (file != null && File.Exists(file))
			{
				XmlDocument data = new XmlDocument();
				data.Load(file);
				foreach (XmlNode instance in data.DocumentElement.ChildNodes)
				{
					if (instance.Name == className)
						found.Add(new ManagementObject(instance.Attributes));
				}
			}
			return new ManagementObjectCollection(found.ToArray());
		}

		public void Dispose()
		{
		}
	}

	public class ManagementObjectCollection : IEnumerable, IDisposable
	{
		private ManagementObject[] instances;

		internal ManagementObjectCollection(ManagementObject[] instances)
		{
			this.instances = instances;
		}

		public int Count
		{
			get { return instances.Length; }
		}

		public ManagementObjectEnumerator GetEnumerator()
		{
			return new ManagementObjectEnumerator(instances);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Dispose()
		{
		}

		public class ManagementObjectEnumerator : IEnumerator
		{
			private ManagementObject[] instances;
			private int index = -1;

			internal ManagementObjectEnumerator(ManagementObject[] instances)
			{
				this.instances = instances;
			}

			public ManagementObject Current
			{
				get { return instances[index]; }
			}

			object IEnumerator.Current
			{
				get { return Current; }
			}

			public bool MoveNext()
			{
				return ++index < instances.Length;
			}

			public void Reset()
			{
				index = -1;
			}
		}
	}

	public class ManagementObject : IDisposable
	{
		private Dictionary<string, string> values = new Dictionary<string, string>();

		public ManagementObject()
		{
		}

		internal ManagementObject(XmlAttributeCollection attributes)
		{
			foreach (XmlAttribute attribute in attributes)
				values[attribute.Name] = attribute.Value;
		}

		public object this[string propertyName]
		{
			get
			{
				string value;
				return values.TryGetValue(propertyName, out value) ? value : null;
			}
		}

		public PropertyDataCollection Properties
		{
			get { return new PropertyDataCollection(this); }
		}

		public void Dispose()
		{
		}
	}

	public class PropertyDataCollection
	{
		private ManagementObject owner;

		internal PropertyDataCollection(ManagementObject owner)
		{
			this.owner = owner;
		}

		public PropertyData this[string propertyName]
		{
			get { return new PropertyData(owner[propertyName]); }
		}
	}

	public class PropertyData
	{
		private object value;

		internal PropertyData(object value)
		{
			this.value = value;
		}

		public object Value
		{
			get { return value; }
		}
	}
}
