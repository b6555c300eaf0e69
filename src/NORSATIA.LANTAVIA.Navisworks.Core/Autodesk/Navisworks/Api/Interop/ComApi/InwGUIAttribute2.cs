/*
 * Extends the GUI attribute interface with two read-only members, a BStr class user name and a
 * UserDefined flag. It redeclares Properties with new under the same dispatch id as the base.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Navisworks.Api.Interop.ComApi
{
	[ComImport]
	[Guid("AD5C4959-032C-4CE4-9FE6-68C1089A4C07")]
	public interface InwGUIAttribute2 : InwGUIAttribute
	{
		[DispId(1610809344)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		new InwOaPropertyColl Properties();

		[DispId(1610809347)]
		string ClassUserName
		{
			[DispId(1610809347)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		[DispId(1610874880)]
		bool UserDefined
		{
			[DispId(1610874880)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
	}
}
