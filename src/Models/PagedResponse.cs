/*
 * Shared paging output, carrying the cursor for the next page.
 */
namespace Ixdalin.Ams.Api.Models
{
    public class PagedResponse
    {
        public string NextCursor { get; set; }
    }
}
