/*
 * Login pipeline: TokenProviderFactory turns credentials into a TokenDataProvider aimed at the
 * authenticate endpoint from application info. Each TokenDataProvider.Provide call sends a fresh
 * form POST and parses the token, with nothing cached. AuthenticationHeaderValueProvider calls it
 * on every Provide and turns the TokenData into an Authorization header, so each header it returns
 * costs one login request.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO;

namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.Providers.Tokens
{
    public class TokenProviderFactory : CommonInterfaces.IValueProvider<CredentialsDto, CommonInterfaces.IProvider<TokenData>>
    {
        private ISerializer _responseSerializer;

        public TokenProviderFactory(ISerializer responseSerializer)
        {
            _responseSerializer = responseSerializer;
        }
        public CommonInterfaces.IProvider<TokenData> Provide(CredentialsDto creds)
        {
            // The endpoint comes from application info, not from the base URI given to
            // Api.Authenticate.
            return new TokenDataProvider(creds, _responseSerializer, AppInfo.ApplicationInfo.VendorInfoManager.GetInfinityClassifierWebUrl());
        }
    }

    public class TokenDataProvider : CommonInterfaces.IProvider<TokenData>
    {
        
        private string _endPoint;
        private HttpClient _client;
        private ISerializer _responseSerializer;

        private CredentialsDto _creds;

        public TokenDataProvider(CredentialsDto creds, ISerializer responseSerializer, string endPoint)
        {
            _creds = creds;
            _responseSerializer = responseSerializer;
            _endPoint = endPoint + "/api/authenticate";
            _client = new HttpClient();
            _client.BaseAddress = new Uri(_endPoint);
        }
        
        public TokenData Provide()
        {
            string appKeys = "YOUR_APP_AUTH_TOKEN";
            // Posts three form fields: the application key, email and password.
            var response = _client.PostAsync("authenticate",
                new FormUrlEncodedContent(new[]
                {
                    
                    new KeyValuePair<string, string>("pelvodor_auth_token", $@"{appKeys}"),
                    new KeyValuePair<string, string>("email", $@"{_creds.Email}"),
                    new KeyValuePair<string, string>("password", $@"{_creds.Pass}")
                })).Result;            
            var content = response.Content.ReadAsStringAsync().Result;
            // A non-success status throws HttpRequestException here, and the body already read is
            // discarded.
            response.EnsureSuccessStatusCode();
                        
            return _responseSerializer.Deserialize<TokenData>(content);
        }
    }
    public class AuthenticationHeaderValueProvider : CommonInterfaces.IProvider<AuthenticationHeaderValue>
    {
        public CommonInterfaces.IProvider<TokenData> _tokenDataProvider;

        public AuthenticationHeaderValueProvider(CommonInterfaces.IProvider<TokenData> tokenDataProvider)
        {
            _tokenDataProvider = tokenDataProvider;
        }

        public AuthenticationHeaderValue Provide()
        {
            var authToJsonValue = _tokenDataProvider.Provide();

            // TokenType "Bearer" and Token "abc" give "Bearer abc". A missing or empty token_type
            // makes the constructor throw.
            return new AuthenticationHeaderValue(authToJsonValue.TokenType, authToJsonValue.Token);
        }        
    }
}
