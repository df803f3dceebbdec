/*
 * Extends the inherited paging fields with name and category filters.
 */
namespace Ixdalin.Ams.Api.Models.Commands
{
    public class CommandTypeQuery : PagedQuery
    {
        public string Name { get; set; }

        public string Category { get; set; }
    }
}
