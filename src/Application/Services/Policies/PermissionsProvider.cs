using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.Ams.Api.Models.Constants;

namespace Ixdalin.Ams.Api.Application.Services.Policies
{
	/// <inheritdoc cref="IPermissionsProvider"/>
	public class PermissionsProvider : IPermissionsProvider
	{
		/// <summary>
		/// One permission for every permission claim the system knows.
		/// </summary>
		public Task<IEnumerable<string>> GetAllAsync() =>
			Task.FromResult(PermissionConstants.PermissionClaims.Select(PermissionConstants.ConvertToPermission));
	}
}
