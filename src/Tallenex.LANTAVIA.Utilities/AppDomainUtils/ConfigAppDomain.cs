/*
 * Stores and reads string settings in the data slots of the current AppDomain under fixed keys, so
 * a value one caller sets can be read by other code in the same AppDomain. Every setter goes
 * through SetValue, which discards exceptions. Every getter goes through GetValue, which turns a
 * missing entry into a default chosen by the caller. Setters and getters pair up by sharing a key
 * string. InitAppDomain seeds the language, help URL, product and sub-product, and clears the
 * active function. ShowHelp later opens the help URL stored there.
 */
using Tallenex.Products;
using System;
using Tallenex.Gui.Controls;

namespace Tallenex.LANTAVIA.Utilities.AppDomainUtils
{
    /// <summary>
    /// This class defines all AppDomain-keys as well as getters and setters.
    /// </summary>
    public class ConfigAppDomain
    {
        /// <summary>
        /// These are public, writable static fields rather than constants: assigning a new string
        /// sends every later get and set of that setting to a different slot, and values stored
        /// under the old key are no longer seen.
        /// </summary>
        public static string DesiredLanguageDomainKey = "SmartDockDesiredLanguage";
        public static string SmartDockVendorPanelNameDomainKey = "SmartDockVendorPanelName";
        public static string SmartDockVendorDomainKey = "SmartDockVendorDomainValue";

        public static string GetComponentLibraryPathToMetricOrImperial()
        {
            // Reads a different key from the one SetComponentLibraryPath writes, so a value stored
            // by that setter is not returned here; the result is empty until "LibraryPathFull" is
            // set by another caller.
            return GetValue("PelreLiaRevitBidExtentions.LibraryPathFull", "").ToString();
        }
        /// <summary>
        /// Writes the key that GetComponentLibraryPath reads back.
        /// </summary>
        public static void SetComponentLibraryPath(string path)
        {
            try
            {
                SetValue("PelreLiaRevitBidExtentions.LibraryPath", path);
            }
            catch { }
        }


        public static string GetComponentLibraryPath()
        {
            return GetValue("PelreLiaRevitBidExtentions.LibraryPath", "").ToString();
        }

        
        /// <summary>
        /// Uses a separate key from SetComponentLibraryPath, so the two library paths are stored
        /// independently.
        /// </summary>
        public static void SetComponentLibraryPathDomain(string path)
        {
            try
            {
                SetValue("Tallenex.Domain.LibraryPath", path);
            }
            catch { }
        }

        
        public static string GetComponentLibraryPathDomain()
        {
            try
            {
                return GetValue("Tallenex.Domain.LibraryPath", "").ToString();

            }
            catch { }
            return "";
        }
            
        /// <summary>
        /// No setter in this class writes this key, so it returns an empty string unless another
        /// caller has stored it.
        /// </summary>
        public static string GetComponentDataFolderPathDomain()
        {
            try
            {
                return GetValue("Tallenex.Domain.DataFolderPath", "").ToString();

            }
            catch { }
            return "";
        }
            


        /// <summary>
        /// Overwrites any earlier value for the same key, and swallows failures, so a caller cannot
        /// tell whether the write happened.
        /// </summary>
        public static void SetValue(string code, string value)
        {
            try
            {
                AppDomain.CurrentDomain.SetData(code, value);
            }
            catch { }
        }

        /// <summary>
        /// Returns the ToString of whatever object sits in the slot, so a non-string value stored
        /// directly through SetData comes back in its string form; for example, GetValue("x", "a")
        /// returns "a" when "x" was never set.
        /// </summary>
        public static string GetValue(string code, string defaultValue)
        {
            try
            {
                object obj = AppDomain.CurrentDomain.GetData(code);
                if (obj != null)
                    return obj.ToString();
                else
                    return defaultValue;
            }
            catch { }
            return defaultValue;
        }

        /// <summary>
        /// Resets the active function to an empty string, so GetActiveFunction returns "" right
        /// after initialization until SetActiveFunction is called.
        /// </summary>
        public static void InitAppDomain(
            string LocalizationLanguage,
            string ApplicationData_Product,
            string ApplicationData_SubProduct,
            string HelpURL)
        {
            try
            {
                SetValue("PelreLiaRevitBidExtentions.LocalizationLanguage", LocalizationLanguage);
                SetValue("PelreLiaRevitBidExtentions.HelpURL", HelpURL);
                SetValue("ApplicationData_Product", ApplicationData_Product);
                SetValue("ApplicationData_SubProduct", ApplicationData_SubProduct);
                SetValue("PelreLiaRevitBidExtentions.ActiveFunction", "");
            }
            catch (Exception)
            { }

        }

        /// <summary>
        /// Runs the four-argument initialization, then stores the display name that
        /// GetComponentDisplayName reads.
        /// </summary>
        public static void InitAppDomain(
           string LocalizationLanguage,
           string ApplicationData_Product,
           string ApplicationData_SubProduct,
           string HelpURL, 
            string ComponentDisplayName)
        {
            InitAppDomain(LocalizationLanguage, ApplicationData_Product, ApplicationData_SubProduct, HelpURL);
            SetComponentDisplayName(ComponentDisplayName);
        }

        

        public static void SetComponentDisplayName(string ComponentDisplayName)
        {
            SetValue("PelreLiaRevitBidExtentions.ComponentDisplayName", ComponentDisplayName);
        }

        public static void SetComponentName(string componentName)
        {
            SetValue("PelreLiaRevitBidExtentions.ComponentName", componentName);
        }

        public static string GetComponentDisplayName()
        {
            return GetValue("PelreLiaRevitBidExtentions.ComponentDisplayName", "").ToString();
        }

        public static void SetActiveFunction(string value)
        {
            SetValue("PelreLiaRevitBidExtentions.ActiveFunction", value);
        }

        public static string GetActiveFunction()
        {
            return GetValue("PelreLiaRevitBidExtentions.ActiveFunction", "").ToString();
        }

        /// <summary>
        /// Unlike most getters here, it falls back to "tools4revit" rather than an empty string
        /// when no component name has been set.
        /// </summary>
        public static string GetComponentName()
        {
            return GetValue("PelreLiaRevitBidExtentions.ComponentName", "tools4revit").ToString();
        }


        public static void SetDisplayVersion(string displayVersion)
        {
            SetValue("PelreLiaRevitBidExtentions.DisplayVersion", displayVersion);

        }
        public static string GetDisplayVersion()
        {
            return GetValue("PelreLiaRevitBidExtentions.DisplayVersion", "").ToString();
        }

        


        /// <summary>
        /// The setter and getter share this exact key string, so any change to it must be made in
        /// both.
        /// </summary>
        public static void SetComponentProgramDataFolder(string programDataFolder)
        {
            SetValue("PelreLiaRevitBidExtentions.ProgramDataForlder", programDataFolder);
        }
        public static string GetComponentProgramDataFolder()
        {
            return GetValue("PelreLiaRevitBidExtentions.ProgramDataForlder", "").ToString();
        }
        
        /// <summary>
        /// Opens the URL stored by InitAppDomain and discards any exception from the lookup or from
        /// launching the link.
        /// </summary>
        public static void ShowHelp()
        {
            try
            {
                string path = GetHelpUrl();
                if (path != null)
                    HttpLinkLauncher.OpenLink(path);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// defaultValue is returned only when the help URL key has never been set or the read
        /// throws.
        /// </summary>
        public static string GetHelpUrl(string defaultValue = "")
        {
            try
            {
                return GetValue("PelreLiaRevitBidExtentions.HelpURL", defaultValue);
            }
            catch (Exception)
            { }
            return defaultValue;
        }


        public static void SetComponentLibraryUnitType(string unitType)
        {
            try
            {
                SetValue("Tallenex.RevitTRME.Extentions.LibraryUnitType", unitType);
            }
            catch { }
        }

        public static string GetComponentLibraryUnitType()
        {
            try
            {
                return GetValue("Tallenex.RevitTRME.Extentions.LibraryUnitType", "") ;
            }
            catch { }
            return "";
        }
       

        /// <summary>
        /// Finds the component parameter keyed "AppGuid" and reads the AppDomain key formed by
        /// appending "HelpUrl" to its value; for example, an AppGuid of "abc" reads the key
        /// "abcHelpUrl". Returns an empty string when the parameter is missing or blank, when the
        /// stored URL is blank, or when any step throws.
        /// </summary>
        public static string GetHelpAddress(Component component) 
        {
            try
            {
                var appGuid = component.Parameters.Find(x => x.Key == "AppGuid");
                if (appGuid != null && !string.IsNullOrWhiteSpace(appGuid.Value))
                {
                    var helpUrl = GetValue($"{appGuid.Value}HelpUrl", "");
                    if (!string.IsNullOrWhiteSpace(helpUrl))
                        return helpUrl;
                }
                
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// Null, empty or whitespace input is stored as "en", so this method never writes a blank
        /// language.
        /// </summary>
        public static void SetDesiredLanguage(string twoLetterIsoLanguage)
        {
            if (string.IsNullOrWhiteSpace(twoLetterIsoLanguage))
                twoLetterIsoLanguage = "en";
            SetValue(DesiredLanguageDomainKey, twoLetterIsoLanguage);
        }

        /// <summary>
        /// defaultValue applies only when no language has been stored.
        /// </summary>
        public static string GetDesiredLanguage(string defaultValue = "en")
        {
            return GetValue(DesiredLanguageDomainKey, defaultValue);
        }


        /// <summary>
        /// No setter in this class writes this key.
        /// </summary>
        public static string GetDockVendorDomainValue(string defaultValue)
        {
            return GetValue(SmartDockVendorDomainKey, defaultValue);
        }
        
        /// <summary>
        /// Falls back to "TOOLS 4 BIM" when no panel name is stored; no setter in this class writes
        /// this key.
        /// </summary>
        public static string GetPanelNameBySmartDock()
        {
            return GetValue(SmartDockVendorPanelNameDomainKey, "TOOLS 4 BIM");
        }
        
        

    }
}
