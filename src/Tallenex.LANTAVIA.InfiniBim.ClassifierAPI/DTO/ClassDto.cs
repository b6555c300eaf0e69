/*
 * Json.NET shape of one class entry within a classifier table. Children nests further entries of
 * the same shape, forming a tree, and Metafields carries typed extra values.
 */
using Newtonsoft.Json;

namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO
{
    public class ClassDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("classifier_id")]
        public int ClassifierId { get; set; }

        [JsonProperty("table_id")]
        public int TableId { get; set; }

        [JsonProperty("parent_id")]
        public int ParentId { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("full_code")]
        public string FullCode { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("synonyms")]
        public string Synonyms { get; set; }

        [JsonProperty("locale")]        
        public string Locale { get; set; }

        [JsonProperty("children")]
        public ClassDto[] Children { get; set; }

        [JsonProperty("metafields")]
        public MetafieldDto[] Metafields { get; set; }

        /// <summary>
        /// Excluded from JSON. It joins classifier, table, class id and full code: 30, 4, 12 and
        /// "A.1" give "30-4-12-A.1". A null FullCode leaves the string ending in "-".
        /// </summary>
        [JsonIgnore]
        public string ConfigGUID { get => $"{this.ClassifierId}-{this.TableId}-{this.Id}-{this.FullCode}"; }
    }

   




    
}
