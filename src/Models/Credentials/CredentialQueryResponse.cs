/*
 * Carries one page of credentials, with the list defaulting to empty rather than null.
 */
using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Credentials
{
    public class CredentialQueryResponse : PagedResponse
    {
        public IReadOnlyList<Credential> Credentials { get; set; } = new List<Credential>();
    }
}
