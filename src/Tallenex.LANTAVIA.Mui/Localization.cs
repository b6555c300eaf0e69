/*
 * Static entry point for localized strings. GetString gets a LocalizationResourceManager for a
 * resource name, asks it for the key, and falls back to a default value or a "$(name)"
 * placeholder. Managers are cached per assembly and resource name in _managers. A failed lookup is
 * cached as null, so it is not probed again. Setting Culture pushes the new culture into every
 * cached manager, so later lookups use it without rebuilding the managers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;

namespace Tallenex.LANTAVIA.Mui
{
	public class Localization
	{
		/// <summary>
		/// Stays null until Culture is first read, which then fixes it to the CurrentCulture of
		/// that moment.
		/// </summary>
		static System.Globalization.CultureInfo _culture = null;
		static readonly Assembly _assembly = Assembly.GetExecutingAssembly();
		static Dictionary<string, LocalizationResourceManager> _managers = new Dictionary<string, LocalizationResourceManager>();
		/// <summary>
		/// Язык в 2х буквенной кодировке. Например: "en"
		/// </summary>
		public static string Language
		{
			get
			{
				System.Globalization.CultureInfo culture = Culture;
				return culture.TwoLetterISOLanguageName;
			}
			set
			{
				if (value == null)
				{
					return;
				}
				// A null value is ignored and the current culture is kept; "en", for example,
				// selects the neutral English culture.
				Localization.Culture = System.Globalization.CultureInfo.GetCultureInfo(value);
			}
		}

		public static System.Globalization.CultureInfo Culture
		{
			get
			{
				return _culture ?? (_culture = System.Globalization.CultureInfo.CurrentCulture);
			}
			set
			{
				_culture = value;
				foreach (LocalizationResourceManager manager in _managers.Values)
				{
					if (manager != null)
					{
						manager.Culture = _culture;
					}
				}
			}
		}


		/// <summary>
		/// An empty or whitespace name falls back to the assembly's simple name. A leading '&amp;'
		/// is shorthand for that name as a prefix, so "&amp;Main" becomes
		/// "&lt;AssemblyName&gt;.Main".
		/// </summary>
		static LocalizationResourceManager GetManager(string resourceName)
		{
			string resName = resourceName;
			if (resName == null || string.IsNullOrEmpty(resName.Trim()))
			{
				resName = _assembly.GetName().Name;
			}
			if (resName[0] == '&')
			{
				resName = _assembly.GetName().Name + "." + resName.Substring(1);
			}
			string managerKey = _assembly.FullName + " --- " + resName;
			if (_managers.ContainsKey(managerKey))
			{
				return _managers[managerKey];
			}
			LocalizationResourceManager manager = null;
			try
			{
				manager = new LocalizationResourceManager(resName, _assembly, Culture);
				_managers[managerKey] = manager;
			}
			catch (Exception)
			{
				// The failure is cached as null, so later calls return null at once instead of
				// repeating the constructor's probing.
				_managers[managerKey] = manager;
				return null;
			}
			if (manager == null)
			{
				return null;
			}
			manager.Culture = _culture;
			return manager;
		}

		static string GetStringFromResource(string name, string resourceName)
		{
			LocalizationResourceManager manager = GetManager(resourceName);
			if (manager != null)
			{
				return manager.GetString(name);
			}
			return null;
		}

		public static string GetString(string name)
		{
			return GetString(name, null, null, false);

		}
		public static string GetString(string name, string defaultValue)
		{
			return GetString(name, defaultValue, null, false);
		}

		/// <summary>
		/// The resource value wins, and defaultValue is used only when the lookup returns null, so
		/// an empty resource string is kept. A null or empty result then becomes "$(name)" unless
		/// canReturnEmptyString is set; for example, a missing "btnOk" with no default gives
		/// "$(btnOk)". The public overloads always pass a null resourceName, so the assembly-named
		/// resource is used.
		/// </summary>
		static string GetString(string name, string defaultValue, string resourceName, bool canReturnEmptyString)
		{
			string stringFromResource = GetStringFromResource(name, resourceName);
			if (stringFromResource == null && defaultValue != null)
			{
				stringFromResource = defaultValue;
			}
			if (stringFromResource == null || stringFromResource == "")
			{
				if (!canReturnEmptyString)
				{
					stringFromResource = "$(" + name + ")";
				}
			}
			return stringFromResource;
		}

	}
}
