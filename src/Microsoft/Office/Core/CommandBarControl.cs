/*
 * Declares a COM interop view of the Office command bar control that exposes only its Caption and
 * Tag string properties.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// ComImport together with TypeIdentifier makes this a type-equivalent local definition that is
    /// matched to the COM type by its GUID.
    /// </summary>
    [ComImport()]
    [Guid("000C0308-0000-0000-C000-000000000046")]
    [TypeIdentifier()]
    public interface CommandBarControl : _IMsoOleAccDispObj
    {
        // Properties:
        [DispId(1610874883)]
        string Caption
        {
            // The getter hands back the value marshaled as a BSTR, and InternalCall marks the body
            // as supplied by the runtime through COM.
            [DispId(1610874883)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874883)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1610874915)]
        string Tag
        {
            [DispId(1610874915)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874915)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
