/*
 * ISerializer backed by a single Json.NET JsonSerializer, which reads from and writes to in-memory
 * strings.
 */
using Newtonsoft.Json;

namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI
{
    public class NewtonsoftJsonSerializer : ISerializer
    {
        private JsonSerializer _serializer;

        public NewtonsoftJsonSerializer()
        {
            // The default indents output. Indentation affects only Serialize, not parsing.
            _serializer = JsonSerializer.Create(new JsonSerializerSettings { Formatting = Formatting.Indented });
        }

        public NewtonsoftJsonSerializer(JsonSerializerSettings settings)
        {
            _serializer = JsonSerializer.Create(settings);
        }
        
        public T Deserialize<T>(string data)
        {
            // A null string makes StringReader throw ArgumentNullException.
            var sr = new System.IO.StringReader(data);
            return _serializer.Deserialize<T>(new JsonTextReader(sr));            
        }

        public string Serialize(object data)
        {
            var sw = new System.IO.StringWriter();
            _serializer.Serialize(sw, data);
            return sw.ToString();
        }
    }
}
