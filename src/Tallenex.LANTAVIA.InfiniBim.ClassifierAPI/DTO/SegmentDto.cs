/*
 * Json.NET shape of a content segment from Api.GetClientSegments. Its Id is what GetClassifiers
 * sends as the ContentSegment filter. Any key absent from a response, such as widget_url, leaves
 * its property null.
 */
using Newtonsoft.Json;

namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO
{
    public class SegmentDto
    {
        //"id": 1,
        //"uuid": "19edcbd0-c1d6-4b2c-9eab-a59c55044b18",
        //"code": "BIM.MORPH.NL.UTIL",
        //"title": "Utiliteitsbouw",
        //"description": null,
        //"role": "basis"
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("uuid")]
        public string UUID { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("widget_url")]
        public string WidgetUrl { get; set; }

        [JsonProperty("role")]
        public string Role { get; set; }

    }
}
