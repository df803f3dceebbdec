/*
 * Holds the credential holder property keys for CompanyName and PersClass, each prefixed with the
 * class name.
 */
namespace Ixdalin.Ams.Api.Models.Constants
{
	public static class CredentialHolderPropertiesKeys
	{
		public const string CompanyName = "CredentialHolderPropertiesKeys.CompanyName";
		public const string PersClass = "CredentialHolderPropertiesKeys.PersClass";
	}
}
