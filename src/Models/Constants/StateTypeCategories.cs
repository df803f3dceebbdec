/*
 * Lists the state type categories for connection, door, digital input and digital output state,
 * each prefixed with the class name.
 */
namespace Ixdalin.Ams.Api.Models.Constants
{
	public static class StateTypeCategories
	{
		public const string ConnectionState = "StateTypeCategories.ConnectionState";
		public const string DoorState = "StateTypeCategories.DoorState";
		public const string DigitalInputState = "StateTypeCategories.DigitalInputState";
		public const string DigitalOutputState = "StateTypeCategories.DigitalOutputState";
	}
}
