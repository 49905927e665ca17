using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace CYBEVIO.UtilityLibrary.Win32.UI
{
	/// <summary>
	/// Theme class names, as OpenThemeData takes them.
	/// </summary>
	public enum ControlTypes
	{
		TAB
	}

	/// <summary>
	/// Theme colour property ids.
	/// </summary>
	public enum ColorRenderingFlags
	{
		FILLCOLORHINT = 3821
	}

	/// <summary>
	/// Reads colours of the current visual style from uxtheme.
	/// </summary>
	public class CWindowsTheme
	{
		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);

		[DllImport("uxtheme.dll")]
		private static extern int GetThemeColor(IntPtr hTheme, int partId, int stateId, int propId, out int color);

		[DllImport("uxtheme.dll")]
		private static extern int CloseThemeData(IntPtr hTheme);

		/// <summary>
		/// The colour of a part of a control in the current theme; throws when no theme data opens.
		/// </summary>
		public static Color GetThemeColors(IntPtr hWnd, ControlTypes controlType, ColorRenderingFlags colorProperty, int partId, int stateId)
		{
			IntPtr theme = OpenThemeData(hWnd, controlType.ToString());
			if (theme == IntPtr.Zero)
				throw new InvalidOperationException("No theme data for " + controlType);
			try
			{
				int color;
				Marshal.ThrowExceptionForHR(GetThemeColor(theme, partId, stateId, (int)colorProperty, out color));
				return ColorTranslator.FromWin32(color);
			}
			finally
			{
				CloseThemeData(theme);
			}
		}
	}
}
