using System;

namespace CYBEVIO
{
	/// <summary>
	/// This exception is thrown when an error occurs in a plug in manager.
	/// </summary>
	public class PlugInManagerException:Exception
	{
		/// <summary>
		/// Thrown with a message only; no inner exception is kept.
		/// </summary>
		public PlugInManagerException(string ExceptionString):base(ExceptionString)
		{
		}
	}
}
