using System;

namespace CYBEVIO
{
	/// <summary>
	/// Represents a collection of WindowsUser objects.
	/// </summary>
	[Serializable()]
	public class WindowsUserCollection: BaseCollection
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WindowsUserCollection"/> class.
		/// </summary>
		public WindowsUserCollection()
		{
		}

		/// <summary>
		/// Read-only indexer; items are added through Add and removed through Remove.
		/// </summary>
		public WindowsUser this[ int index ]
		{
			get {return (WindowsUser)this.GetItem(index);}
		}

		/// <summary>
		/// Adds a WindowsUser object to the collection.
		/// </summary>
		/// <param name="item">WindowsUser object to add</param>
		new public int Add( WindowsUser item ) { return base.Add (item);}

		/// <summary>
		/// Determines if the item exists in the collection
		/// </summary>
		/// <param name="item">Item to check existence</param>
		new public bool Contains( WindowsUser item ) { return base.Contains( item ); }

		/// <summary>
		/// Gets the index of a specified WindowsUser item
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		new public int IndexOf( WindowsUser item ) { return base.IndexOf( item ); }

		/// <summary>
		/// Removes a WindowsUser item from the collection
		/// </summary>
		/// <param name="item">WindowsUser object to remove</param>
		new public void Remove( WindowsUser item ) { base.Remove( item ); }

		/// <summary>
		/// Copies the contents of the WindowsUser collection
		/// </summary>
		/// <param name="collection">WindowsUserCollection to copy from</param>
		new public void Copy( WindowsUserCollection collection ) {base.Copy( collection );}
	
		/// <summary>
		/// Adds two collections together
		/// </summary>
		public static WindowsUserCollection operator+( WindowsUserCollection coll1, WindowsUserCollection coll2 )
		{
			// Concatenates both collections in order into a new one; the WindowsUser objects are
			// shared, not cloned.
			WindowsUserCollection result = new WindowsUserCollection();
			
			foreach( WindowsUser b in coll1 )
			{
				result.Add(b);
			}
			foreach( WindowsUser b in coll2 )
			{
				result.Add(b);
			}
			
			return result;
		}

	}
}
