/*
 * Pairs a WMI class name with the property to read from it, as filled in by
 * Hardware.GetWMIDeviceType.
 */
namespace CYBEVIO
{
	/// <summary>
	/// Summary description for HardwareUID.
	/// </summary>

    public struct DeviceWMISettings
    {
        public string DeviceWMIType;
        public string DeviceWMIProperty;
        public DeviceWMISettings(string deviceWMIType, string deviceWMIProperty)
        {
            DeviceWMIProperty = deviceWMIProperty;
            DeviceWMIType = deviceWMIType;
        }
    }
}
