/*
 * Lists the values a state can take, in groups that match the StateTypeCategories names:
 * connection online or offline; door unknown, open, closed, locked or unlocked; and digital inputs
 * or outputs set or not set.
 */
namespace Ixdalin.Ams.Api.Models.Constants
{
	public static class StateValueTypeCategories
	{
		public const string ConnectionOnline = "StateValueTypeCategories.ConnectionOnline";
		public const string ConnectionOffline = "StateValueTypeCategories.ConnectionOffline";

		public const string DoorStateUnknown = "StateValueTypeCategories.DoorStateUnknown";
		public const string DoorStateOpen = "StateValueTypeCategories.DoorStateOpen";
		public const string DoorStateClosed = "StateValueTypeCategories.DoorStateClosed";
		public const string DoorStateLocked = "StateValueTypeCategories.DoorStateLocked";
		public const string DoorStateUnlocked = "StateValueTypeCategories.DoorStateUnlocked";

		public const string DigitalInputSet = "StateValueTypeCategories.DigitalInputSet";
		public const string DigitalInputNotSet = "StateValueTypeCategories.DigitalInputNotSet";

		public const string DigitalOutputSet = "StateValueTypeCategories.DigitalOutputSet";
		public const string DigitalOutputNotSet = "StateValueTypeCategories.DigitalOutputNotSet";

		/// <summary>
		/// Alarm stands outside those groups, and no state type category in StateTypeCategories
		/// bears its name.
		/// </summary>
		public const string Alarm = "StateValueTypeCategories.Alarm";
	}
}
