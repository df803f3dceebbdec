/*
 * Carries one page of credential holders, with the list defaulting to empty rather than null.
 */
using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Credentials
{
    public class CredentialHolderQueryResponse : PagedResponse
    {
        public IReadOnlyList<CredentialHolder> CredentialHolders { get; set; } = new List<CredentialHolder>();
    }
}
