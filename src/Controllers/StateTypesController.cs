/*
 * Serves read-only state type lookups over HTTP for callers who satisfy the integration API
 * policy. Both actions send a state type domain query tagged as integration to the state type
 * provider, together with the caller's user context from the HTTP context. The list action uses
 * AutoMapper to map the query string model to the domain query and the domain response back. The
 * by-id action trims the id, builds the domain query itself and returns the first state type
 * found, or 404 with the id.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Ixdalin.Ace.Authorization.Client.Extensions;
using Ixdalin.Ams.Api.Application;
using Ixdalin.Ams.Api.Application.Services.StateTypes;
using Ixdalin.Ams.Api.Authorization;
using Ixdalin.Ams.Api.Models.States;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Swashbuckle.AspNetCore.Annotations;

namespace Ixdalin.Ams.Api.Controllers
{
  /// <summary>
  /// StateTypesController
  /// </summary>
  [ApiVersion("1.0")]
  [Route("api/[controller]")]
  [ApiController]
  [Authorize(Policy = IntegrationApiPolicies.CanUseIntegrationApi)]
  public class StateTypesController : ControllerBase
  {
    private readonly ILogger<StateTypesController> _logger;
    private readonly IStateTypeProvider _stateTypeProvider;
    /// <summary>
    /// Source of the user context passed to the provider on every query.
    /// </summary>
    private readonly IHttpContextAccessor _httpContextAccessor;
    private readonly IMapper _mapper;

    /// <summary>
    /// Default constructor
    /// </summary>
    /// <param name="logger">The logger object</param>
    /// <param name="stateTypeProvider">The State types provider</param>
    /// <param name="httpContextAccessor">Http context</param>
    /// <param name="mapper">Mapper object</param>
    public StateTypesController(ILogger<StateTypesController> logger, IStateTypeProvider stateTypeProvider,
        IHttpContextAccessor httpContextAccessor, IMapper mapper)
    {
      // Checked here so that a missing registration fails at construction and names the parameter.
      _logger = logger ?? throw new ArgumentNullException(nameof(logger));
      _stateTypeProvider = stateTypeProvider ?? throw new ArgumentNullException(nameof(stateTypeProvider));
      _httpContextAccessor = httpContextAccessor ?? throw new ArgumentNullException(nameof(httpContextAccessor));
      _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
    }

    /// <summary>
    /// Gets a collection of state types based on sources
    /// </summary>
    /// <param name="query">State types query request object</param>
    /// <param name="cancellationToken">The cancellation token</param>
    [HttpGet]
    [Produces("application/json", Type = typeof(StateTypeQueryResponse))]
    [SwaggerOperation(OperationId = "StateTypes_Query", Tags = new[] { "StateTypes" })]
    public async Task<IActionResult> Query([FromQuery] StateTypeQuery query,
        CancellationToken cancellationToken = default)
    {
      _logger.LogInformation($"{nameof(StateTypesController)}: GET api/statetypes");

      if (query == null) { return BadRequest(); }

      var stateTypeDomainQuery = _mapper.Map<StateTypeQuery, StateTypeDomainQuery>(query);
      // Overwrites whatever tag the mapping set, so list queries always go out with the
      // integration tag.
      stateTypeDomainQuery.Tag = EntityTags.Integration;
      var userContext = _httpContextAccessor.GetUserContext();
      var queryResponse = await _stateTypeProvider.QueryAsync(stateTypeDomainQuery, userContext, cancellationToken);
      var stateTypeResponse = _mapper.Map<StateTypeDomainQueryResponse, StateTypeQueryResponse>(queryResponse);
      return Ok(stateTypeResponse);
    }

    /// <summary>
    /// Gets a state type by its id
    /// </summary>
    /// <param name="id">The state type id</param>
    /// <param name="cancellationToken">The cancellation token</param>
    [HttpGet("{id}")]
    [Produces("application/json", Type = typeof(StateType))]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    [SwaggerOperation(OperationId = "StateTypes_Get", Tags = new[] { "StateTypes" })]
    public async Task<IActionResult> Get(string id, CancellationToken cancellationToken = default)
    {
      _logger.LogInformation($"{nameof(StateTypesController)}: GET api/statetypes/id");

      // Only a null or empty id is rejected with 400; a whitespace-only id passes this check and,
      // after trimming below, is sent as an empty Id.
      if (string.IsNullOrEmpty(id)) { return BadRequest(); }

      var userContext = _httpContextAccessor.GetUserContext();
      // Because of the trim, a request for " abc " looks up "abc", while a 404 reports the id
      // exactly as it was received.
      var query = new StateTypeDomainQuery { Id = id.Trim(), Tag = EntityTags.Integration };
      var queryResponse = await _stateTypeProvider.QueryAsync(query, userContext, cancellationToken);
      // A null provider response leaves stateType null, which the next line turns into 404; any
      // matches after the first are ignored.
      var stateType = queryResponse?.StateTypes.FirstOrDefault();

      return stateType != null ? Ok(stateType) : NotFound(id);
    }
  }
}
