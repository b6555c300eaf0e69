/*
 * Token response fields. AuthenticationHeaderValueProvider uses TokenType as the scheme and Token
 * as the parameter.
 */
using Newtonsoft.Json;

namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO
{
    public class TokenData
    {
        [JsonProperty("token_type")]
        public string TokenType { get;  set; }

        [JsonProperty("access_token")]
        public string Token { get; set; }
    }
}
