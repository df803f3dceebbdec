/*
 * Lists the command category names for granting or denying access, changing door mode, and setting
 * or clearing digital outputs; each value is prefixed with the class name.
 */
namespace Ixdalin.Ams.Api.Models.Constants
{
	public static class CommandCategories
	{
		public const string GrantAccess = "CommandCategories.GrantAccess";
		public const string DenyAccess = "CommandCategories.DenyAccess";
		public const string ChangeDoorMode = "CommandCategories.ChangeDoorMode";
		public const string SetDigitalOutput = "CommandCategories.SetDigitalOutput";
		public const string ClearDigitalOutput = "CommandCategories.ClearDigitalOutput";
	}
}
