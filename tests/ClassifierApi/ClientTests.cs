/*
 * Checks the classifier service client against JSON samples and a one-shot local HTTP server. The
 * first two tests feed fixed JSON through the Newtonsoft serializer into the header, segment,
 * classifier, class, metafield and error DTOs, and they pin how wire codes map to enum values. The
 * sign-in tests start a listener with ServeOneSignIn and point a TokenDataProvider at its address.
 * They then read back the request the listener captured to check the method, path and form fields,
 * or they check the exception thrown on a refused sign-in.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Web;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.Providers.Tokens;
using Xunit;

namespace LANTAVIA.Tests.ClassifierApi
{
    public class ClientTests
    {
        private readonly ISerializer _serializer = new NewtonsoftJsonSerializer();

        [Fact]
        public void ServiceResponses_ParseIntoHeaderDtos()
        {
            // The payload wraps its items in a data array beside an errors field, and only data is
            // read here.
            var segments = _serializer.Deserialize<HeaderDto<SegmentDto>>(
                "{\"errors\":null,\"data\":[{\"id\":1,\"uuid\":\"19ed\",\"code\":\"BIM.NL\",\"title\":\"Utility\",\"role\":\"basis\"}]}").data;
            Assert.Equal("19ed", segments.Single().UUID);

            var classifiers = _serializer.Deserialize<HeaderDto<ClassifierDto>>(
                "{\"data\":[{\"id\":30,\"version\":\"v1.0.6\",\"code\":\"ROOMS\",\"title\":\"Rooms\",\"locales\":[\"nl\"]}]}").data;
            Assert.Equal(30, classifiers.Single().Id);
            // The test expects Locales to stay null even though the sample carries a locales
            // array.
            Assert.Null(classifiers.Single().Locales);

            var classes = _serializer.Deserialize<HeaderDto<ClassDto>>(
                "{\"data\":[{\"id\":5,\"classifier_id\":30,\"table_id\":7,\"code\":\"21\",\"full_code\":\"21\",\"title\":\"Walls\"," +
                "\"children\":[{\"id\":6,\"parent_id\":5,\"classifier_id\":30,\"table_id\":7,\"code\":\".1\",\"full_code\":\"21.1\",\"title\":\"Outer walls\"," +
                "\"metafields\":[{\"key\":\"k\",\"uid\":\"u-1\",\"name\":\"Link\",\"type\":2,\"value\":{\"url\":\"http://localhost/a\",\"title\":\"A\"}}]}]}]}").data;
            var child = classes.Single().Children.Single();
            Assert.Equal("21.1", child.FullCode);
            // ConfigGUID is built from the child's fields joined with dashes: classifier_id 30,
            // table_id 7, id 6 and full_code "21.1" give "30-7-6-21.1".
            Assert.Equal("30-7-6-21.1", child.ConfigGUID);
            // Wire type 2 maps to Url, and the value object with url and title has to deserialize
            // without throwing for the test to reach this line.
            Assert.Equal(TableMetafieldType.Url, child.Metafields.Single().MetafieldType);

            // Errors arrives as an object keyed by field name, and the DTO exposes it as one entry
            // that contains the "required" message.
            var error = _serializer.Deserialize<ErrorDto>("{\"message\":\"Invalid\",\"errors\":{\"email\":[\"required\"]}}");
            Assert.Contains("required", error.Errors.Single());
        }

        /// <summary>
        /// Codes 1 to 4 map to their own types, while 9 lies outside that range and falls back to
        /// Textfield.
        /// </summary>
        [Theory]
        [InlineData(1, TableMetafieldType.Textfield)]
        [InlineData(2, TableMetafieldType.Url)]
        [InlineData(3, TableMetafieldType.Image)]
        [InlineData(4, TableMetafieldType.Map)]
        [InlineData(9, TableMetafieldType.Textfield)]
        public void MetafieldDto_MapsWireCodes(int code, TableMetafieldType expected)
        {
            Assert.Equal(expected, new MetafieldDto { Type = code }.MetafieldType);
        }

        /// <summary>
        /// Binding port 0 lets the operating system choose a free loopback port, and the listener
        /// is stopped at once so that HttpListener can take that port.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The HttpListener is started under /api/ before the method returns, so it is already
        /// listening when the client's request arrives. The background task serves exactly one
        /// request, answers with the given status and body, and closes the listener in finally. Its
        /// result is the method, the path, a '?' and the raw request body, which the tests split
        /// and parse as a form.
        /// </summary>
        private static (string endPoint, Task<string> form) ServeOneSignIn(int status, string body)
        {
            var endPoint = "http://127.0.0.1:" + FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add(endPoint + "/api/");
            listener.Start();
            var form = Task.Run(() =>
            {
                try
                {
                    // GetContext blocks until the single request arrives, so the task does not
                    // finish until a client calls.
                    var context = listener.GetContext();
                    string received;
                    using (var reader = new StreamReader(context.Request.InputStream))
                        received = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + "?" + reader.ReadToEnd();
                    context.Response.StatusCode = status;
                    using (var writer = new StreamWriter(context.Response.OutputStream))
                        writer.Write(body);
                    return received;
                }
                finally
                {
                    listener.Close();
                }
            });
            return (endPoint, form);
        }

        [Fact]
        public void SignIn_PostsTheCredentials_AndBuildsTheBearerHeader()
        {
            var (endPoint, form) = ServeOneSignIn(200, "{\"token_type\":\"Bearer\",\"access_token\":\"abc\"}");
            // The password contains '&', so the form fields must be encoded: a raw '&' would split
            // the password into two fields when the form is parsed.
            var tokens = new TokenDataProvider(new CredentialsDto("me@localhost", "p&ss"), _serializer, endPoint);

            // Provide obtains the token through the TokenDataProvider, which sends the POST to the
            // listener. The header is token_type and access_token joined by a space.
            var header = new AuthenticationHeaderValueProvider(tokens).Provide();

            Assert.Equal("Bearer abc", header.ToString());
            var request = form.Result.Split('?');
            Assert.Equal("POST /api/authenticate", request[0]);
            var fields = HttpUtility.ParseQueryString(request[1]);
            Assert.Equal("me@localhost", fields["email"]);
            Assert.Equal("p&ss", fields["password"]);
            // Besides the credentials, the form must carry a non-empty pelvodor_auth_token field,
            // but its value is not checked.
            Assert.False(string.IsNullOrEmpty(fields["pelvodor_auth_token"]));
        }

        [Fact]
        public void SignIn_Refused_Throws()
        {
            var (endPoint, form) = ServeOneSignIn(401, "{\"errors\":\"invalid\"}");
            var tokens = new TokenDataProvider(new CredentialsDto("me@localhost", "wrong"), _serializer, endPoint);

            // The 401 status must surface from Provide as an HttpRequestException.
            Assert.Throws<HttpRequestException>(() => tokens.Provide());
            // Waiting on the server task ensures the listener has answered and closed before the
            // test ends.
            form.Wait();
        }
    }
}
