// Stand-in for the access control engine on the bus (not rebuilt): answers the API's requests from
// a JSON data file, filtering by every field a request carries and paging by cursor (an offset)
// and limit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Areas;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Devices;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Events;
using Ixdalin.MessageBroker.Contracts.RequestResponse.EventTypes;
using Ixdalin.MessageBroker.Contracts.RequestResponse.States;
using Ixdalin.MessageBroker.Contracts.RequestResponse.StateTypes;
using MassTransit;

namespace Ixdalin.StandIn
{
    public class DeviceRecord : DeviceInfo
    {
        /// <summary>Whether the device takes part in the integration.</summary>
        public bool Integration { get; set; }
    }

    public class EngineData
    {
        public List<Area> Areas { get; set; } = new List<Area>();
        public List<DeviceRecord> Devices { get; set; } = new List<DeviceRecord>();
        public List<EventTypeInfo> EventTypes { get; set; } = new List<EventTypeInfo>();
        public List<AmsEvent> Events { get; set; } = new List<AmsEvent>();
        public List<StateTypeInfo> StateTypes { get; set; } = new List<StateTypeInfo>();
        public List<EntityState> States { get; set; } = new List<EntityState>();

        public static EngineData Load(string path) =>
            JsonSerializer.Deserialize<EngineData>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
    }

    public class EngineConsumer :
        IConsumer<IAreasRequest>,
        IConsumer<IDevicesRequest>,
        IConsumer<IEventTypesRequest>,
        IConsumer<IEventsIntegrationRequest>,
        IConsumer<IStateTypesRequest>,
        IConsumer<IStatesRequest>
    {
        private const string DomainId = "ACE";
        private const int DefaultLimit = 100;
        private readonly EngineData _data;

        public EngineConsumer(EngineData data)
        {
            _data = data;
        }

        public Task Consume(ConsumeContext<IAreasRequest> context)
        {
            var request = context.Message;
            var areas = _data.Areas.Where(a => request.DomainId == DomainId
                && Matches(request.AreaId, a.Id) && Matches(request.AreaTypeId, a.AreaTypeId));
            var (page, paging) = Page(areas, request.PagingRequest);
            return context.RespondAsync<IAreasResponse>(new { Areas = page, PagingResponse = paging });
        }

        public Task Consume(ConsumeContext<IDevicesRequest> context)
        {
            var request = context.Message;
            var devices = _data.Devices.Where(d => request.DomainId == DomainId
                && Matches(request.DeviceId, d.Id) && Matches(request.DeviceName, d.Name) && Matches(request.DeviceTypeId, d.DeviceTypeId)
                && (request.OnlyIntegration != true || d.Integration));
            var (page, paging) = Page(devices, request.PagingRequest);
            return context.RespondAsync<IDevicesResponse>(new { Devices = page, PagingResponse = paging });
        }

        public Task Consume(ConsumeContext<IEventTypesRequest> context)
        {
            var request = context.Message;
            var eventTypes = _data.EventTypes.Where(t => request.DomainId == DomainId
                && Matches(request.EventTypeId, t.Id) && Matches(request.Name, t.Name)
                && Contains(request.Category, t.Categories) && Contains(request.Tag, t.Tags));
            var (page, paging) = Page(eventTypes, request.PagingRequest);
            return context.RespondAsync<IEventTypesResponse>(new { EventTypes = page, PagingResponse = paging });
        }

        public Task Consume(ConsumeContext<IEventsIntegrationRequest> context)
        {
            var request = context.Message;
            var events = _data.Events.Where(e => (request.DeviceId == null || request.DeviceId.Count == 0 || request.DeviceId.Contains(e.DeviceId))
                && Matches(request.CredentialHolderId, e.CredentialHolderId) && Matches(request.CredentialId, e.CredentialId)
                && (request.CreatedFrom == null || e.CreationTime >= request.CreatedFrom)
                && (request.CreatedUntil == null || e.CreationTime <= request.CreatedUntil));
            var (page, paging) = Page(events, request.PagingRequest);
            return context.RespondAsync<IEventsResponse>(new { Events = page, PagingResponse = paging });
        }

        public Task Consume(ConsumeContext<IStateTypesRequest> context)
        {
            var request = context.Message;
            var stateTypes = _data.StateTypes.Where(t => Matches(request.Id, t.Id) && Matches(request.Name, t.Name)
                && Contains(request.Category, t.Categories) && Contains(request.Tag, t.Tags));
            var (page, paging) = Page(stateTypes, request.PagingRequest);
            return context.RespondAsync<IStateTypesResponse>(new { StateTypes = page, PagingResponse = paging });
        }

        public Task Consume(ConsumeContext<IStatesRequest> context)
        {
            var request = context.Message;
            // Integration entities are the areas and the integration devices.
            var states = _data.States.Where(s => (request.EntityIds == null || request.EntityIds.Count == 0 || request.EntityIds.Contains(s.Entity.EntityId))
                && (request.StateTypeIds == null || request.StateTypeIds.Count == 0 || request.StateTypeIds.Contains(s.StateValue.TypeId))
                && (!request.IntegrationOnly || _data.Areas.Any(a => a.Id == s.Entity.EntityId) || _data.Devices.Any(d => d.Integration && d.Id == s.Entity.EntityId)));
            var (page, paging) = Page(states, request.PagingRequest);
            return context.RespondAsync<IStatesResponse>(new { States = page, PagingResponse = paging });
        }

        private static bool Matches(string filter, string value) =>
            string.IsNullOrEmpty(filter) || string.Equals(filter, value, StringComparison.OrdinalIgnoreCase);

        private static bool Contains(string filter, List<string> values) =>
            string.IsNullOrEmpty(filter) || values.Contains(filter, StringComparer.OrdinalIgnoreCase);

        /// <summary>One page from the cursor's offset; NextCursor is set while more remain.</summary>
        private static (List<T> Page, PagingResponse Paging) Page<T>(IEnumerable<T> items, PagingRequest paging)
        {
            var all = items.ToList();
            var offset = int.TryParse(paging?.Cursor, out var cursor) ? Math.Max(cursor, 0) : 0;
            var limit = paging?.Limit > 0 ? paging.Limit.Value : DefaultLimit;
            var next = offset + limit;
            return (all.Skip(offset).Take(limit).ToList(), new PagingResponse { NextCursor = next < all.Count ? next.ToString() : null });
        }
    }
}
