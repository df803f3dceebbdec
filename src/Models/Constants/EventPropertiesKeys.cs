/*
 * Holds the expiration-time event property key, written in lowercase with a hyphen and no
 * class-name prefix.
 */
namespace Ixdalin.Ams.Api.Models.Constants
{
	public static class EventPropertiesKeys
	{
		public const string ExpirationTime = "expiration-time";
	}
}
