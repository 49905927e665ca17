namespace CYBEVIO.Screenspy.GUI
{
	/// <summary>
	/// The plug-in's start control, which the console shows in the plug-in's tab.
	/// </summary>
	public class ctlScreenSpy : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Called by the console when the language changes; the control holds no text of its own.
		/// </summary>
		public void UpdateLanguage()
		{
		}
	}
}
