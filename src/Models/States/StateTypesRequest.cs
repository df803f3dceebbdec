/*
 * Internal implementation of the message broker's state types request contract, carrying id, name,
 * category and tag filters together with the caller's user context and paging settings.
 */
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using Ixdalin.MessageBroker.Contracts.RequestResponse.StateTypes;

namespace Ixdalin.Ams.Api.Models.States
{
    /// <summary>
    /// Implements <see cref="IStateTypesRequest"/>
    /// </summary>
    internal class StateTypesRequest : IStateTypesRequest
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Category { get; set; }

        public string Tag { get; set; }

        public UserContext UserContext { get; set; }

        public PagingRequest PagingRequest { get; set; }
    }
}
