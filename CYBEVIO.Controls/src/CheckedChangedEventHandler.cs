/*
 * Declares the handler signature for a checked-state change: the sender plus plain event data.
 */
namespace CYBEVIO.Controls
{
	using System;

	public delegate void CheckedChangedEventHandler(object sender, EventArgs e);
}
