using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Events
{
    /// <summary>
    /// Acs event drtails response for domain.
    /// </summary>
    public class AcsEventDomainQueryResponse : PagedResponse
    {
        /// <summary>
        /// Gets or sets the devicesessages.
        /// </summary>
        /// <value>The devicesessages.</value>
        public IReadOnlyList<AcsEvent> AcsEvents { get; set; } = new List<AcsEvent>();
    }
}
