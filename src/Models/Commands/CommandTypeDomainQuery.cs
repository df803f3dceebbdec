/*
 * Extends the inherited paging fields with id, name, category and tag filters for command types.
 */
namespace Ixdalin.Ams.Api.Models.Commands
{
    public class CommandTypeDomainQuery : PagedQuery
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Category { get; set; }

        public string Tag { get; set; }
    }
}
