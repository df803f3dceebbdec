/*
 * Checks the version and permission endpoints, how the API treats callers with an integration
 * token, a plain token or no token, and the Swagger document. Clients come from ApiFixture with
 * the token of the named client, or without one.
 */
using System.Linq;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace Ixdalin.Ams.Api.Tests
{
    /// <summary>Version, permissions, sign-in rules and the API document.</summary>
    [Collection(nameof(ApiCollection))]
    public class ServiceTests
    {
        private readonly ApiFixture _api;

        public ServiceTests(ApiFixture api) => _api = api;

        [Fact]
        public async Task Version_GivesAssemblyVersionAndSupportedApiVersions()
        {
            var client = await _api.ClientAsync();
            var version = await client.GetFromJsonAsync<JsonElement>("api/version");

            // The reported version must equal Startup's assembly version as text, so it follows
            // the build.
            Assert.Equal(typeof(Startup).Assembly.GetName().Version.ToString(), version.GetProperty("assemblyVersion").GetString());
            Assert.Contains("1.0", version.GetProperty("supportedVersions").EnumerateArray().Select(v => v.GetString()));
        }

        [Fact]
        public async Task Permissions_GiveTheSixPermissionNames()
        {
            var client = await _api.ClientAsync();
            var permissions = await client.GetFromJsonAsync<string[]>("api/permissions");

            // Assert.Equal on arrays compares element by element, so the order of the names is
            // part of the contract.
            Assert.Equal(new[] { "API", "Door", "Reader", "Controller", "SpecialDoor", "DipDop" }, permissions);
        }

        [Fact]
        public async Task SignIn_NoTokenIs401_TokenWithoutIntegrationClaimIs403ButMayReadVersion()
        {
            // Without a token both endpoints answer 401, version included.
            var anonymous = await _api.ClientAsync(null);
            Assert.Equal(HttpStatusCode.Unauthorized, (await anonymous.GetAsync("api/version")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await anonymous.GetAsync("api/permissions")).StatusCode);

            // A plain-client token is accepted but lacks access: permissions and events answer
            // 403, while version answers 200, so version needs only a signed-in caller.
            var plain = await _api.ClientAsync(ApiFixture.PlainClient);
            Assert.Equal(HttpStatusCode.Forbidden, (await plain.GetAsync("api/permissions")).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await plain.GetAsync("api/events")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await plain.GetAsync("api/version")).StatusCode);
        }

        [Fact]
        public async Task SwaggerDocument_IsSwagger2WithEveryControllersRoutes()
        {
            // Fetched without a token, so the document is served to anonymous callers.
            var client = await _api.ClientAsync(null);
            var document = await client.GetFromJsonAsync<JsonElement>("swagger/v1/swagger.json");

            Assert.Equal("2.0", document.GetProperty("swagger").GetString());
            // Paths are lowercased before matching, so a template such as {sourceId} matches the
            // list's {sourceid}.
            var paths = document.GetProperty("paths").EnumerateObject().Select(p => p.Name.ToLowerInvariant()).ToList();
            foreach (var route in new[] { "/api/version", "/api/permissions", "/api/eventtypes", "/api/eventtypes/{id}", "/api/events",
                         "/api/statetypes", "/api/statetypes/{id}", "/api/states", "/api/states/{sourceid}" })
            {
                Assert.Contains(route, paths);
            }
        }
    }
}
