/*
 * Builds the granted-division claim type by appending a path segment to a shared claims base URI.
 */
namespace Ixdalin.Ams.Api.Policies
{
	internal static class AccessApiClaimTypes
	{
		private const string _claimsBase = "http://boschsecurity.com/claims";
		internal const string GrantedDivision = _claimsBase + "/granteddivision";
	}
}
