/*
 * Declares COM interfaces for part of Word's object model: a Selection or Range leads to a
 * ShapeRange of shapes, and a shape's TextFrame leads back to a Range holding text.
 */
namespace Microsoft.Office.Interop.Word
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Core;
    
  

    /// <summary>
    /// COM type (no longer embedded: the Office stand-in implements it): only the members declared
    /// in its parts are callable, and each is bound by its DispId, so the ids must match the Word
    /// type library.
    /// </summary>
    [ComImport, Guid("000209B6-0000-0000-C000-000000000046")]
    public interface GroupShapes :  IEnumerable
    {
        [DispId(2)]
        int Count { get; }
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0)]
        Shape this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { get; }
    }
    
    
    [ComImport, Guid("0002095E-0000-0000-C000-000000000046"), DefaultMember("Text")]
    public partial interface Range
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0)]
        string Text { get; [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(0)] set; }

        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x137)]
        ShapeRange ShapeRange { get; }

    }
    
    
    [DefaultMember("Text"), ComImport, Guid("00020975-0000-0000-C000-000000000046")]
    public partial interface Selection
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(400)]
        Range Range { get; }
        
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x3ec)]
        ShapeRange ShapeRange { get; }
    }
    
    
    [ComImport, Guid("000209A0-0000-0000-C000-000000000046")]
    public partial interface Shape
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x6c)]
        GroupShapes GroupItems { get; }

        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x79)]
        TextFrame TextFrame { get; }

        [DispId(0x7c)]
        MsoShapeType Type { get; }
        
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x8a)]
        CanvasShapes CanvasItems{ get; }
    }
    
    
    /// <summary>
    /// Unlike Word's ShapeRange, which also exposes Count and Item, this stub declares only the
    /// enumerator.
    /// </summary>
    [ComImport, DefaultMember("Item"), Guid("000209B5-0000-0000-C000-000000000046")]
    public interface ShapeRange :  IEnumerable
    {
        [return: MarshalAs(UnmanagedType.CustomMarshaler,
                        MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        new IEnumerator GetEnumerator();
    }
    
    
    [Guid("000209B2-0000-0000-C000-000000000046"), ComImport]
    public interface TextFrame
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x3e9)]
        Range TextRange { get; }
    }

    
}
