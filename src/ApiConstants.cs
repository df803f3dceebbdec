/*
 * Holds the API scope name and the display names shown for this API.
 */
namespace Ixdalin.Ams.Api
{
	public static class ApiConstants
	{
		public const string Scope = "AmsApi";
		public const string FullDisplayName = "Access Management System API";
		public const string ApiDisplayName = "Access Management System API";
		}
}
