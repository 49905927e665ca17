/*
 * Declares the handler signature for item clicks, taking the sender and an ItemClickedEventArgs.
 */
namespace CYBEVIO.Controls
{
	public delegate void ItemClickedEventHandler(object sender, ItemClickedEventArgs e);
}
