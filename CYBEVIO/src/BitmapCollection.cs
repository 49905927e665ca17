/*
 * Narrows BaseCollection to Bitmap items through typed overloads that forward to the untyped
 * members, so Add still raises OnItemAdded. The base members taking object remain callable. An
 * item of another type added through them makes the typed indexer throw InvalidCastException when
 * that item is read.
 */
using System;
using System.Drawing;

namespace CYBEVIO
{
	/// <summary>
	/// Summary description for BitmapCollection.
	/// </summary>
	[Serializable]
	public class BitmapCollection : BaseCollection
	{
		// Constructor
		// Initialize the base class with nothing
		public BitmapCollection()
		{
		}


		/// <summary>
		/// Add an Image to the collection
		/// </summary>
		public int Add(Bitmap image)
		{
			return(base.Add(image));
		}


		/// <summary>
		/// Check if we have such an Image already
		/// </summary>
		public bool Contains(Bitmap image)
		{
			return(base.Contains(image));
		}

		/// <summary>
		/// Gets the item index
		/// </summary>
		public int IndexOf(Bitmap image)
		{
			return(base.IndexOf(image));
		}

		/// <summary>
		/// Removes the image from the collection
		/// </summary>
		public void Remove(Bitmap image)
		{
			base.Remove(image);
		}

		/// <summary>
		/// Copies one collection to another
		/// </summary>
		public void Copy(BitmapCollection collection)
		{
			base.Copy(collection);
		}

		/// <summary>
		/// Returns the item
		/// </summary>
		public Bitmap this[int index]
		{
			get
			{
				return(Bitmap) GetItem(index);
			}
			// Note: there is no setter. It is read only
		}
	}
}
