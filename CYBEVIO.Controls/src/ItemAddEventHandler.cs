/*
 * Declares a handler that receives only the integer position of an added item.
 */
namespace CYBEVIO.Controls
{
	public delegate void ItemAddEventHandler(int itemPosition);
}
