/*
 * COM interface for one property with three read-write members: a value, an internal name and a
 * user-facing UserName.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Navisworks.Api.Interop.ComApi
{
	[ComImport]
	[Guid("8814BDBD-487E-11D5-A06C-00B0D011BBC8")]
	public interface InwOaProperty : InwBase
	{
		/// <summary>
		/// UnmanagedType.Struct makes the value cross to COM as a VARIANT in both directions, so
		/// any boxed primitive or string can be read or assigned through object.
		/// </summary>
		[DispId(1610809344)]
		object value
		{
			[DispId(1610809344)]
			[return: MarshalAs(UnmanagedType.Struct)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(1610809344)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		/// <summary>
		/// name and UserName are separate BStr strings that can be set independently; nothing here
		/// links one to the other.
		/// </summary>
		[DispId(1610809346)]
		string name
		{
			[DispId(1610809346)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(1610809346)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(1610809348)]
		string UserName
		{
			[DispId(1610809348)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(1610809348)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}
	}
}
