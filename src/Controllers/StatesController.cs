/*
 * Serves entity state lookups over HTTP for callers who satisfy the integration API policy. Both
 * actions send a state domain query with IntegrationOnly set to the states provider, together with
 * the caller's user context from the HTTP context. The list action uses AutoMapper to map the
 * query string model to the domain query and the domain response back. The by-source-id action
 * builds a one-entry EntityIds query and returns the raw state list, or 404 when that list is
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Ixdalin.Ace.Authorization.Client.Extensions;
using Ixdalin.Ams.Api.Application.Services.States;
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
  /// StatesController
  /// </summary>
  [ApiVersion("1.0")]
  [Route("api/[controller]")]
  [ApiController]
  [Authorize(Policy = IntegrationApiPolicies.CanUseIntegrationApi)]
  public class StatesController : ControllerBase
  {
    private readonly ILogger<StatesController> _logger;
    private readonly IStatesProvider _statesProvider;
    /// <summary>
    /// Source of the user context sent with each provider query.
    /// </summary>
    private readonly IHttpContextAccessor _httpContextAccessor;
    private readonly IMapper _mapper;

    /// <summary>
    /// Default constructor
    /// </summary>
    /// <param name="logger">The logger object</param>
    /// <param name="statesProvider">The states provider</param>
    /// <param name="httpContextAccessor">Http context</param>
    /// <param name="mapper">Mapper object</param>
    public StatesController(ILogger<StatesController> logger,
        IStatesProvider statesProvider, IHttpContextAccessor httpContextAccessor,
        IMapper mapper)
    {
      // Each dependency is checked so that a missing one fails at construction rather than inside
      // an action.
      _logger = logger ?? throw new ArgumentNullException(nameof(logger));
      _statesProvider = statesProvider ?? throw new ArgumentNullException(nameof(statesProvider));
      _httpContextAccessor = httpContextAccessor ?? throw new ArgumentNullException(nameof(httpContextAccessor));
      _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
    }

    /// <summary>
    /// Gets a collection of entity states based on entity type
    /// </summary>
    /// <param name="query">Entity states query request object</param>
    /// <param name="cancellationToken">The cancellation token</param>
    [HttpGet]
    [Produces("application/json", Type = typeof(StateQueryResponse))]
    [SwaggerOperation(OperationId = "States_Query", Tags = new[] { "States" })]
    public async Task<IActionResult> Query([FromQuery] StateQuery query,
        CancellationToken cancellationToken = default)
    {
      _logger.LogInformation($"{nameof(StatesController)}: GET");

      if (query == null) { return BadRequest(); }

      var stateDomainQuery = _mapper.Map<StateQuery, StateDomainQuery>(query);
      // Set after mapping, so a list query always asks for integration-only states whatever the
      // caller sent.
      stateDomainQuery.IntegrationOnly = true;

      var userContext = _httpContextAccessor.GetUserContext();
      var queryResponse =
          await _statesProvider.QueryAsync(stateDomainQuery, userContext, cancellationToken);
      var stateResponse =
          _mapper.Map<StateDomainQueryResponse, StateQueryResponse>(queryResponse);
      return Ok(stateResponse);
    }

    /// <summary>
    /// Gets a entity state by its identifier
    /// </summary>
    /// <param name="sourceId">The entity's source identifier</param>
    /// <param name="cancellationToken">The cancellation token</param>
    [HttpGet("{sourceId}")]
    [Produces("application/json", Type = typeof(IEnumerable<State>))]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    [SwaggerOperation(OperationId = "States_Get", Tags = new[] { "States" })]
    public async Task<IActionResult> Get(string sourceId, CancellationToken cancellationToken = default)
    {
      // The doubled braces leave a literal {sourceId} placeholder, which the logger fills from the
      // sourceId argument.
      _logger.LogInformation($"{nameof(StatesController)}: GET called with: {{sourceId}}", sourceId);

      if (string.IsNullOrEmpty(sourceId)) { return BadRequest(); }

      // The trimmed id is the only entry in EntityIds, so for " abc " the provider is asked for
      // "abc".
      var stateDomainQuery = new StateDomainQuery { EntityIds = new[] { sourceId.Trim() }, IntegrationOnly = true };

      var userContext = _httpContextAccessor.GetUserContext();
      var queryResponse = await _statesProvider.QueryAsync(stateDomainQuery, userContext, cancellationToken);

      // Only a non-null, empty States list gives 404; for example, 2 states return 200 with both
      // of them. A null response or null States does not equal 0, so that case goes to Ok with a
      // null value.
      return queryResponse?.States?.Count == 0 ? NotFound(sourceId) : Ok(queryResponse?.States);
    }
  }
}
