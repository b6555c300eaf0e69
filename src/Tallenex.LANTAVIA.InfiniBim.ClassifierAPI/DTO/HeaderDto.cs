/*
 * Envelope for every Api query: the items arrive in data, and errors is kept as text.
 */
using Newtonsoft.Json;

namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO
{
    public class HeaderDto<T>
    {
        [JsonProperty("errors")]
        public string errors { get; set; }

        [JsonProperty("data")]
        public T[] data { get; set; }
    }
}
