/*
 * Declares a handler that receives only the integer position of a removed item.
 */
namespace CYBEVIO.Controls
{
	public delegate void ItemRemoveEventHandler(int itemPosition);
}
