/*
 * Wraps a ResourceManager found by probing candidate resource base names in an assembly, and
 * serves strings and bitmaps in a culture that can be changed after construction. The constructor
 * tries the names in a fixed order. The first probe that succeeds wins, because each later attempt
 * is guarded by a null check. If every candidate fails, construction throws and no manager is
 * produced.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Drawing;

namespace Tallenex.LANTAVIA.Mui
{
	public class LocalizationResourceManager
	{
		private ResourceManager _resourceManager;
		private CultureInfo _culture = CultureInfo.CurrentCulture;
		private List<string> _debugNotFoundNames = new List<string>();
		private List<string> _debugWrongCultureNames = new List<string>();

		public LocalizationResourceManager(string resourceName, Assembly assembly, CultureInfo culture)
		{
			string defaultNamespace = assembly.GetName().Name;
			if (_resourceManager == null)
			{
				// First the default-namespace ".Resources.<name>.<name>.MuiResource" pattern, then
				// the raw name, then "<name>.MuiResource".
				TryInitResourceManager(defaultNamespace + ".Resources." + resourceName + "." + resourceName + ".MuiResource", assembly);
			}
			if (_resourceManager == null)
			{
				TryInitResourceManager(resourceName, assembly);
			}
			if (_resourceManager == null)
			{
				TryInitResourceManager(resourceName + ".MuiResource", assembly);
			}
			// The assembly title and product are tried as alternative namespace roots after the
			// assembly's own name.
			string assemblyTitle = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute))).Title;
			string assemblyProduct = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product;
			string[] namespaces =
			{
				defaultNamespace,assemblyTitle,assemblyProduct
			};
			foreach (string ns in namespaces)
			{
				if (_resourceManager == null)
				{
					TryInitResourceManager(ns + "." + resourceName + ".MuiResource", assembly);
				}
				if (_resourceManager == null)
				{
					TryInitResourceManager(ns + ".Resources." + resourceName + ".MuiResource", assembly);
				}
				if (_resourceManager == null)
				{
					TryInitResourceManager(ns + ".Resources." + resourceName + ".MuiResource." + resourceName + ".MuiResource", assembly);
				}
			}
			if (_resourceManager == null)
			{
				throw new Exception("Unable to find any variation of MUI resource name '" + resourceName + "' in assembly '" + assembly.GetName().Name + "'.");
			}
			// The culture is stored only after a resource was found.
			_culture = culture;
		}

		/// <summary>
		/// Creating a ResourceManager does not locate the resource; reading a key does, and it
		/// throws if the resource is missing. A missing key returns null without throwing, so the
		/// probed key need not exist.
		/// </summary>
		void TryInitResourceManager(string resourceFullName, Assembly assembly)
		{
			try
			{
				_resourceManager = new ResourceManager(resourceFullName, assembly);
				_resourceManager.GetString("globalCaptionVoid");
			}
			catch
			{
				_resourceManager = null;
			}
		}

		public ResourceManager ResourceManager
		{
			get
			{
				return _resourceManager;
			}
		}

		public CultureInfo Culture
		{
			get
			{
				return _culture;
			}
			set
			{
				_culture = value;
			}
		}

		/// <summary>
		/// Literal backslash-n sequences become Environment.NewLine, so stored text "A\nB" is
		/// returned on two lines.
		/// </summary>
		public string GetString(string name)
		{
			string res = _resourceManager.GetString(name, _culture);
			if (res != null)
			{
				res = res.Replace("\\n", Environment.NewLine);
			}
			return res;
		}

		public Bitmap GetMuiImage(string name)
		{
			// A null result passes through the cast; a non-Bitmap object makes it throw.
			return (Bitmap)_resourceManager.GetObject(name, _culture);
		}
	}
}
