// Stand-in for the maker's Ixdalin.MessageBroker.Contracts package, which no registry serves:
// the message types the API and the engine exchange over the bus, with the members the API uses.
using System;
using System.Collections.Generic;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse;

namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    public class PagingRequest
    {
        public PagingRequest(string cursor, int? limit)
        {
            Cursor = cursor;
            Limit = limit;
        }

        public string Cursor { get; }
        public int? Limit { get; }
    }

    /// <summary>Who the caller is, taken from the claims of its token.</summary>
    public class UserContext
    {
        public string SubjectId { get; set; }
        public string ClientId { get; set; }
    }

    public class Area
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ParentAreaId { get; set; }
        public string AreaTypeId { get; set; }
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
    }

    public class DeviceInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ParentId { get; set; }
        public string DeviceTypeId { get; set; }
        public List<string> Capabilities { get; set; } = new List<string>();
    }

    public class EventTypeInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public List<string> Categories { get; set; } = new List<string>();
        public List<string> Tags { get; set; } = new List<string>();
    }

    public class StateTypeInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public List<string> Categories { get; set; } = new List<string>();
        public List<string> Tags { get; set; } = new List<string>();
        public List<StateValueTypeInfo> StateValueTypes { get; set; } = new List<StateValueTypeInfo>();
    }

    public class StateValueTypeInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string StateTypeId { get; set; }
        public List<string> Categories { get; set; } = new List<string>();
    }

    /// <summary>An event of the access control system.</summary>
    public class AmsEvent
    {
        public string Id { get; set; }
        public string DomainId { get; set; }
        public string EventTypeId { get; set; }
        public string DisplayText { get; set; }
        public string DeviceId { get; set; }
        public string DeviceName { get; set; }
        public string DeviceDivisionId { get; set; }
        public string CredentialHolderId { get; set; }
        public string CredentialHolderFirstName { get; set; }
        public string CredentialHolderLastName { get; set; }
        public string PersonDivisionId { get; set; }
        public string CredentialId { get; set; }
        public string CredentialNo { get; set; }
        public string CredentialDivisionId { get; set; }
        public string AreaId { get; set; }
        public string AreaName { get; set; }
        public string AreaDivisionId { get; set; }
        public DateTimeOffset CreationTime { get; set; }
        public DateTimeOffset LoggedTime { get; set; }
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
    }

    public class Entity
    {
        public string EntityId { get; set; }
        public string EntityDivisionId { get; set; }
    }

    public class StateValue
    {
        public string TypeId { get; set; }
        public string Value { get; set; }
        public DateTimeOffset LastUpdated { get; set; }
    }

    /// <summary>The state of one entity.</summary>
    public class EntityState
    {
        public Entity Entity { get; set; }
        public StateValue StateValue { get; set; }
    }

    public class CredentialHolderImage
    {
        public byte[] ImageData { get; set; }
        public string ImageType { get; set; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse
{
    public class PagingResponse
    {
        public string NextCursor { get; set; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.Areas
{
    public interface IAreasRequest
    {
        string AreaId { get; }
        string DomainId { get; }
        string AreaTypeId { get; }
        PagingRequest PagingRequest { get; }
        UserContext UserContext { get; }
    }

    public interface IAreasResponse
    {
        IEnumerable<Area> Areas { get; }
        PagingResponse PagingResponse { get; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.Devices
{
    public interface IDevicesRequest
    {
        string DeviceId { get; }
        string DeviceName { get; }
        string DeviceTypeId { get; }
        PagingRequest PagingRequest { get; }
        UserContext UserContext { get; }
        string DomainId { get; }
        bool? OnlyIntegration { get; }
    }

    public interface IDevicesResponse
    {
        IEnumerable<DeviceInfo> Devices { get; }
        PagingResponse PagingResponse { get; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.EventTypes
{
    public interface IEventTypesRequest
    {
        string EventTypeId { get; }
        string Name { get; }
        string Category { get; }
        string Tag { get; }
        UserContext UserContext { get; }
        PagingRequest PagingRequest { get; }
        string DomainId { get; }
    }

    public interface IEventTypesResponse
    {
        IEnumerable<EventTypeInfo> EventTypes { get; }
        PagingResponse PagingResponse { get; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.Events
{
    public interface IEventsIntegrationRequest
    {
        List<string> DeviceId { get; }
        string CredentialHolderId { get; }
        string CredentialId { get; }
        DateTimeOffset? CreatedFrom { get; }
        DateTimeOffset? CreatedUntil { get; }
        PagingRequest PagingRequest { get; }
        UserContext UserContext { get; }
    }

    public interface IEventsResponse
    {
        IEnumerable<AmsEvent> Events { get; }
        PagingResponse PagingResponse { get; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.StateTypes
{
    public interface IStateTypesRequest
    {
        string Id { get; }
        string Name { get; }
        string Category { get; }
        string Tag { get; }
        UserContext UserContext { get; }
        PagingRequest PagingRequest { get; }
    }

    public interface IStateTypesResponse
    {
        IEnumerable<StateTypeInfo> StateTypes { get; }
        PagingResponse PagingResponse { get; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.States
{
    public interface IStatesRequest
    {
        IList<string> EntityIds { get; }
        IList<string> StateTypeIds { get; }
        bool IntegrationOnly { get; }
        UserContext UserContext { get; }
        PagingRequest PagingRequest { get; }
    }

    public interface IStatesResponse
    {
        IEnumerable<EntityState> States { get; }
        PagingResponse PagingResponse { get; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.DeviceTypes
{
    public interface IDeviceTypesRequest
    {
        string DeviceTypeId { get; }
        string DeviceFamily { get; }
        string Tag { get; }
        UserContext UserContext { get; }
        PagingRequest PagingRequest { get; }
        string DomainId { get; }
    }

    public interface IDeviceTypesResponse
    {
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.CommandTypes
{
    public interface ICommandTypesRequest
    {
        string Id { get; }
        string DomainId { get; }
        string Name { get; }
        string Category { get; }
        string Tag { get; }
        UserContext UserContext { get; }
        PagingRequest PagingRequest { get; }
    }

    public interface ICommandTypesResponse
    {
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.Commands
{
    public interface ICommandExecutionRequest
    {
        string DeviceId { get; }
        string CommandTypeId { get; }
        DateTimeOffset IssuedAt { get; }
        DateTimeOffset ExpireAfter { get; }
        IDictionary<string, string> Parameters { get; }
        UserContext UserContext { get; }
        string DomainId { get; }
    }

    public interface ICommandExecutionResponse
    {
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.CredentialHolders
{
    public interface ICredentialHolderRequest
    {
        string CredentialHolderId { get; }
        string FirstName { get; }
        string LastName { get; }
        string CompanyName { get; }
        PagingRequest PagingRequest { get; }
        UserContext UserContext { get; }
    }

    public interface ICredentialHolderResponse
    {
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.CardHolderImages
{
    public interface ICredentialHolderImageRequest
    {
        string CredentialHolderId { get; }
        UserContext UserContext { get; }
        int? MaxWidth { get; }
        int? MaxHeight { get; }
    }

    public interface ICredentialHolderImageResponse
    {
        CredentialHolderImage Image { get; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.Credentials
{
    public interface ICredentialRequest
    {
        string CredentialId { get; }
        string CredentialHolderId { get; }
        string CredentialNo { get; }
        PagingRequest PagingRequest { get; }
        UserContext UserContext { get; }
    }

    public interface ICredentialResponse
    {
    }
}

namespace Ixdalin.MessageBroker.Contracts.Facts.Events
{
    public interface IEventCreatedFact
    {
        AmsEvent Event { get; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.Facts.States
{
    public interface IEntityStateChangedFact
    {
        Entity Entity { get; }
        StateValue StateValue { get; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.Facts.Versions
{
    public interface IVersionFact
    {
        string Id { get; }
        string Name { get; }
        string Description { get; }
        bool IsApi { get; }
        string Version { get; }
        string ProductVersion { get; }
    }
}

namespace Ixdalin.MessageBroker.Contracts.Commands.Versions
{
    public interface ISendVersionCommand
    {
    }
}
