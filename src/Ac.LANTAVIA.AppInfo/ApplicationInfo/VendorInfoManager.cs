using System.Collections.Generic;
using System.Windows;





namespace Tallenex.LANTAVIA.AppInfo.ApplicationInfo
{
    /// <summary>
    /// Utilities of Manufacturer configuration
    /// </summary>
    public class VendorInfoManager
    {


        /// <summary>
        /// Available themes.
        /// <br/><br/>
        /// Default: theme "ZALTEZA".<br/>
        /// Support: theme "SELRABEX".
        /// </summary>
        private static readonly IDictionary<string, ResourceDictionary> _availableThemes = new Dictionary<string, ResourceDictionary>
        {
            { "ZALTEZA", Application.LoadComponent(new System.Uri("/Ac.LANTAVIA.AppInfo;component/ApplicationInfo/PelvodorVendorInfo.xaml", System.UriKind.Relative)) as ResourceDictionary },
            { "SELRABEX", Application.LoadComponent(new System.Uri("/Ac.LANTAVIA.AppInfo;component/ApplicationInfo/SelrabexVendorInfo.xaml", System.UriKind.Relative)) as ResourceDictionary }
        };


        /// <summary>
        /// Theme selected by user during process.<br/>
        /// Will be changed if user change it.
        /// <br/><br/>
        /// Default: theme "ZALTEZA" as Vendor.
        /// </summary>
        private static string _selectedTheme = "ZALTEZA";

        /// <summary>
        /// Key of the selected theme whose values are declared in a XAML file.
        /// </summary>
        public static string SelectedTheme
        {
            get
            {
                return _selectedTheme;
            }
            set
            {


                // Not checked against the loaded themes. An unknown key is stored as is, and every
                // getter then returns its built-in default.
                _selectedTheme = value;



            }
        }


        /// <summary>
        /// Method to get a value from theme object in string type.
        /// </summary>
        /// <param name="key">
        /// The value's key.
        /// </param>
        /// <param name="defaultVal">
        /// Default value in case, key not found.
        /// </param>
        /// <returns>
        /// </returns>
        private static string GetValue(string key, string defaultVal = null)
        {
            // Any failure here is swallowed, so the caller receives defaultVal instead of an
            // exception. This covers an unknown theme, a missing key or a null entry.
            try
            {
                // A blank or whitespace-only value is treated as absent and yields defaultVal.
                if (!string.IsNullOrWhiteSpace(_availableThemes[_selectedTheme][key].ToString()))
                {
                    return _availableThemes[_selectedTheme][key].ToString();
                }
            }
            catch { }

            // This is null when no default was passed. GetValueInt relies on that so its parse
            // fails.
            return defaultVal;
        }


        /// <summary>
        /// Method to get a value from theme object in Integer type.
        /// </summary>
        /// <param name="key">
        /// The value's key.
        /// </param>
        /// <param name="defaultValue">
        /// Default value in case, key not found.
        /// </param>
        /// <returns></returns>
        public static int GetValueInt(string key, int defaultValue = 0)
        {
            try
            {
                int _result;

                // GetValue is called without a default, so a missing or blank entry yields null
                // and TryParse fails, returning defaultValue. Example: "12" gives 12, "12.5" gives
                // defaultValue.
                if (int.TryParse(GetValue(key), out _result))
                {
                    return _result;
                }
            }
            catch { }

            return defaultValue;
        }


        /// <summary>
        /// Method to get a value from theme object in boolean type.
        /// </summary>
        /// <param name="key">
        /// The value's key.
        /// </param>
        /// <param name="defaultVal">
        /// Default value in case, key not found.
        /// </param>
        /// <returns></returns>
        public static bool GetValueBoolean(string key, bool defaultVal = false)
        {
            try
            {
                bool _result;

                // Reads the dictionary directly rather than through GetValue. Only text that
                // bool.TryParse accepts, such as "True" or "false", overrides defaultVal.
                if (bool.TryParse(_availableThemes[_selectedTheme][key].ToString(), out _result))
                {
                    return _result;
                }
            }
            catch { }

            return defaultVal;
        }


        /// <summary>
        /// Get language of the selected theme.
        /// </summary>
        /// <returns></returns>
        public static string GetLang()
        {
            // Falls back to "en" when the theme gives no language.
            return GetValue("Lang", "en");
        }


        /// <summary>
        /// Get this/these system vendors.
        /// </summary>
        /// <returns></returns>
        public static string GetVendor()
        {
            return GetValue("Vendor", "PELVODOR");
        }


        public static string GetAppNamePelvodor()
        {
            return GetValue("AppNamePelvodor", "PELVODOR");
        }


        /// <summary>
        /// Get this/these vendors as Programm Tab.
        /// </summary>
        /// <returns></returns>
        public static string GetTabNamePelvodor()
        {
            // Ribbon tab caption; defaults to "PELVODOR" like the vendor, app and panel names.
            return GetValue("TabNamePelvodor", "PELVODOR");
        }


        /// <summary>
        /// Get this/these vendors as Button Panel.
        /// </summary>
        /// <returns></returns>
        public static string GetPanelNamePelvodor()
        {
            return GetValue("PanelNamePelvodor", "PELVODOR");
        }


        /// <summary>
        /// Button captions default to the vendor name plus the application abbreviation when the
        /// theme omits them.
        /// </summary>
        public static string GetButtonNamePelvodorLANTAVIA()
        {
            return GetValue("ButtonNamePelvodorLANTAVIA", "PELVODOR LANTAVIA");
        }
        public static string GetButtonNamePelvodorSYNC()
        {
            return GetValue("ButtonNamePelvodorSYNC", "PELVODOR SYNC");
        }


        /// <summary>
        /// Abbreviation of Infinity Classifier.
        /// </summary>
        /// <returns></returns>
        public static string GetInfinityClassifierAbbreviation()
        {
            return GetValue("InfinityClassifierAbbreviation", "LANTAVIA");
        }


        /// <summary>
        /// Get this/these programm(s) full name.
        /// </summary>
        /// <returns></returns>
        public static string GetInfinityClassifierFullName()
        {
            return GetValue("InfinityClassifierFullName", "PELVODOR LANTAVIA");
        }


        /// <summary>
        /// Get url of LANTAVIA-Server with https.
        /// </summary>
        /// <returns></returns>
        public static string GetInfinityClassifierWebUrl()
        {
            return GetValue("InfinityClassifierWebUrl", "https://lantavia.pelvodor.example");


        }


        public static string GetInfinityClassifierPelvodorWebUrl()
        {
            return GetValue("InfinityClassifierPelvodorWebUrl", "http://lantavia.pelvodor.example");


        }

        public static string GetPelvodorCDE()
        {
            return GetValue("PelvodorCDE", "PELVODOR CDE");


        }



    }
}
