/*
 * Blocking HTTP client for a classifier web service. Authenticate logs in once and wires a
 * NewtonsoftJsonSerializer, a TokenDataProvider from TokenProviderFactory and an
 * AuthenticationHeaderValueProvider, then fixes the resulting authorization header on one shared
 * HttpClient. Every query sends a request relative to the given base URI, blocks on it with
 * .Result and unwraps the data array from a HeaderDto envelope. GetTables(int) and
 * GetClassifierRelationshipMap catch every failure and return an empty array or null. The other
 * queries let errors escape: transport errors arrive wrapped in AggregateException and non-success
 * statuses as HttpRequestException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.Providers.Tokens;

namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI
{
    public class Api
    {
        /// <summary>
        /// Shared by all queries, which rely on the authorization and Accept headers set on it in
        /// Authenticate.
        /// </summary>
        private HttpClient _client;
        private ISerializer _serializer;
        private CommonInterfaces.IProvider<TokenData> _tokenProvider;
        private CommonInterfaces.IProvider<AuthenticationHeaderValue> _authenticationHeaderValueProvider;


        /// <summary>
        /// Private, so instances come only from Authenticate, which hands in a client that already
        /// carries its token.
        /// </summary>
        private Api(ISerializer serializer, HttpClient client, CommonInterfaces.IProvider<TokenData> tokenProvider, CommonInterfaces.IProvider<AuthenticationHeaderValue> authenticationHeaderValueProvider)
        {
            _client = client;
            _serializer = serializer;
            _tokenProvider = tokenProvider;
            _authenticationHeaderValueProvider = authenticationHeaderValueProvider;
        }
        

      

        public static Api Authenticate(string uri, string email, string pass)
        {
            
            var tokenProvider = new TokenProviderFactory(new NewtonsoftJsonSerializer()).Provide(new CredentialsDto(email, pass));
            var authenticationHeaderValueProvider = new AuthenticationHeaderValueProvider(tokenProvider);
            var serializer = new NewtonsoftJsonSerializer();

            // The token POST happens here, so bad credentials make Authenticate throw. The header
            // is read once and stored on the client, so every later request reuses this token.
            var authHeader = authenticationHeaderValueProvider.Provide();
            var client = new HttpClient()
            {
                BaseAddress = new Uri(uri),
                DefaultRequestHeaders =
                {
                    Authorization = authHeader,
                    Accept = { new MediaTypeWithQualityHeaderValue("application/json") }
                }
            };

            return new Api(serializer, client, tokenProvider, authenticationHeaderValueProvider);            
        }


        public ClassifierDto[] GetClassifiers(SegmentDto segment)
        {
            string classifiersUrl = "classifiers";
            // A null segment lists every classifier. A segment with Id 5 requests
            // "classifiers?ContentSegment=5".
            if (segment != null)
            {
                classifiersUrl = String.Format("classifiers?ContentSegment={0}", segment.Id);
            }

            var response = _client.GetAsync(classifiersUrl).Result;
            response.EnsureSuccessStatusCode();
            var result = response.Content.ReadAsStringAsync().Result;

            // If the response has no data key, data is left null and null is returned.
            var header = _serializer.Deserialize<HeaderDto<ClassifierDto>>(result);

            return header.data;
        }
        
        public TableDto[] GetTables(ClassifierDto classifier)
        {
            // A null classifier returns an empty array without sending any request.
            if (classifier == null)
                return new TableDto[0];
            return this.GetTables(classifier.Id);

        }

        public TableDto[] GetTables(int classifierId)
        {
            // Any failure, including a non-success status or unreadable JSON, is caught and yields
            // an empty array. Callers therefore cannot tell an error from a classifier that has no
            // tables.
            try
            {
                var response = _client.GetAsync($"classifiers/{classifierId}/tables").Result;
                response.EnsureSuccessStatusCode();
                var result = response.Content.ReadAsStringAsync().Result;

                var header = _serializer.Deserialize<HeaderDto<TableDto>>(result);

                return header.data;
            }
            catch 
            {}
            return new TableDto[0];
        }

        

        public ClassDto[] GetClasses(TableDto table)
        {
            // Builds the path from the table's ClassifierId and Id: ClassifierId 30 and Id 4
            // request "classifiers/30/tables/4". A null table throws NullReferenceException.
            var response = _client.GetAsync($"classifiers/{table.ClassifierId}/tables/{table.Id}").Result;
            response.EnsureSuccessStatusCode();
            var result = response.Content.ReadAsStringAsync().Result;
            
            var header = _serializer.Deserialize<HeaderDto<ClassDto>>(result);

            return header.data;
        }

        public ClassDto[] GetClasses(int classifier, int table)
        {
            // Sends the same request as GetClasses(TableDto), built from raw ids.
            var response = _client.GetAsync($"classifiers/{classifier}/tables/{table}").Result;
            response.EnsureSuccessStatusCode();
            var result = response.Content.ReadAsStringAsync().Result;

            var header = _serializer.Deserialize<HeaderDto<ClassDto>>(result);

            return header.data;
        }


        public SegmentDto[] GetClientSegments()
        {
            var response = _client.GetAsync("segments").Result;
            response.EnsureSuccessStatusCode();
            var result = response.Content.ReadAsStringAsync().Result;

            var header = _serializer.Deserialize<HeaderDto<SegmentDto>>(result);

            return header.data;
        }



        
        public MetafieldMapDto[] GetClassifierRelationshipMap(int[] ids)
        {
            try
            {
                // Adds one relations[] field per id: ids {3, 7} send relations[]=3 and
                // relations[]=7. An empty array posts an empty form. A null array throws inside
                // the try and, like any request or parse failure, returns null.
                List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
                foreach (var id in ids)
                {
                    parameters.Add(new KeyValuePair<string, string>("relations[]", id.ToString()));
                }
                var response = _client.PostAsync(
                    "helpers/metafields/relations"
                    , new FormUrlEncodedContent(parameters.ToArray())).Result;
                response.EnsureSuccessStatusCode();
                var result = response.Content.ReadAsStringAsync().Result;

                var header = _serializer.Deserialize<HeaderDto<MetafieldMapDto>>(result);

                return header.data;
            }
            catch (Exception) { }
            return null;
        }

        
        

        



        
    }
}
