using System;

namespace CYBEVIO.Controls
{
	/// <summary>
	/// Carries the band item that raised the event.
	/// </summary>
	public class ItemClickedEventArgs : EventArgs
	{
		private BandItem item;

		public ItemClickedEventArgs(BandItem item)
		{
			this.item = item;
		}

		public BandItem Item
		{
			get
			{
				return item;
			}
		}
	}
}
