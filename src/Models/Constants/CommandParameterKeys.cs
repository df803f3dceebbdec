/*
 * Holds the keys for command parameters, such as device, credential holder, credential, area,
 * correlation id and time bounds. Each value is the class name, a dot and the key name.
 */
namespace Ixdalin.Ams.Api.Models.Constants
{
	public static class CommandParameterKeys
	{
		public const string PrimaryDeviceId = "CommandParameterKeys.PrimaryDeviceId";
		public const string SecondaryDeviceId = "CommandParameterKeys.SecondaryDeviceId";
		public const string CredentialHolderId = "CommandParameterKeys.CredentialHolderId";
		public const string CredentialId = "CommandParameterKeys.CredentialId";
		public const string AreaId = "CommandParameterKeys.AreaId";
		public const string IsParkingAreaFlag = "CommandParameterKeys.IsParkingAreaFlag";
		/// <summary>
		/// This key has no class-name prefix, so its value is just AdditionalCheckInfo, and lookups
		/// must use that exact string.
		/// </summary>
		public const string AdditionalCheckInfo = "AdditionalCheckInfo";
		public const string CorrelationId = "CommandParameterKeys.CorrelationId";
		public const string ExpirationTime = "CommandParameterKeys.ExpirationTime";
		public const string NotBeforeTime = "CommandParameterKeys.NotBeforeTime";
	}
}
