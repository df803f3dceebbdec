/*
 * Returns the full collection of permission strings from the permissions provider to callers who
 * satisfy the integration API policy, with no query input and no user context.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Ams.Api.Application.Services.Policies;
using Ixdalin.Ams.Api.Authorization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Swashbuckle.AspNetCore.Annotations;

namespace Ixdalin.Ams.Api.Controllers
{
	/// <summary>
	/// Permissions controller
	/// </summary>
	[ApiVersion("1.0")]
    [Route("api/[controller]")]
	[Authorize(Policy = IntegrationApiPolicies.CanUseIntegrationApi)]
	[ApiController]
	public class PermissionsController : ControllerBase
	{
		private readonly IPermissionsProvider _permissionsProvider;

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="permissionsProvider">The permissions provider</param>
        public PermissionsController(IPermissionsProvider permissionsProvider)
		{
			// A null provider throws here, so GetAll can call it without a null check.
			_permissionsProvider = permissionsProvider ?? throw new ArgumentNullException(nameof(permissionsProvider));
		}

		/// <summary>
		/// Get a collection of all permissions
		/// </summary>
		[HttpGet]
		[Produces("application/json", Type = typeof(IEnumerable<string>))]
    [SwaggerOperation(OperationId = "Permissions_GetAll",
      Tags = new[] { "Permissions" })]
		public async Task<ActionResult<IEnumerable<string>>> GetAll()
		{
			// Whatever the provider returns, including an empty collection, is passed to Ok
			// unchanged and answered with status 200.
			var permissions = await _permissionsProvider.GetAllAsync().ConfigureAwait(false);
			return Ok(permissions);
		}
	}
}
