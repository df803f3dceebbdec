/*
 * Starts StandIn.Program's app on Authority, then builds the API through
 * WebApplicationFactory<Startup> with its authority URL taken from an environment variable. Both
 * are shared by every test class in ApiCollection. InitializeAsync must run before any other
 * member, and it starts the sign-in app first because the API is pointed at it. Tokens come from
 * that app's token endpoint by client credentials, and HTTP and SignalR clients are wired into the
 * in-memory test server. DisposeAsync stops the API first and the sign-in app after it.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Ixdalin.MessageBroker.Integration.Options;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;

namespace Ixdalin.Ams.Api.Tests
{
    /// <summary>
    /// The stand-in program (sign-in service and engine) on a port of its own, and the API as
    /// Program.CreateHostBuilder builds it, pointed at that sign-in service; both on the local RabbitMQ.
    /// </summary>
    public sealed class ApiFixture : IAsyncLifetime
    {
        /// <summary>
        /// Used both as the address the sign-in app listens on and as the issuer it writes into
        /// tokens, so the API's authority and the token issuer agree.
        /// </summary>
        public const string Authority = "http://localhost:5091";
        public const string IntegrationClient = "integration-client";
        public const string PlainClient = "plain-client";

        private WebApplication _standIn;

        public WebApplicationFactory<Startup> Factory { get; private set; }

        /// <summary>
        /// A default MessageBrokerSettings; tests hand it to StandIn.Program when they publish to
        /// or request over the bus.
        /// </summary>
        public MessageBrokerSettings BrokerSettings { get; } = new MessageBrokerSettings();

        public async Task InitializeAsync()
        {
            _standIn = StandIn.Program.CreateApp(new[] { $"--Urls={Authority}", $"--SignIn:Issuer={Authority}" });
            await _standIn.StartAsync();
            // Must be set before the factory builds its host so that configuration reads it. In
            // .NET configuration the double underscore maps to AmsApiOptions:AuthorityUrl, and a
            // trailing slash is appended to the address.
            Environment.SetEnvironmentVariable("AmsApiOptions__AuthorityUrl", Authority + "/");
            Factory = new WebApplicationFactory<Startup>();
            // Creating and disposing one client makes the factory build and start the host now,
            // not on a test's first request.
            Factory.CreateClient().Dispose();
        }

        public async Task<string> TokenAsync(string clientId)
        {
            using var http = new HttpClient();
            // Any client id other than IntegrationClient gets the plain client's secret.
            var secret = clientId == IntegrationClient ? "integration-secret" : "plain-secret";
            var response = await http.PostAsync(Authority + "/connect/token", new FormUrlEncodedContent(new[]
            {
                new System.Collections.Generic.KeyValuePair<string, string>("grant_type", "client_credentials"),
                new System.Collections.Generic.KeyValuePair<string, string>("client_id", clientId),
                new System.Collections.Generic.KeyValuePair<string, string>("client_secret", secret),
            }));
            response.EnsureSuccessStatusCode();
            // A non-success status throws at EnsureSuccessStatusCode before the JSON is read for
            // access_token.
            return (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("access_token").GetString();
        }

        /// <summary>A client of the API holding a token of the given stand-in client, or none.</summary>
        public async Task<HttpClient> ClientAsync(string clientId = IntegrationClient)
        {
            var client = Factory.CreateClient();
            // A null client id yields a client without an Authorization header, which the tests
            // use for anonymous requests.
            if (clientId != null)
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await TokenAsync(clientId));
            }

            return client;
        }

        /// <summary>A SignalR connection to the given hub, with an integration-client token.</summary>
        public async Task<HubConnection> ConnectAsync(string hub)
        {
            // Fetched once; the provider returns this same token for every request the connection
            // makes.
            var token = await TokenAsync(IntegrationClient);
            var connection = new HubConnectionBuilder()
                .WithUrl(new Uri(Factory.Server.BaseAddress, hub), options =>
                {
                    // Sends SignalR's HTTP traffic into the in-memory test server, which has no
                    // network listener.
                    options.HttpMessageHandlerFactory = _ => Factory.Server.CreateHandler();
                    options.AccessTokenProvider = () => Task.FromResult(token);
                    // Long polling needs only plain HTTP requests, which the handler above can
                    // carry.
                    options.Transports = HttpTransportType.LongPolling;
                })
                .Build();
            await connection.StartAsync();
            return connection;
        }

        public async Task DisposeAsync()
        {
            await Factory.DisposeAsync();
            await _standIn.StopAsync();
            await _standIn.DisposeAsync();
        }
    }

    /// <summary>
    /// Test classes marked with this collection share one ApiFixture, so the sign-in app and API
    /// start once, and xUnit runs those classes one after another.
    /// </summary>
    [CollectionDefinition(nameof(ApiCollection))]
    public class ApiCollection : ICollectionFixture<ApiFixture>
    {
    }
}
