/*
 * Serves read-only event type lookups over HTTP to callers who satisfy the integration API policy.
 * Both actions build an event type domain query tagged as integration and pass it, with the
 * caller's user context from the HTTP context, to the event type provider. The list action uses
 * AutoMapper to turn the query string model into the domain query and the domain response back
 * into the API model. The by-id action builds the domain query itself and returns the first match
 * or 404.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Ixdalin.Ace.Authorization.Client.Extensions;
using Ixdalin.Ams.Api.Application;
using Ixdalin.Ams.Api.Application.Services.EventTypes;
using Ixdalin.Ams.Api.Authorization;
using Ixdalin.Ams.Api.Models.Events;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Swashbuckle.AspNetCore.Annotations;

namespace Ixdalin.Ams.Api.Controllers
{
	/// <summary>
	/// Event Types controller
	/// </summary>
	[ApiVersion("1.0")]
    [Route("api/[controller]")]
	[ApiController]
    [Authorize(Policy = IntegrationApiPolicies.CanUseIntegrationApi)]
	public class EventTypesController : ControllerBase
	{
		private readonly ILogger<EventTypesController> _logger;
		private readonly IEventTypeProvider _eventTypeProvider;
		/// <summary>
		/// Read on each request to get the user context that goes to the provider with every query.
		/// </summary>
		private readonly IHttpContextAccessor _httpContextAccessor;
		private readonly IMapper _mapper;


		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="logger">The logger object</param>
		/// <param name="eventTypeProvider">The event types provider</param>
		/// <param name="httpContextAccessor">Http context</param>
		/// <param name="mapper">mapper object</param>
		public EventTypesController(ILogger<EventTypesController> logger, IEventTypeProvider eventTypeProvider,
			IHttpContextAccessor httpContextAccessor, IMapper mapper)
		{
			// Each dependency is checked here, so a missing registration fails when the controller
			// is built and names the parameter, instead of failing as a null dereference inside an
			// action.
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
			_eventTypeProvider = eventTypeProvider ?? throw new ArgumentNullException(nameof(eventTypeProvider));
			_httpContextAccessor = httpContextAccessor ?? throw new ArgumentNullException(nameof(httpContextAccessor));
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
		}

		/// <summary>
		/// Gets all event types
		/// </summary>
		/// <param name="query">Event Types query request object</param>
		/// <param name="cancellationToken">The cancellation token</param>
		[HttpGet]
		[Produces("application/json", Type = typeof(EventTypeQueryResponse))]
    [SwaggerOperation(OperationId = "EventTypes_Query", Tags = new[] { "EventTypes" })]
		public async Task<IActionResult> Query([FromQuery] EventTypeQuery query, CancellationToken cancellationToken = default)
		{
			_logger.LogInformation($"{nameof(EventTypesController)}: GET api/eventtypes");

			if (query == null) { return BadRequest(); }

			var domainCommand = _mapper.Map<EventTypeQuery, EventTypeDomainQuery>(query);
			// Set after mapping, so any tag the mapping produced is replaced and every list query
			// from this controller is sent with the integration tag.
			domainCommand.Tag = EntityTags.Integration;
			var userContext = _httpContextAccessor.GetUserContext();
			var response = await _eventTypeProvider.QueryAsync(domainCommand, userContext, cancellationToken);
			var queryResponse = _mapper.Map<EventTypeDomainQueryResponse, EventTypeQueryResponse>(response);
			return Ok(queryResponse);
		}

		/// <summary>
		/// Gets a event type by its id
		/// </summary>
		/// <param name="id">The event type id</param>
		/// <param name="cancellationToken">The cancellation token</param>
		[HttpGet("{id}")]
		[Produces("application/json", Type = typeof(EventType))]
		[ProducesResponseType(StatusCodes.Status404NotFound)]
    [SwaggerOperation(OperationId = "EventTypes_Get", Tags = new[] { "EventTypes" })]
		public async Task<IActionResult> Get(string id, CancellationToken cancellationToken = default)
		{
			// The doubled braces leave a literal {id} in the interpolated string, and the logger
			// fills that placeholder from the id argument as a structured value.
			_logger.LogInformation($"{nameof(EventTypesController)}: GET api/eventtypes/{{id}}", id);

			if (string.IsNullOrEmpty(id)) { return BadRequest(); }

			var userContext = _httpContextAccessor.GetUserContext();
			var query = new EventTypeDomainQuery
			{
				EventTypeId = id,
				Tag = EntityTags.Integration
			};
			var response = await _eventTypeProvider.QueryAsync(query, userContext, cancellationToken);
			// A null provider response gives null here and so a 404; when several event types come
			// back, only the first is returned.
			var eventType = response?.EventTypes.FirstOrDefault();
			if (eventType != null)
			{
				return Ok(eventType);
			}
			else
			{
				return NotFound(id);
			}
		}
	}
}
