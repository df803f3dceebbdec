/*
 * Declares the AutoMapper maps between REST queries, domain queries, bus payloads and domain
 * answers. Members whose names match map by convention, and only those that differ or are derived
 * are configured here. Each bus reply's NextCursor is lifted from its PagingResponse, and values
 * kept in string property dictionaries on areas and events are read by key and, for times, parsed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using AutoMapper;
using Ixdalin.Ams.Api.Models.Areas;
using Ixdalin.Ams.Api.Models.Constants;
using Ixdalin.Ams.Api.Models.Devices;
using Ixdalin.Ams.Api.Models.Events;
using Ixdalin.Ams.Api.Models.States;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Devices;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Events;
using Ixdalin.MessageBroker.Contracts.RequestResponse.EventTypes;
using Ixdalin.MessageBroker.Contracts.RequestResponse.States;
using Ixdalin.MessageBroker.Contracts.RequestResponse.StateTypes;
using AreaPayload = Ixdalin.MessageBroker.Contracts.Payloads.Area;
using AreaModel = Ixdalin.Ams.Api.Models.Areas.Area;

namespace Ixdalin.Ams.Api.Infrastructure.AutoMapper
{
    /// <summary>
    /// Maps REST queries to domain queries, bus answers to domain answers, and domain answers to
    /// REST answers.
    /// </summary>
    public class AmsProfile : Profile
    {
        public AmsProfile()
        {
            // Areas
            CreateMap<AreaPayload, AreaModel>()
                .ForMember(d => d.MaxNo, o => o.MapFrom(s => Property(s.Properties, AreaPropertiesKeys.MaxNo)));

            // Devices
            CreateMap<DeviceInfo, Device>();
            CreateMap<IDevicesResponse, DeviceDomainQueryResponse>()
                .ForMember(d => d.NextCursor, o => o.MapFrom(s => s.PagingResponse.NextCursor));

            // Event types
            CreateMap<EventTypeQuery, EventTypeDomainQuery>();
            CreateMap<EventTypeInfo, EventType>();
            CreateMap<IEventTypesResponse, EventTypeDomainQueryResponse>()
                .ForMember(d => d.NextCursor, o => o.MapFrom(s => s.PagingResponse.NextCursor));
            CreateMap<EventTypeDomainQueryResponse, EventTypeQueryResponse>();

            // Events
            CreateMap<AcsEventQuery, AcsEventDomainQuery>();
            CreateMap<AmsEvent, AcsEvent>()
                .ForMember(d => d.ExpirationTime, o => o.MapFrom(s => ParseTime(Property(s.Properties, EventPropertiesKeys.ExpirationTime))));
            CreateMap<IEventsResponse, AcsEventDomainQueryResponse>()
                .ForMember(d => d.AcsEvents, o => o.MapFrom(s => s.Events))
                .ForMember(d => d.NextCursor, o => o.MapFrom(s => s.PagingResponse.NextCursor));
            CreateMap<AcsEventDomainQueryResponse, AcsEventQueryResponse>();

            // State types
            CreateMap<StateTypeQuery, StateTypeDomainQuery>();
            CreateMap<StateValueTypeInfo, StateValueType>();
            CreateMap<StateTypeInfo, StateType>();
            CreateMap<IStateTypesResponse, StateTypeDomainQueryResponse>()
                .ForMember(d => d.NextCursor, o => o.MapFrom(s => s.PagingResponse.NextCursor));
            CreateMap<StateTypeDomainQueryResponse, StateTypeQueryResponse>();

            // States
            CreateMap<StateQuery, StateDomainQuery>()
                .ForMember(d => d.StateTypeIds, o => o.MapFrom(s => s.TypeId == null ? null : new List<string> { s.TypeId }));
            // Flattens the nested Entity and StateValue into the flat State; SourceId is the
            // entity's id.
            CreateMap<EntityState, State>()
                .ForMember(d => d.SourceId, o => o.MapFrom(s => s.Entity.EntityId))
                .ForMember(d => d.TypeId, o => o.MapFrom(s => s.StateValue.TypeId))
                .ForMember(d => d.Value, o => o.MapFrom(s => s.StateValue.Value))
                .ForMember(d => d.LastUpdated, o => o.MapFrom(s => s.StateValue.LastUpdated));
            CreateMap<IStatesResponse, StateDomainQueryResponse>()
                .ForMember(d => d.NextCursor, o => o.MapFrom(s => s.PagingResponse.NextCursor));
            CreateMap<StateDomainQueryResponse, StateQueryResponse>();
        }

        /// <summary>
        /// A null dictionary or an absent key gives null; this never throws.
        /// </summary>
        private static string Property(IDictionary<string, string> properties, string key) =>
            properties != null && properties.TryGetValue(key, out var value) ? value : null;

        /// <summary>
        /// The invariant culture keeps parsing independent of the server locale, and
        /// AssumeUniversal takes a time without an offset as UTC. Null, empty or unparseable text
        /// gives null.
        /// </summary>
        private static DateTimeOffset? ParseTime(string value) =>
            DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var time) ? time : null;
    }
}
