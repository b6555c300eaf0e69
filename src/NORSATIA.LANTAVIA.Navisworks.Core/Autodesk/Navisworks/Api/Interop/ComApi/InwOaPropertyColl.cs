/*
 * COM collection of properties that can be walked with foreach through the new-enum id -4 and the
 * enumerator marshaler, and grown with Add.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Navisworks.Api.Interop.ComApi
{
	[ComImport]
	[Guid("8814BDBE-487E-11D5-A06C-00B0D011BBC8")]
	[DefaultMember("Item")]
	public interface InwOaPropertyColl : InwCollBase
	{
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		new IEnumerator GetEnumerator();

		/// <summary>
		/// The argument is marshaled as a plain IUnknown, so no compile-time check restricts it to
		/// a property object.
		/// </summary>
		[DispId(1610743818)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Add([In][MarshalAs(UnmanagedType.IUnknown)] object p_newVal);
	}
}
