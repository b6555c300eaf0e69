/*
 * Json.NET shape of one metafield attached to a table or class. MetafieldType turns the numeric
 * wire type into TableMetafieldType.
 */
using Newtonsoft.Json;

namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO
{
    public class MetafieldDto
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("uid")]
        public string Uid { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("type")]
        public int Type { get; set; }

        /// <summary>
        /// Holds whatever Json.NET produces for the value: a primitive for scalars, a JToken for
        /// objects or arrays.
        /// </summary>
        [JsonProperty("value")]
        public object Value { get; set; }

        [JsonIgnore]
        public TableMetafieldType MetafieldType
        {
            get
            {
                // Wire codes 1–4 are one above the enum values: Type 3 maps to Image (2). Any
                // other code, such as 0 or 9, falls back to Textfield.
                switch (Type)
                {
                    case 1:
                        return TableMetafieldType.Textfield;
                    case 2:
                        return TableMetafieldType.Url;
                    case 3:
                        return TableMetafieldType.Image;
                    case 4:
                        return TableMetafieldType.Map;
                    default:
                        return TableMetafieldType.Textfield;
                }
            }
        }
    }

    public enum TableMetafieldType
    {
        Textfield = 0,
        Url = 1,
        Image = 2,
        Map = 3
    }

    /// <summary>
    /// A url and title pair. Its lowercase names match JSON keys without attributes.
    /// </summary>
    public class MetafieldUrl
    {
        public string url { get; set; }
        public string title { get; set; }
    }
}
