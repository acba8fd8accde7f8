/*
 * User name and password, serialised by Json.NET under the keys UserName and Password.
 */
using Newtonsoft.Json;

namespace SelteTec.Data.API
{
    public class UserCredentials
    {
        [JsonProperty("UserName")]
        public string UserName { get; set; }
        [JsonProperty("Password")]
        public string Password { get; set; }
    }
}
