/*
 * Holds the property key for a credential number, prefixed with its class name.
 */
namespace Ixdalin.Ams.Api.Constants
{
	public static class CredentialPropertiesKeys
	{
		public const string CredentialNo = "CredentialPropertiesKeys.CredentialNo";
	}
}
