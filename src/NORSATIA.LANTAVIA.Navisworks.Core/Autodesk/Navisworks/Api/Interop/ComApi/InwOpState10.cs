/*
 * Adds to the state interface chain a call that returns the GUI property node for a path, with a
 * flag for including internal properties. It also redeclares ObjectFactory with new.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Navisworks.Api.Interop.ComApi
{
	[ComImport]
	[Guid("6B9410B2-3F3E-455C-A9DC-C17670B64362")]
	public interface InwOpState10 : InwOpState9
	{
		/// <summary>
		/// Both reserved arguments are optional VARIANTs, so callers can leave them out.
		/// </summary>
		[DispId(1610809359)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		new object ObjectFactory([In] nwEObjectType eType, [In][Optional][MarshalAs(UnmanagedType.Struct)] object ovReserved1, [In][Optional][MarshalAs(UnmanagedType.Struct)] object ovReserved2);

		[DispId(1610940433)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		InwGUIPropertyNode GetGUIPropertyNode([In][MarshalAs(UnmanagedType.Interface)] InwOaPath p_path, [In] bool b_show_internal);
	}
}
