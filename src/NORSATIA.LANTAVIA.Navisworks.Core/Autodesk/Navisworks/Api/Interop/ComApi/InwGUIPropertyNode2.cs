/*
 * COM interface for a GUI property node. It lists the node's GUI attributes and can set or remove
 * user-defined ones by index. SetUserDefined takes a user-visible name, an internal name and a
 * property vector holding the properties.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Navisworks.Api.Interop.ComApi
{
	[ComImport]
	[Guid("27C88BFB-387A-4BE0-B71D-1EA1056CC281")]
	public interface InwGUIPropertyNode2 : InwGUIPropertyNode
	{
		[DispId(1610809344)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		InwGUIAttributesColl GUIAttributes();

		[DispId(1610874880)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RemoveUserDefined([In] int ndx);

		[DispId(1610874881)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetUserDefined([In] int ndx, [In][MarshalAs(UnmanagedType.BStr)] string user_name, [In][MarshalAs(UnmanagedType.BStr)] string internal_name, [In][MarshalAs(UnmanagedType.Interface)] InwOaPropertyVec props);
	}
}
