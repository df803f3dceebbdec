/*
 * Lists the event category strings. A subcategory extends its parent's value with one more dot
 * segment, so EventCategories.AccessDenied.Blacklisted begins with EventCategories.AccessDenied.
 */
namespace Ixdalin.Ams.Api.Models.Constants
{
	public static class EventCategories
	{
		public const string AccessGranted = "EventCategories.AccessGranted";
		public const string AccessGrantedDidNotEnter = "EventCategories.AccessGranted.DidNotEnter";

		public const string AccessDenied = "EventCategories.AccessDenied";
		public const string AccessDeniedBlacklisted = "EventCategories.AccessDenied.Blacklisted";
		public const string AccessDeniedUnknownCard = "EventCategories.AccessDenied.UnknownCard";
		public const string AccessDeniedInvalidTimeModel = "EventCategories.AccessDenied.InvalidTimeModel";
		public const string AccessDeniedNotAuthorized = "EventCategories.AccessDenied.NotAuthorized";
		/// <summary>
		/// These two constants leave Denied out of their names, but their values still sit under
		/// EventCategories.AccessDenied.
		/// </summary>
		public const string AccessRequestDenied = "EventCategories.AccessDenied.AccessRequestDenied";
		public const string AccessRequestTimeout = "EventCategories.AccessDenied.AccessRequestTimeout";
		public const string AccessDeniedScreeningRequired = "EventCategories.AccessDenied.ScreeningRequired";

		/// <summary>
		/// AccessRequest is a top-level category, not one under AccessDenied, even though the
		/// request denial and timeout values are.
		/// </summary>
		public const string AccessRequest = "EventCategories.AccessRequest";

		public const string DeviceStateChanged = "EventCategories.DeviceStateChanged";
		public const string CredentialHolderChanged = "EventCategories.CredentialHolderChanged";
		public const string CompanyChanged = "EventCategories.CompanyChanged";

		public const string Maintenance = "EventCategories.Maintenance";
		public const string Warning = "EventCategories.Warning";
		public const string Alarm = "EventCategories.Alarm";
		public const string AlarmDoorOpenUnauthorized = "EventCategories.Alarm.DoorOpenUnauthorized";
		/// <summary>
		/// The value ends in Alarm.OpenTooLong, without the word Door, so code that matches on
		/// strings must use the value and not the constant name.
		/// </summary>
		public const string AlarmDoorOpenTooLong = "EventCategories.Alarm.OpenTooLong";
		public const string Threat = "EventCategories.Threat";
	}
}
