/*
 * COM interop view of a GUI attribute whose only call, Properties, returns the attribute's
 * property collection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Navisworks.Api.Interop.ComApi
{
	[ComImport]
	[Guid("3428DD0A-8627-4D95-A7B9-21F36CFE108F")]
	public interface InwGUIAttribute : InwBase
	{
		[DispId(1610809344)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		InwOaPropertyColl Properties();
	}
}
