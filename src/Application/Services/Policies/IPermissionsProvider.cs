/*
 * Declares an asynchronous fetch of all permissions, returned as a sequence of strings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.Policies
{
	public interface IPermissionsProvider
	{
		Task<IEnumerable<string>> GetAllAsync();
	}
}
