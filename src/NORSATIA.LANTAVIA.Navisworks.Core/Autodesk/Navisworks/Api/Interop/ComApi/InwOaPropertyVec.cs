/*
 * COM interface for a property vector that exposes its contents as a property collection;
 * SetUserDefined on InwGUIPropertyNode2 takes one.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Navisworks.Api.Interop.ComApi
{
	[ComImport]
	[Guid("F582B9F1-E56B-4CFF-912C-1A0461811A65")]
	public interface InwOaPropertyVec : InwBase
	{
		[DispId(1610809344)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		InwOaPropertyColl Properties();
	}
}
