/*
 * Extends the inherited paging fields with a single area-type id filter.
 */
namespace Ixdalin.Ams.Api.Models.Areas
{
    public class AreaQuery : PagedQuery
    {
        public string AreaTypeId { get; set; }
    }
}
