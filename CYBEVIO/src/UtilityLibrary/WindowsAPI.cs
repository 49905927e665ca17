using System;
using System.Runtime.InteropServices;

namespace CYBEVIO.UtilityLibrary.Win32
{
	/// <summary>
	/// Window functions of user32.
	/// </summary>
	public class WindowsAPI
	{
		[DllImport("user32.dll")]
		public static extern bool IsIconic(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);
	}

	/// <summary>
	/// Window message ids.
	/// </summary>
	public enum CM_Constants
	{
		WM_THEMECHANGED = 0x031A
	}
}
