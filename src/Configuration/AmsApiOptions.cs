/*
 * Holds the API's settings, with default values for two service addresses and a cache lifetime.
 */
namespace Ixdalin.Ams.Api.Configuration
{
    public class AmsApiOptions
    {
        public string AuthorityUrl { get; set; } = "https://localhost:44333";
        public string AccessApiUrl { get; set; } = "https://localhost:44347";
        public int CacheExpireTime { get; set; } = 300;
    }
}
