using System.Collections;
using System.Runtime.CompilerServices;

namespace CYBEVIO.Controls
{
	/// <summary>
	/// Collection of band items that tells its owner where an item was added or removed.
	/// </summary>
	public class BandItemCollection : CollectionBase
	{
		private ItemAddEventHandler Added = null;
		private ItemRemoveEventHandler Removed = null;

		public event ItemAddEventHandler OnItemAdded
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{ Added += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{ Added -= value;}
		}

		public event ItemRemoveEventHandler OnItemRemoved
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{ Removed += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{ Removed -= value;}
		}

		public int Add(BandItem item)
		{
			return base.List.Add(item);
		}

		public void Remove(BandItem item)
		{
			base.List.Remove(item);
		}

		public int IndexOf(BandItem item)
		{
			return base.List.IndexOf(item);
		}

		public BandItem this[int index]
		{
			get
			{
				return (BandItem)base.List[index];
			}
		}

		// Replaces the contents with the items of the given collection
		public void Copy(BandItemCollection collection)
		{
			base.List.Clear();
			foreach(BandItem item in collection)
			{
				this.Add(item);
			}
		}

		// Raised for Add as well as for an insert at any index
		protected override void OnInsertComplete(int index, object value)
		{
			if (Added != null)
				Added(index);
		}

		// Receives the index the item had before it was removed
		protected override void OnRemoveComplete(int index, object value)
		{
			if (Removed != null)
				Removed(index);
		}
	}
}
