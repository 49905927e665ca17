using System.Runtime.InteropServices;

/// <summary>
/// The Win32 SECURITY_ATTRIBUTES structure that CreateFileA and CreateFileMappingA take.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct _SECURITY_ATTRIBUTES
{
    public uint nLength;
    public void* lpSecurityDescriptor;
    public int bInheritHandle;
}
