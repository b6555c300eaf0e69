/*
 * COM collection of GUI attributes. DispId -4 is the standard COM new-enum id, and the custom
 * marshaler wraps the returned COM enumerator as an IEnumerator, so callers can walk the
 * collection with foreach.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Navisworks.Api.Interop.ComApi
{
	[ComImport]
	[Guid("93BBE079-8E92-4372-8675-46711F37FD8B")]
	[DefaultMember("Item")]
	public interface InwGUIAttributesColl : InwCollBase
	{
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		new IEnumerator GetEnumerator();
	}
}
