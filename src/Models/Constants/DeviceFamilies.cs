/*
 * Names the device families, from access servers and controllers down to entrances, readers,
 * doors, and digital inputs and outputs.
 */
namespace Ixdalin.Ams.Api.Models.Constants
{
	public static class DeviceFamilies
	{
		/// <summary>
		/// Key holds the bare string DeviceFamily, while every other constant here is a family
		/// value prefixed with DeviceFamilies.
		/// </summary>
		public const string Key = "DeviceFamily";
		public const string AccessServer = "DeviceFamilies.AccessServer";
		public const string MainAccessController = "DeviceFamilies.MainAccessController";
		public const string AccessController = "DeviceFamilies.AccessController";
		public const string Entrance = "DeviceFamilies.Entrance";
		public const string Reader = "DeviceFamilies.Reader";
		public const string Door = "DeviceFamilies.Door";
		public const string DigitalInput = "DeviceFamilies.DigitalInput";
		public const string DigitalOutput = "DeviceFamilies.DigitalOutput";
	}
}
