/*
 * Extends the access-type entity with the name of the permission that a command requires.
 */
namespace Ixdalin.Ams.Api.Models.Commands
{
    public class CommandType : AccessTypeEntity
    {
        public string RequiredPermissionName { get; set; }
    }
}
