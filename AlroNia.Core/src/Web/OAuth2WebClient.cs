/*
 * Sends JSON POST and GET requests to an admin API with an OAuth2 bearer token obtained by a
 * client credentials grant. Each request first fetches a token if the current one has under five
 * minutes left, then runs. A 401 marks the token expired, which triggers one more token fetch and
 * one retry. The token is instance state, replaced on each fetch and read by every request.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using AlroNia.Core.Configuration;
using Flurl;
using Flurl.Http;
using AlroNia.Core.Helpers;

namespace AlroNia.Core.Web
{
    public class OAuth2WebClient
    {
        private readonly string _baseUrl;
        private readonly string _clientId;

        private BearerToken _bearerToken;

        public OAuth2WebClient(string baseUrl, string clientId)
        {
            _baseUrl = baseUrl;
            _clientId = clientId;
            // Starts expired so that the first request fetches a token.
            _bearerToken = new BearerToken();
        }

        public OAuth2WebClient()
            : this(ConfigurationManager.Current.BaseAdminApiUrl, ConfigurationManager.Current.AdminClientId)
        { }

        public async Task<HttpResponseMessage> Post(object jsonBody, params string[] urlSegments)
        {
            var url = _baseUrl.AppendPathSegments(urlSegments);

            // The lambda reads _bearerToken each time it runs, so a retry sends the refreshed
            // token.
            return await makeAuthenticatedRequestAsync(() => 
                url.WithOAuthBearerToken(_bearerToken.AccessToken).PostJsonAsync(jsonBody));
        }

        public async Task<string> Get(bool includeContent, params string[] urlSegments)
        {
            var url = _baseUrl.AppendPathSegments(urlSegments);
            url.SetQueryParam("includeContent", includeContent);
            
            return await makeAuthenticatedRequestAsync(() => 
                url.WithOAuthBearerToken(_bearerToken.AccessToken).GetStringAsync());
        }

        public async Task<T> Get<T>(bool includeContent, params string[] urlSegments) 
        {
            var json = await Get(includeContent, urlSegments);
            return Parser.Parse<T>(json);
        }

        private async Task<T> makeAuthenticatedRequestAsync<T>(Func<Task<T>> webRequestAsync)
        {
            #region retrieveBearerToken

            var result = default(T);
            await getBearerTokenAsync(_clientId);

            #endregion

            #region makeRequest
            try
            {
                result = await webRequestAsync();
            }
            catch (FlurlHttpException e)
            {
                // On a 401 the token is marked expired instead of the error being handled here, so
                // the block below retries. Other HTTP errors go to the shared handler, and result
                // stays default.
                if (e.Call.HttpStatus == System.Net.HttpStatusCode.Unauthorized)
                    _bearerToken.ForceTokenExpiration();
                else
                    ExceptionHandlers.HandleFlurlHttpException(e);
            }
            #endregion

            #region http 401 message; refresh bearer token and retry request once again

            // This is also true if the token lapsed during the call. The retry is not wrapped in a
            // try, so a second failure reaches the caller.
            if (_bearerToken.IsExpired())
            {
                await getBearerTokenAsync(_clientId);
                result = await webRequestAsync();
            }
            #endregion

            return result;
        }

        private async Task getBearerTokenAsync(string clientId)
        {
            // Fetching only when under five minutes remain lets requests reuse one token. A fetch
            // that fails leaves the previous token in place.
            if (_bearerToken.ShouldRefresh())
            {
                var url = _baseUrl.AppendPathSegments("token");
                var postData = new
                               {
                                   grant_type = "client_credentials",
                                   client_id = clientId
                               };
                try
                {
                    _bearerToken = await url.PostUrlEncodedAsync(postData).ReceiveJson<BearerToken>();
                }
                catch (FlurlHttpException e)
                {
                    ExceptionHandlers.HandleFlurlHttpException(e);
                }
            }
        }
    }
}
