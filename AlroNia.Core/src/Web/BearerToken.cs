/*
 * Holds an OAuth2 bearer token read from JSON and tests its UTC expiry. A new instance starts
 * already expired, so the first check always asks for a fresh token.
 */
using Newtonsoft.Json;

namespace AlroNia.Core.Web
{
    public class BearerToken
    {
        public BearerToken()
        {
            ForceTokenExpiration();
        }

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        [JsonProperty("expires_in")]
        public long ExpiresIn { get; set; }

        [JsonProperty("userName")]
        public string UserName { get; set; }

        /// <summary>
        /// UTC for .issued
        /// </summary>
        [JsonProperty(".issued")]
        public System.DateTime IssuedDateTime { get; set; }

        /// <summary>
        /// UTC for .expires
        /// </summary>
        [JsonProperty(".expires")]
        public System.DateTime ExpiresDateTime { get; set; }

        public void ForceTokenExpiration()
        {
            // Moving expiry nine hours into the past makes both IsExpired and ShouldRefresh return
            // true until a real token replaces this one.
            ExpiresDateTime = System.DateTime.UtcNow - System.TimeSpan.FromHours(9);
        }

        public bool IsExpired()
        {
            return System.DateTime.UtcNow > ExpiresDateTime;
        }

        public bool ShouldRefresh()
        {
            // For example, an expiry 3 minutes ahead gives 3, which is under 5, so refresh is due
            // early. A past expiry gives a negative value, which is also under 5.
            var minutes = (ExpiresDateTime - System.DateTime.UtcNow).TotalMinutes;

            return (minutes < 5);
        }
    }
}
