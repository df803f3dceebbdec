/*
 * Carries one page of command types, with the list defaulting to empty.
 */
using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Commands
{
    public class CommandTypeQueryResponse : PagedResponse
    {
        public IReadOnlyList<CommandType> CommandTypes { get; set; } = new List<CommandType>();
    }
}
