/*
 * Entry returned by Api.GetClassifierRelationshipMap. Its fields bind to JSON keys by name, and
 * two derived strings are excluded from JSON.
 */
using Newtonsoft.Json;

namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO
{
    public class MetafieldMapDto
    {
        public int id { get; set; }
        public string title { get; set; }
        public string full_code { get; set; }
        public string locale { get; set; }

        [JsonIgnore]
        public string DisplayName { get => full_code + "    " + title; }

        [JsonIgnore]
        public string GUID { get => string.Format("{0}-{1}-{2}", id, full_code, title); }
    }
}
