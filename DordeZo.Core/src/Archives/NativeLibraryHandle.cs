using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Archives;

/// <summary>
/// Owns a handle from NativeLibrary.Load and frees the library when disposed.
/// </summary>
public sealed class NativeLibraryHandle() : SafeHandleZeroOrMinusOneIsInvalid(true)
{
    public void AssignHandle(IntPtr libraryHandle) => SetHandle(libraryHandle);

    protected override bool ReleaseHandle()
    {
        NativeLibrary.Free(handle);
        return true;
    }
}
