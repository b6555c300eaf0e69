/*
 * Json.NET shape of one classifier in the envelope returned by Api.GetClassifiers. Timestamps stay
 * as raw strings and are not parsed.
 */
using Newtonsoft.Json;
using System;

namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO
{
    //"id": 30,
    //"version": "v1.0.6",
    //"code": "BIM.MORPH.NL.ROOMS",
    //"created_at": "2017-06-06 08:49:37",
    //"updated_at": "2017-06-06 08:59:04",
    //"title": "nlBIM Ruimtesoorten SfB v1",
    //"description": "",
    //"synonyms": "",
    //"locales": null
    public class ClassifierDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }
        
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
        
        /// <summary>
        /// JsonIgnore takes precedence over JsonProperty in Json.NET, so Locales stays null after
        /// deserialization and is never written out.
        /// </summary>
        [JsonProperty("locales")]
        [JsonIgnore]
        public string[] Locales { get; set; }
    }

    


}
