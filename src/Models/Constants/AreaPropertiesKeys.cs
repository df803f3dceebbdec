/*
 * Holds the area property key MaxNo, which carries no class-name prefix.
 */
namespace Ixdalin.Ams.Api.Models.Constants
{
	public static class AreaPropertiesKeys
	{
		public const string MaxNo = "MaxNo";
	}
}
