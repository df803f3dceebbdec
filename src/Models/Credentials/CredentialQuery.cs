/*
 * Extends the inherited paging fields with holder id and credential number filters.
 */
namespace Ixdalin.Ams.Api.Models.Credentials
{
    public class CredentialQuery : PagedQuery
    {
        public string CredentialHolderId { get; set; }

        public string CredentialNo { get; set; }
    }
}
