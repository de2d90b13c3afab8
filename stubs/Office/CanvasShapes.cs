/*
 * Declares only the indexer and Count, whereas Word's CanvasShapes also has members such as
 * AddShape.
 */
namespace Microsoft.Office.Interop.Word
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    [ComImport, Guid("396F9073-F9FD-11D3-8EA0-0050049A1A01")]
    public interface CanvasShapes : IEnumerable
    {
        [DispId(0)]
        Shape this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2)]
        int Count { get; }
    }
}
