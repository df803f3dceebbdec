/*
 * Holds entity tag names; nameof makes the Integration tag the string Integration.
 */
namespace Ixdalin.Ams.Api.Application
{
	public static class EntityTags
	{
		public const string Integration = nameof(Integration);
	}
}
