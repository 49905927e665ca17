namespace CYBEVIO
{
	/// <summary>
	/// Hardware Device Enumeration
	/// </summary>
	public enum HardwareDevices
	{
		/// <summary>
		/// Numbering starts at 0 and goes up in declaration order, so inserting a member shifts the
		/// values of all that follow.
		/// </summary>
		DiskDrive = 0,
		MotherBoard,
		Bios,
		IDEController,
		Processor,
		NetworkAdapter,
	}
}
