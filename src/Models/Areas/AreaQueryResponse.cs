/*
 * Carries one page of areas, with Results defaulting to an empty list rather than null.
 */
using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Areas
{
    public class AreaQueryResponse : PagedResponse
    {
        public IReadOnlyList<Area> Results { get; set; } = new List<Area>();
    }
}
