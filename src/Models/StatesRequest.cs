/*
 * Internal implementation of the message broker's states request contract, filtering by entity ids
 * and state type ids.
 */
using System.Collections.Generic;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using Ixdalin.MessageBroker.Contracts.RequestResponse.States;

namespace Ixdalin.Ams.Api.Models
{
    /// <summary>
    /// Implements <see cref="IStatesRequest"/>
    /// </summary>
    internal class StatesRequest : IStatesRequest
    {
        public IList<string> EntityIds { get; set; }

        public IList<string> StateTypeIds { get; set; }

        /// <summary>
        /// Always true; unlike StateDomainQuery, callers cannot turn it off.
        /// </summary>
        public bool IntegrationOnly => true;

        public UserContext UserContext { get; set; }

        public PagingRequest PagingRequest { get; set; }
    }
}
