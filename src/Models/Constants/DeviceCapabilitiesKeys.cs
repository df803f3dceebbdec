/*
 * Holds the device capability key for manual authorization, prefixed with the class name.
 */
namespace Ixdalin.Ams.Api.Models.Constants
{
	public static class DeviceCapabilitiesKeys
	{
		public const string ManualAuthorization = "DeviceCapabilitiesKeys.ManualAuthorization";
	}
}
