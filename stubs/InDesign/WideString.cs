// Stand-in for the InDesign SDK's WideString (WideString.h), the host's UTF-16 string that the
// InDesign plug-in hands the bridge by pointer. It keeps its characters in unmanaged memory, as the
// host does; whoever makes one frees it with Free.
using System.Runtime.InteropServices;

public unsafe struct WideString
{
    private char* _buffer;
    private int _count;

    public WideString(string text)
    {
        _buffer = (char*)Marshal.StringToHGlobalUni(text);
        _count = text.Length;
    }

    /// <summary> The number of UTF-16 characters </summary>
    public int CharCount()
    {
        return _count;
    }

    /// <summary> The UTF-16 characters, not terminated in the count </summary>
    public char* GrabUTF16Buffer()
    {
        return _buffer;
    }

    public void Free()
    {
        Marshal.FreeHGlobal((System.IntPtr)_buffer);
        _buffer = null;
        _count = 0;
    }
}
