/*
 * Holds the name of the authorization policy for using the integration API; the value matches the
 * constant's name.
 */
namespace Ixdalin.Ams.Api.Authorization
{
	public static class IntegrationApiPolicies
	{
		public const string CanUseIntegrationApi = "CanUseIntegrationApi";
	}
}
