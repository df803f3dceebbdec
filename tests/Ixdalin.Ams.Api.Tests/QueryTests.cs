/*
 * Calls the API's query endpoints with an integration-client token and checks the JSON replies
 * against the sample data that StandIn.Program's engine answers over the bus. Each test covers one
 * resource: event types, events, state types or states. It checks query-string filters, fetching
 * by id, and a 404 for ids of non-integration items. Replies are read as JsonElement and reduced
 * to id lists by Ids, so the assertions also fix the order of items.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Ixdalin.Ams.Api.Application.Services.Events;
using Ixdalin.Ams.Api.Models.Events;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Ixdalin.Ams.Api.Tests
{
    /// <summary>The four query jobs, answered over the bus by the stand-in engine's sample data.</summary>
    [Collection(nameof(ApiCollection))]
    public class QueryTests
    {
        private readonly ApiFixture _api;

        public QueryTests(ApiFixture api) => _api = api;

        /// <summary>
        /// Returns the named id property of each item in the named array, in reply order;
        /// GetProperty throws KeyNotFoundException if a property is missing.
        /// </summary>
        private static string[] Ids(JsonElement response, string list, string id = "id") =>
            response.GetProperty(list).EnumerateArray().Select(item => item.GetProperty(id).GetString()).ToArray();

        [Fact]
        public async Task EventTypes_FilteredByCategory_AndById_OnlyIntegrationTypes()
        {
            var client = await _api.ClientAsync();

            // The category is passed as the text EventCategories.Alarm, and only the one alarm
            // type comes back.
            var alarms = await client.GetFromJsonAsync<JsonElement>("api/eventtypes?Category=EventCategories.Alarm");
            Assert.Equal(new[] { "event-door-open-too-long" }, Ids(alarms, "eventTypes"));
            var all = await client.GetFromJsonAsync<JsonElement>("api/eventtypes");
            // Non-integration event types are absent from the unfiltered list too, and fetching
            // one by id below gives 404.
            Assert.DoesNotContain("event-maintenance", Ids(all, "eventTypes"));

            var denied = await client.GetFromJsonAsync<JsonElement>("api/eventtypes/event-access-denied");
            Assert.Equal("Access denied", denied.GetProperty("name").GetString());
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/eventtypes/event-maintenance")).StatusCode);
        }

        [Fact]
        public async Task Events_FilteredByDeviceAndCreatedRange_PagedByCursor()
        {
            var client = await _api.ClientAsync();

            // With Limit 2 over three matching events, the first page returns two events and a
            // cursor. The second page returns the last event with a null nextCursor, which ends
            // the paging.
            var firstPage = await client.GetFromJsonAsync<JsonElement>("api/events?DeviceId=door-main&Limit=2");
            Assert.Equal(new[] { "event-1", "event-3" }, Ids(firstPage, "acsEvents"));
            // expirationTime must be serialized as ISO 8601 text with an explicit offset.
            Assert.Equal("2026-12-31T00:00:00+00:00", firstPage.GetProperty("acsEvents")[0].GetProperty("expirationTime").GetString());
            var cursor = firstPage.GetProperty("nextCursor").GetString();
            var secondPage = await client.GetFromJsonAsync<JsonElement>($"api/events?DeviceId=door-main&Limit=2&Cursor={cursor}");
            Assert.Equal(new[] { "event-4" }, Ids(secondPage, "acsEvents"));
            Assert.Equal(JsonValueKind.Null, secondPage.GetProperty("nextCursor").ValueKind);

            // The created range alone, with no DeviceId, returns that range's events from any
            // device.
            var secondDay = await client.GetFromJsonAsync<JsonElement>("api/events?CreatedFrom=2026-12-02T00:00:00Z&CreatedUntil=2026-12-02T13:00:00Z");
            Assert.Equal(new[] { "event-3", "event-4" }, Ids(secondDay, "acsEvents"));

            // An existing device that is not an integration device gives an empty list, not a 404.
            var nonIntegrationDevice = await client.GetFromJsonAsync<JsonElement>("api/events?DeviceId=door-server-room");
            Assert.Empty(Ids(nonIntegrationDevice, "acsEvents"));

            // Calls IEventsProvider from a DI scope, without HTTP. An empty DeviceId acts as no
            // filter, so all five sample events come back.
            using var scope = _api.Factory.Services.CreateScope();
            var emptyDeviceId = new AcsEventDomainQuery { DeviceId = "" };
            var noDeviceFilter = await scope.ServiceProvider.GetRequiredService<IEventsProvider>().QueryAsync(emptyDeviceId, new UserContext());
            Assert.Equal(5, noDeviceFilter.AcsEvents.Count);
        }

        [Fact]
        public async Task StateTypes_OnlyIntegrationTypes_AndById()
        {
            var client = await _api.ClientAsync();

            var all = await client.GetFromJsonAsync<JsonElement>("api/statetypes");
            // Assert.Equal on the arrays also fixes the order in which the types are listed.
            Assert.Equal(new[] { "state-door", "state-connection" }, Ids(all, "stateTypes"));
            var door = await client.GetFromJsonAsync<JsonElement>("api/statetypes/state-door");
            Assert.Equal(new[] { "door-open", "door-closed" }, Ids(door, "stateValueTypes"));
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/statetypes/state-firmware")).StatusCode);
        }

        [Fact]
        public async Task States_ByType_AndBySource_OnlyIntegrationEntities()
        {
            var client = await _api.ClientAsync();

            var connections = await client.GetFromJsonAsync<JsonElement>("api/states?TypeId=state-connection");
            // Filtering by type keeps only integration sources; door-server-room is left out.
            Assert.Equal(new[] { "door-main", "reader-main" }, Ids(connections, "states", "sourceId"));

            // Fetching by source returns a bare JSON array of that source's states. A
            // non-integration source gives 404.
            var door = await client.GetFromJsonAsync<JsonElement>("api/states/door-main");
            Assert.Equal(new[] { "state-door", "state-connection" }, door.EnumerateArray().Select(s => s.GetProperty("typeId").GetString()));
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/states/door-server-room")).StatusCode);
        }
    }
}
