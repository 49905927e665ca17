using System;
using System.Runtime.InteropServices;

namespace CYBEVIO.Data
{
    /// <summary>
    /// Will provide a checksum of an application by its path
    /// </summary>
    public class HardData
    {
        /// <summary>
        /// gets the checksum value for a specified application
        /// </summary>
        public unsafe int GetAppCheckSum(string appPath)
        {
            // The path is copied to unmanaged memory as ANSI text, matching the byte-string
            // pointer the native checksum call expects.
            IntPtr appPathBytes = Marshal.StringToHGlobalAnsi(appPath);
            sbyte* pAppPath = (sbyte*)appPathBytes.ToPointer();
            UInt32 result = Module.ComputeFileCheckSum(pAppPath);
            Marshal.FreeHGlobal(new IntPtr(pAppPath));
            // In an unchecked context, checksums above int.MaxValue come back negative, for
            // example 0xFFFFFFFF becomes -1.
            return (int)result;
        }
    }
}
