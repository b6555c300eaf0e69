/*
 * Json.NET converter that builds T from a JSON object, then strips newlines and spaces from both
 * ends of each public string property marked with TrimAttribute.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO
{
    sealed class TrimAttribute : Attribute
    {
    }

    class TrimConverter<T> : JsonConverter
        where T : new()
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteRawValue(value.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Requires a JSON object here; any other token makes JObject.Load throw.
            var jo = JObject.Load(reader);
            var t = new T();
            serializer.Populate(jo.CreateReader(), t);

            foreach (var p in objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.PropertyType == typeof(string) && p.GetCustomAttributes().Any(u => u.TypeId == typeof(TrimAttribute))))
            {
                var s = (string)p.GetValue(t);
                // A marked property left null by the JSON stays null.
                p.SetValue(t, s?.Trim('\n', ' '));
            }
            return t;
        }
        public override bool CanConvert(Type objectType)
        {
            // True when objectType is T itself or a base class or interface of T.
            return objectType.IsAssignableFrom(typeof(T));
        }
    }
}
