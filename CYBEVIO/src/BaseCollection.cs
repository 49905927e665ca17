/*
 * Wraps the untyped list of CollectionBase with add, insert, lookup and copy members. Add and
 * Insert raise OnItemAdded with the new item's index. Remove, the indexer setter and the two
 * deserialize methods do not raise it. The whole collection can be saved to a file or a byte array
 * with BinaryFormatter and read back. Reading back refills this instance with the stored items
 * rather than returning a new object. Typed subclasses put their own overloads on top of these
 * members.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CYBEVIO
{
	/// <summary>
	/// Summary description for BaseCollection.
	/// </summary>
	[Serializable]
	public class BaseCollection : System.Collections.CollectionBase 
	{
		/// <summary>
		/// NonSerialized keeps subscribers out of the binary output, so a freshly deserialized
		/// collection starts with no handlers.
		/// </summary>
		[NonSerialized]
		private ItemAddEventHandler Added = null;

		public event ItemAddEventHandler OnItemAdded
		{
			// Synchronized locks on the instance for add and remove, so handlers attached from
			// several threads do not overwrite each other's delegate chain.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{ Added += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{ Added -= value;}
		}
		// Constructor
		// Initialize the base class with nothing
		public BaseCollection()
		{
		}

		// Add methods
		// Wraps the list's base Add method
		public int Add( object value )
		{
			int listIndex = base.List.Add( value );
			// The event fires only when a handler exists. The index passed is Count-1, which
			// equals listIndex for an appended item; the third item added gives 2.
			if( Added != null)
				Added(List.Count-1);
			return listIndex;
		}
				
		// Index fetcher
		// Returns the index of the item in the list
		public int IndexOf( object value )
		{
			return( base.List.IndexOf( value ) );
		}
		
		// Insert method
		// Inserts the object at the given index
		public void Insert( int index, object value )
		{
			// invoke the list's insert method
			base.List.Insert( index, value );
			// The event carries the insertion index itself, and the items after it have shifted up
			// by one. Inserting at the front gives 0.
			if( Added != null)
				Added(index);
		}

		// Remove method
		// Removes the given object
		public void Remove(object value)
		{
			// invoke the list's remove method
			base.List.Remove( value );
		}

		// Contains method
		// Returns true if the value is in the array
		public bool Contains( object value )
		{
			return( base.List.Contains( value ) );
		}

		// Index operator
		// Returns the object at the index specified
		public object this[ int index ]
		{
			get{ return( base.List[index] ); }
			set{ base.List[index] = value; }
		}
		
		// Copy method
		// Replaces the contents with the items of the given collection
		public void Copy(System.Collections.CollectionBase collection)
		{
			// Clearing through base.List raises no event. Each item is then re-added through
			// this.Add, so OnItemAdded fires once per copied item with indexes 0, 1, 2 and so on.
			base.List.Clear();
			foreach(object o in collection)
			{
				this.Add(o) ;
			}
		}

		// Item fetcher
		// Returns the object at the index specified
		public object GetItem(int index)
		{
			return(base.List[index]);
		}

		
        
		/// <summary>
		/// Serializes to a physical file
		/// </summary>
		public bool SerializeIntoFile(string fileName)
		{
			try
			{
				// Writes the collection object with its runtime type, so a subclass is stored as
				// that subclass. FileMode.Create truncates an existing file.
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
				// Every failure returns false and the exception is discarded. This includes a bad
				// path and an item whose type cannot be serialized.
				return false;
			}
		}
		/// <summary>
		/// DeSerializes a file
		/// </summary>
		public bool DeSerializeFromFile(string fileName)
		{
			try
			{
				IFormatter formatter = new BinaryFormatter();
				using (Stream stream = new FileStream(fileName, FileMode.Open,FileAccess.Read, FileShare.Read))
				{
					// The stored object must be a BaseCollection or a subclass. Otherwise the cast
					// throws before Clear runs, so false is returned and the current items stay as
					// they were.
					BaseCollection o = (BaseCollection)formatter.Deserialize(stream);
					// Items are refilled with List.Add rather than this.Add, so loading raises no
					// OnItemAdded. Handlers already attached to this instance stay attached.
					this.List.Clear();
					foreach(object obj in o)
						this.List.Add(obj);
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
		/// Serializes into memory, We're using memorystreams
		/// </summary>
		public byte[] SerializeIntoMemory()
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
				// Failure is signalled by null, not by an empty array.
				return null;
			}
		}
		
		/// <summary>
		/// DeSerializes a buffer
		/// </summary>
		public bool DeSerializeFromMemory(byte [] arrInput)
		{
			try
			{
				IFormatter formatter = new BinaryFormatter();
				Stream stream = new MemoryStream(arrInput);
				// As with the file form, a buffer of another type fails the cast before Clear,
				// leaving the items untouched.
				BaseCollection o = (BaseCollection)formatter.Deserialize(stream);
				this.List.Clear();
				foreach(object obj in o)
					this.List.Add(obj);
				stream.Close();
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
