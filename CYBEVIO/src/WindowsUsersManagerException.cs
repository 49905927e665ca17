using System;

namespace CYBEVIO
{
	/// <summary>
	/// This exception is thrown when an error occurs in WindowsUsersManager.
	/// </summary>
	public class WindowsUsersManagerException:Exception
	{
		#region Initialization
		/// <summary>
		/// Initializes a WindowsUsersManagerException instance.
		/// </summary>
		/// <param name="ExceptionString">Exception string.</param>
		public WindowsUsersManagerException(string ExceptionString):base(ExceptionString)
		{
		}
		#endregion Initialization
	}
}
