/*
 * Extends the inherited paging fields with area id and area-type id filters.
 */
namespace Ixdalin.Ams.Api.Models.Areas
{
    public class AreaDomainQuery : PagedQuery
    {
        public string AreaId { get; set; }

        public string AreaTypeId { get; set; }
    }
}
