using System;
using System.Threading.Tasks;
using Ixdalin.Ams.Api.Application.Services;
using Ixdalin.Ams.Api.Models.Configurations;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Swashbuckle.AspNetCore.Annotations;

namespace Ixdalin.Ams.Api.Controllers
{
	/// <summary>
	/// Version controller
	/// </summary>
	[ApiVersion("1.0")]
    [Route("api/[controller]")]
	[Authorize]
	[ApiController]
	public class VersionController : ControllerBase
	{
		private readonly ILogger<VersionController> _logger;
		private readonly IVersionService _versionService;


		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="logger">The logger object</param>
		/// <param name="versionService">The Version service</param>
        public VersionController(ILogger<VersionController> logger, IVersionService versionService)
		{
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
			_versionService = versionService ?? throw new ArgumentNullException(nameof(versionService));
		}

		/// <summary>
		/// Returns version information for this service
		/// </summary>
		[HttpGet]
		[Produces("application/json", Type = typeof(VersionDocument))]
		[ProducesResponseType(StatusCodes.Status404NotFound)]
		[SwaggerOperation(OperationId = "Version_Get", Tags = new[] { "Version" })]
		public async Task<IActionResult> Get()
		{
			_logger.LogInformation("VersionController: GET api/version");

			var response = await _versionService.GetAsync();
			// A null from the version service becomes a 404 with no body.
			return response != null ? Ok(response) : NotFound();
		}
	}
}
