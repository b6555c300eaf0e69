/*
 * Describes one property by tab name, property name and location, with an optional title, value,
 * value pattern and AutoNumberStar for callers. GUID joins tab, name and location with hyphens and
 * is the key PropertyDtoEqualityComparer compares. GUID, Location and ValueObject carry
 * ScriptIgnore, so JavaScriptSerializer leaves them out.
 */
using Tallenex.LANTAVIA.Mui;

using System.Text;
using System.Web.Script.Serialization;

namespace NORSATIA.LANTAVIA.Navisworks.Core
{
    public class PropertyDto
    {
        public string PropertyTabName { get; private set; }
        public string PropertyName { get; private set; }

        public string Title { get; private set; }
        public string Value { get; private set; }
        public string ValuePattern { get; private set; }

        [ScriptIgnore]
        public string GUID => $"{PropertyTabName}-{PropertyName}-{Location}";
        [ScriptIgnore]
        public PropertyLocation Location { get; set; }

        [ScriptIgnore]
        public object ValueObject { get; set; }

        /// <summary>
        /// Defaults to 1 for the two shorter constructors; only the six-argument constructor sets
        /// it.
        /// </summary>
        public int AutoNumberStar { get; set; } = 1;

        public PropertyDto(string propertyTabName, string propertyName, string title, string value, string valuePattern, int autoNumberStar)
        {
            PropertyTabName = propertyTabName;
            PropertyName = propertyName;
            Title = title;
            Value = value;
            ValuePattern = valuePattern;
            AutoNumberStar = autoNumberStar;
        }

        /// <summary>
        /// Location stays Unknown unless the caller sets it, as CollectProperties does with an
        /// initializer.
        /// </summary>
        public PropertyDto(string propertyTabName, string propertyName)
        {
            PropertyTabName = propertyTabName;
            PropertyName = propertyName;
        }

        public PropertyDto(string propertyTabName, string propertyName, object valueObject)
        {
            PropertyTabName = propertyTabName;
            PropertyName = propertyName;
            ValueObject = valueObject;
        }

        /// <summary>
        /// Unknown and any undefined value get the unknown label; each key has an English fallback.
        /// </summary>
        public static string GetLocationName(PropertyLocation location)
        {
            switch (location)
            {
                case PropertyLocation.Element:
                    return Localization.GetString("labelInstance", "Instance");
                case PropertyLocation.Parent:
                    return Localization.GetString("labelHost", "Host");
                default:
                    return Localization.GetString("labelUnknown", "Unknown");
            }
        }
    }
}
