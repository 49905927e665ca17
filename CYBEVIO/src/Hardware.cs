/*
 * Builds a machine fingerprint from WMI by joining the BIOS version, the disk drive and IDE
 * controller PNP device IDs and the baseboard version, then hashing the text with MD5.
 * GetWMIDeviceType maps each device kind to a WMI class and property. GetDeviceID queries that
 * class and takes the first instance whose property is non-null, in WMI's enumeration order,
 * turning any error into an empty string. Network adapters take a separate path that picks one MAC
 * address by a fixed priority of adapter types.
 */
using System;
using System.Management;
using System.Text;
using System.Security.Cryptography;

namespace CYBEVIO
{

	/// <summary>
	/// Summary description for HardwareUID.
	/// </summary>
	public class Hardware
	{
		public Hardware()
		{
			//construcor doesn't need to do anything right now.
		}

		/// <summary>
		/// function to get the device
		/// </summary>
		public byte[] GetALLHardwareID()
		{
			// The order is BIOS, disk, IDE controller, motherboard, and changing it changes the
			// hash on every machine. A device that fails contributes an empty string, so the hash
			// is still computed from the rest.
			string HardwareID = GetDeviceID(HardwareDevices.Bios);
			HardwareID += GetDeviceID(HardwareDevices.DiskDrive);
			HardwareID += GetDeviceID(HardwareDevices.IDEController);
			HardwareID += GetDeviceID(HardwareDevices.MotherBoard);
			MD5CryptoServiceProvider cr = new MD5CryptoServiceProvider();
            
			// Hashes the UTF-16 bytes of the joined text, always giving 16 bytes however long the
			// text is.
			byte [] bReturn = cr.ComputeHash(Encoding.Unicode.GetBytes(HardwareID));
			cr.Clear();
			return bReturn;
		}
		
		
		
		/// <summary>
		/// Gets the ID of the device we are interested in
		/// </summary>
		private string GetDeviceID(HardwareDevices device)
		{
		
			string sResult = "";
			try
			{
				// The MAC address result is returned directly, so it can be null and skips the
				// Trim below.
				if (device == HardwareDevices.NetworkAdapter)
					return GetMacAddress();
				// get WMI device type //
				string sDeviceType = GetWMIDeviceType(device).DeviceWMIType;
				// GetWMIDeviceType has no side effects, so both calls give the same pair. A device
				// without a case there gets empty strings, the query text is invalid, and the
				// result stays empty.
				string sDeviceProp = GetWMIDeviceType(device).DeviceWMIProperty;

				string sQuery = "SELECT * FROM " + sDeviceType;
                
				ManagementObjectSearcher search = new ManagementObjectSearcher(sQuery);
				ManagementObjectCollection collection = search.Get();
                
				search.Dispose();

				// read out device data //
				ManagementObject device_obj = new ManagementObject();
				ManagementObjectCollection.ManagementObjectEnumerator enumer = collection.GetEnumerator();
                
				// Walks at most Count instances and stops at the first whose property is non-null.
				// With two disks, the first listed one that has a PNPDeviceID wins.
				for(int i=0;i< collection.Count; i++)
				{
					enumer.MoveNext();
					device_obj = (ManagementObject)enumer.Current;
					if(device_obj[sDeviceProp] != null)
					{
						sResult = device_obj.Properties[sDeviceProp].Value.ToString();
						break;
					}
				}
			}
			catch
			{
				//ignore exception
			}
			// Trim strips leading and trailing spaces, so a value of ' 1.0 ' contributes '1.0'.
			return sResult.Trim();
		}

		/// <summary>
		/// Gets the MACAddress
		/// </summary>
		private string GetMacAddress()
		{
			try
			{
				// All adapters are fetched once and scanned again below for each adapter type in
				// turn.
				ManagementObjectSearcher search = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter");
				ManagementObjectCollection collection = search.Get();
				string result = "";
				search.Dispose();
				bool found = false;

				// The loop body runs once; it gives break a way to leave the chain of scans as
				// soon as one of them finds an address.
				while(true)
				{
					//for Ethernet 802.3
					foreach(ManagementObject device_obj in collection)
					{
						// A match needs both a MAC address and an AdapterType equal to this exact
						// text. Ethernet 802.3 is scanned first across all adapters, so with
						// adapters listed as Wireless A then Ethernet B, B's address is chosen.
						if(device_obj["MacAddress"] != null && device_obj.Properties["AdapterType"].Value != null && device_obj.Properties["AdapterType"].Value.ToString() == "Ethernet 802.3")
						{
							result = device_obj["MacAddress"].ToString();
							found = true;
							break;
						}
					}
					if(found)
						break;
				
					//for Fiber Distributed Data Interface (FDDI)
					foreach(ManagementObject device_obj in collection)
					{
						if(device_obj["MacAddress"] != null && device_obj.Properties["AdapterType"].Value != null && device_obj.Properties["AdapterType"].Value.ToString() == "Fiber Distributed Data Interface (FDDI)")
						{
							result = device_obj["MacAddress"].ToString();
							found = true;
							break;
						}
					}
					if(found)
						break;

					//for Token Ring 802.5
					foreach(ManagementObject device_obj in collection)
					{
						if(device_obj["MacAddress"] != null && device_obj.Properties["AdapterType"].Value != null && device_obj.Properties["AdapterType"].Value.ToString() == "Token Ring 802.5")
						{
							result = device_obj["MacAddress"].ToString();
							found = true;
							break;
						}
					}
					if(found)
						break;

					//for ATM
					foreach(ManagementObject device_obj in collection)
					{
						if(device_obj["MacAddress"] != null && device_obj.Properties["AdapterType"].Value != null && device_obj.Properties["AdapterType"].Value.ToString() == "ATM")
						{
							result = device_obj["MacAddress"].ToString();
							found = true;
							break;
						}
					}
					if(found)
						break;

					//for Ethernet using DIX header format
					foreach(ManagementObject device_obj in collection)
					{
						if(device_obj["MacAddress"] != null && device_obj.Properties["AdapterType"].Value != null && device_obj.Properties["AdapterType"].Value.ToString() == "Ethernet using DIX header format")
						{
							result = device_obj["MacAddress"].ToString();
							found = true;
							break;
						}
					}
					if(found)
						break;

					//for LocalTalk
					foreach(ManagementObject device_obj in collection)
					{
						if(device_obj["MacAddress"] != null && device_obj.Properties["AdapterType"].Value != null && device_obj.Properties["AdapterType"].Value.ToString() == "LocalTalk")
						{
							result = device_obj["MacAddress"].ToString();
							found = true;
							break;
						}
					}
					if(found)
						break;

					//for ARCNET
					foreach(ManagementObject device_obj in collection)
					{
						if(device_obj["MacAddress"] != null && device_obj.Properties["AdapterType"].Value != null && device_obj.Properties["AdapterType"].Value.ToString() == "ARCNET")
						{
							result = device_obj["MacAddress"].ToString();
							found = true;
							break;
						}
					}
					if(found)
						break;
					
					//for ARCNET (878.2)
					foreach(ManagementObject device_obj in collection)
					{
						if(device_obj["MacAddress"] != null && device_obj.Properties["AdapterType"].Value != null && device_obj.Properties["AdapterType"].Value.ToString() == "ARCNET (878.2)")
						{
							result = device_obj["MacAddress"].ToString();
							found = true;
							break;
						}
					}
					if(found)
						break;

					//for Infrared Wireless
					foreach(ManagementObject device_obj in collection)
					{
						if(device_obj["MacAddress"] != null && device_obj.Properties["AdapterType"].Value != null && device_obj.Properties["AdapterType"].Value.ToString() == "Infrared Wireless")
						{
							result = device_obj["MacAddress"].ToString();
							found = true;
							break;
						}
					}
					if(found)
						break;

					//for Wireless
					foreach(ManagementObject device_obj in collection)
					{
						if(device_obj["MacAddress"] != null && device_obj.Properties["AdapterType"].Value != null && device_obj.Properties["AdapterType"].Value.ToString() == "Wireless")
						{
							result = device_obj["MacAddress"].ToString();
							found = true;
							break;
						}
					}
					// This unconditional break ends the single pass. If no type matched, the
					// result is an empty string rather than null.
					break;
				}				
				return result;
			}
			catch(Exception)
			{
				// Null is returned only when the WMI query or a property read throws, as distinct
				// from the empty string for no match.
				return null;
			}
		}

		/// <summary>
		/// Returns the WMI device settings
		/// This needs know how
		/// </summary>
		private DeviceWMISettings GetWMIDeviceType(HardwareDevices device)
		{
			// Starts from empty strings, so a device kind without a case returns an empty class
			// and property.
			DeviceWMISettings dsReturn = new DeviceWMISettings("","");
			
			//we need to set the WMI type and property name
			switch(device)
			{
				// BIOS and baseboard are read by Version, disk and IDE controller by PNPDeviceID,
				// processor by ProcessorID. Changing any of these pairs changes the fingerprint
				// built from it.
				case HardwareDevices.Bios:
					dsReturn.DeviceWMIType = "Win32_Bios";
					dsReturn.DeviceWMIProperty = "Version";
					break;
				case HardwareDevices.MotherBoard:
					dsReturn.DeviceWMIType = "Win32_BaseBoard";
					dsReturn.DeviceWMIProperty = "Version";
					break;
				case HardwareDevices.DiskDrive:
					dsReturn.DeviceWMIType = "Win32_DiskDrive";
					dsReturn.DeviceWMIProperty = "PNPDeviceID";
					break;
				case HardwareDevices.IDEController:
					dsReturn.DeviceWMIType = "Win32_IDEController";
					dsReturn.DeviceWMIProperty = "PNPDeviceID";
					break;
				case HardwareDevices.NetworkAdapter:
					dsReturn.DeviceWMIType = "Win32_NetworkAdapter";
					dsReturn.DeviceWMIProperty = "PNPDeviceID";
					break;
				case HardwareDevices.Processor:
					dsReturn.DeviceWMIType = "Win32_Processor";
					dsReturn.DeviceWMIProperty = "ProcessorID";
					break;
			}
			//got the device
			return(dsReturn);
		}
	}
}
