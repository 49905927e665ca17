/*
 * Computes an additive checksum over a file's bytes and declares native entry points from kernel32
 * and msvcrt100. ComputeFileCheckSum is the only member with a body; HardData.GetAppCheckSum
 * passes it a null-terminated ANSI path in unmanaged memory, then frees that memory and casts the
 * unsigned result to int.
 */
using System.Runtime.InteropServices;
using System.Security;

internal class Module
{
    /// <summary>
    /// Each import sets SetLastError, so a caller can read Marshal.GetLastWin32Error right after
    /// the call to learn why it failed.
    /// </summary>
    [DllImport("KERNEL32.DLL", CallingConvention = CallingConvention.Winapi , SetLastError = true, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CloseHandle(void* handle);
    
    [DllImport("KERNEL32.DLL", CallingConvention = CallingConvention.Winapi , SetLastError = true, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int UnmapViewOfFile(void* baseAddress);
    
    [DllImport("msvcrt100.dll", CallingConvention = CallingConvention.Cdecl , SetLastError = true, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* exceptionObject, int result);
    
    [DllImport("msvcrt100.dll", CallingConvention = CallingConvention.Cdecl , SetLastError = true, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);
    
    [DllImport("KERNEL32.DLL", CallingConvention = CallingConvention.Winapi , SetLastError = true, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* MapViewOfFile(void* fileMappingObject, uint desiredAccess, uint fileOffsetHigh, uint fileOffsetLow, uint numberOfBytesToMap);
    
    [DllImport("KERNEL32.DLL", CallingConvention = CallingConvention.Winapi , SetLastError = true, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* CreateFileMappingA(void* file, _SECURITY_ATTRIBUTES* attributes, uint protect, uint maximumSizeHigh, uint maximumSizeLow, sbyte* name);
    
    [DllImport("KERNEL32.DLL", CallingConvention = CallingConvention.Winapi , SetLastError = true, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetFileSize(void* file, uint* fileSizeHigh);
    
    [DllImport("KERNEL32.DLL", CallingConvention = CallingConvention.Winapi , SetLastError = true, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* CreateFileA(sbyte* fileName, uint desiredAccess, uint shareMode, _SECURITY_ATTRIBUTES* securityAttributes, uint creationDisposition, uint flagsAndAttributes, void* templateFile);
    
    [DllImport("msvcrt100.dll", CallingConvention = CallingConvention.Cdecl , SetLastError = true, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();
    
    [DllImport("msvcrt100.dll", CallingConvention = CallingConvention.Cdecl , SetLastError = true, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);
    
    [DllImport("msvcrt100.dll", CallingConvention = CallingConvention.Cdecl , SetLastError = true, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* buildObject);
    
    /// <summary>
    /// The checksum of the named file as CheckSumMappedFile computes it: the bytes taken as
    /// little-endian 16-bit words, summed with each carry folded back into the low 16 bits, plus
    /// the file's length. The file is read in managed code.
    /// </summary>
    public static unsafe uint ComputeFileCheckSum(sbyte* fileName)
    {
        // The path string is rebuilt from the caller's null-terminated bytes, and the whole file
        // is loaded into memory; a missing or unreadable file throws here, so nothing is summed.
        byte[] data = System.IO.File.ReadAllBytes(new string(fileName));
        uint sum = 0;
        // The loop steps two bytes at a time; on an odd length the last byte is taken alone as a
        // low byte, and an empty file skips the loop entirely.
        for (int i = 0; i < data.Length; i += 2)
        {
            // Bytes are combined little-endian, so 0x34 followed by 0x12 adds the word 0x1234.
            sum += data[i] + (i + 1 < data.Length ? (uint)data[i + 1] << 8 : 0);
            // Folding the carry keeps sum at or below 0xFFFF after each step, so the uint never
            // overflows: 0xFFFF + 0x0002 = 0x10001 folds to 0x0001 + 0x1 = 0x0002.
            sum = (sum & 0xffff) + (sum >> 16);
        }
        // For the three bytes 01 02 03, the words 0x0201 and 0x0003 sum to 0x0204, and adding the
        // length 3 gives 0x0207.
        return sum + (uint)data.Length;
    }

    [DllImport("NOLIB.DLL", CallingConvention = CallingConvention.Winapi , SetLastError = true, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int b(void* address, uint length, void* target);
}
