/*
 * Holds the command type property key for a required permission name.
 */
namespace Ixdalin.Ams.Api.Models.Constants
{
	public static class CommandTypePropertiesKeys
	{
		public const string RequiredPermissionName = "CommandTypePropertiesKeys.RequiredPermissionName";
	}
}
