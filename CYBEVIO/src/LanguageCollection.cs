/*
 * Gives BaseCollection a Language-typed surface and adds a + operator that joins two collections
 * into a new one.
 */
using System;

namespace CYBEVIO
{
	/// <summary>
	/// Summary description for LanguageCollection.
	/// </summary>
	[Serializable]
	public class LanguageCollection:BaseCollection
	{
		// Constructor
		// Initialize the base class with nothing
		public LanguageCollection()
		{
		}

		// Add method
		public int Add(Language item)
		{
			return(base.Add(item));
		}

		// Contains method
		public bool Contains(Language item)
		{
			return(base.Contains(item));
		}

		// GetIndex method
		public int IndexOf(Language item)
		{
			return(base.IndexOf(item));
		}

		// Remove method
		public void Remove(Language item)
		{
			base.Remove(item);
		}

		// Copy a collection
		public void Copy(LanguageCollection collection)
		{
			base.Copy(collection);
		}
		/// <summary>
		/// Returns the item at the given index
		/// </summary>
		public Language this[int index]
		{
			get
			{
				// Throws InvalidCastException if a non-Language item got in through the base Add
				// that takes object.
				return(Language) GetItem(index);
			}
			//note: there is no setter
		}

		/// <summary>
		/// Overloaded +
		/// </summary>
		public static LanguageCollection operator +(LanguageCollection coll1, LanguageCollection coll2)
		{
			// Neither operand is changed, and the result holds the same Language objects with
			// coll1's first. Collections of 2 and 3 items give 5 items at indexes 0 to 4,
			// duplicates kept. A null operand throws when it is enumerated.
			LanguageCollection newColl = new LanguageCollection();

			foreach(Language l in coll1)
				newColl.Add(l);

            foreach (Language l in coll2)
				newColl.Add(l);

			return(newColl);
		}
	}
}
