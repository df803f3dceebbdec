/*
 * Shared paging input: a cursor and a limit defaulting to 100.
 */
namespace Ixdalin.Ams.Api.Models
{
    public class PagedQuery
    {
        public int Limit { get; set; } = 100;

        public string Cursor { get; set; }
    }
}
