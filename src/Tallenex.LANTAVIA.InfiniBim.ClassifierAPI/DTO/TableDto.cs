/*
 * Json.NET shape of a table within a classifier. Api.GetClasses builds its request path from
 * ClassifierId and Id.
 */
using Newtonsoft.Json;

namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO
{
    public class TableDto
    {
        /// <summary>
        /// Json.NET still sets this internal setter because the property carries JsonProperty. Code
        /// outside the assembly cannot change it.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; internal set; }

        [JsonProperty("classifier_id")]
        public int ClassifierId { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("created_at")]
        public string CreatedAt { get; set; }

        [JsonProperty("updated_at")]
        public string UpdatedAt { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }
        
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("synonyms")]
        public string Synonyms { get; set; }

        [JsonProperty("metafields")]
        public MetafieldDto[] Metafields { get; set; }

    }
}
