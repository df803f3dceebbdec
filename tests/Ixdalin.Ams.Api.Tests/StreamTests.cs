/*
 * Connects to the eventstream and statestream hubs with integration-client tokens, publishes
 * messages on the bus through StandIn.Program, and waits for what SignalR delivers. Samples come
 * from the samples folder beside the test binaries. Ad hoc JSON goes through a temporary file,
 * because PublishAsync takes a file path. A third test sends a version request over the bus and
 * compares the reply with Startup's assembly version.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;

namespace Ixdalin.Ams.Api.Tests
{
    /// <summary>Facts on the bus reaching SignalR clients, and the version answer on the bus.</summary>
    [Collection(nameof(ApiCollection))]
    public class StreamTests
    {
        /// <summary>
        /// Upper bound on each wait for bus delivery, so a missing message fails the test instead
        /// of hanging it.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);
        private readonly ApiFixture _api;

        public StreamTests(ApiFixture api) => _api = api;

        private Task PublishSampleAsync(string sample) =>
            StandIn.Program.PublishAsync(_api.BrokerSettings, Path.Combine(AppContext.BaseDirectory, "samples", sample));

        private async Task PublishAsync(string json)
        {
            // PublishAsync reads a file path, so the JSON is written to a temporary file first.
            var file = Path.GetTempFileName();
            await File.WriteAllTextAsync(file, json);
            await StandIn.Program.PublishAsync(_api.BrokerSettings, file);
            File.Delete(file);
        }

        [Fact]
        public async Task EventStream_IntegrationEventArrivesAsOnEvent_MaskedWhereDivisionsAreNotGranted()
        {
            await using var connection = await _api.ConnectAsync("eventstream");
            // TrySetResult keeps the first event and ignores any later ones without throwing.
            var received = new TaskCompletionSource<JsonElement>();
            // The handler is registered before publishing, so an event that arrives right after
            // the publish is not missed.
            connection.On<JsonElement>("OnEvent", e => received.TrySetResult(e));

            await PublishSampleAsync("event-created.json");
            var acsEvent = await received.Task.WaitAsync(Wait);

            Assert.Equal("event-live-1", acsEvent.GetProperty("id").GetString());
            Assert.Equal("card-1002", acsEvent.GetProperty("credentialId").GetString());
            // The holder's last name is masked, in the field and in the text, while the credential
            // id and number stay visible, so masking applies per part of the event, not to the
            // whole event.
            Assert.Equal("XXXXXXXXXXXXXXXX", acsEvent.GetProperty("credentialHolderLastName").GetString());
            Assert.Equal("Access granted to XXXXXXXXXXXXXXXX XXXXXXXXXXXXXXXX with card 1002 at Main entrance door",
                acsEvent.GetProperty("displayText").GetString());
        }

        [Fact]
        public async Task StateStream_ChangeOfIntegrationEntityInGrantedDivisionArrivesAsOnStateChanged_OthersDoNot()
        {
            await using var connection = await _api.ConnectAsync("statestream");
            var received = new BlockingCollection<JsonElement>();
            connection.On<JsonElement>("OnStateChanged", state => received.Add(state));

            // Neither of these two messages may reach the client. The first is for door-main in
            // division-c; the second is for door-server-room, which the query tests show is not an
            // integration entity.
            await PublishAsync("""{ "Entity": { "EntityId": "door-main", "EntityDivisionId": "division-c" }, "StateValue": { "TypeId": "state-door", "Value": "door-closed" } }""");
            await PublishAsync("""{ "Entity": { "EntityId": "door-server-room", "EntityDivisionId": "division-a" }, "StateValue": { "TypeId": "state-door", "Value": "door-closed" } }""");
            await PublishSampleAsync("state-changed.json");

            // The first state taken must be the sample's, so the two earlier messages were dropped
            // rather than delivered ahead of it; the two quiet seconds afterwards show nothing
            // else follows.
            Assert.True(received.TryTake(out var state, Wait));
            Assert.Equal("door-main", state.GetProperty("sourceId").GetString());
            Assert.Equal("door-open", state.GetProperty("value").GetString());
            Assert.False(received.TryTake(out _, TimeSpan.FromSeconds(2)));
        }

        [Fact]
        public async Task VersionCommand_IsAnsweredWithTheApisVersionFact()
        {
            // Sends the version command on the bus and waits up to Wait for the reply fact.
            var fact = await StandIn.Program.RequestVersionAsync(_api.BrokerSettings, Wait);

            // IsApi must mark the reply as coming from the API.
            Assert.True(fact.IsApi);
            Assert.Equal(typeof(Startup).Assembly.GetName().Version.ToString(), fact.Version);
        }
    }
}
