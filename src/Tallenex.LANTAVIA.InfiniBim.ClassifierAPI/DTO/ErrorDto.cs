/*
 * Maps the service's error body: message, errors and status_code. JsonConverterObjectToString
 * turns an errors object into a one-string array holding that object's JSON text.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO
{
    /// <summary>
    /// Errors accepts a JSON object only, as one string holding its text, and gets null for any
    /// other token.
    /// </summary>
    public class ErrorDto
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("errors")]
        [JsonConverter(typeof(JsonConverterObjectToString))]
        public string[] Errors { get; set; }
        
        [JsonProperty("status_code")]
        public string status { get; set; }
    }

    /// <summary>
    /// Applied through the attribute on Errors, so Json.NET calls it for that property without
    /// consulting CanConvert.
    /// </summary>
    class JsonConverterObjectToString : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(JTokenType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Loading the whole token moves the reader past the entire value, including one whose
            // result is dropped, so the rest of the object still parses.
            JToken t = JToken.Load(reader);
            if (t.Type == JTokenType.Object)
            {
                // {"email":["required"]} becomes a single string containing that object's indented
                // JSON text.
                return new[] { ((JObject)t).ToString() };
            }
            return null;            
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {  
            JToken t = JToken.Parse(value.ToString());
            writer.WriteToken(t.CreateReader());
        }
    }

}
