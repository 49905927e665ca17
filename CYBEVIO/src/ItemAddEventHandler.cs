/*
 * Declares a void callback delegate that takes one integer item position.
 */
namespace CYBEVIO
{
	public delegate void ItemAddEventHandler(int itemPosition);
}
