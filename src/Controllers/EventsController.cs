/*
 * Answers event queries over HTTP for callers who satisfy the integration API policy. The query
 * string is bound to an event query model, and AutoMapper turns it into a domain query. The events
 * provider runs that query with the caller's user context from the HTTP context, and the domain
 * response is mapped back to the API response model and returned with 200.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Ace.Authorization.Client.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Ixdalin.Ams.Api.Application.Services.Events;
using Ixdalin.Ams.Api.Authorization;
using Ixdalin.Ams.Api.Models.Events;
using AutoMapper;
using Swashbuckle.AspNetCore.Annotations;

namespace Ixdalin.Ams.Api.Controllers
{
	/// <summary>
	/// Events controller
	/// </summary>
	[ApiVersion("1.0")]
    [Route("api/[controller]")]
	[ApiController]
    [Authorize(Policy = IntegrationApiPolicies.CanUseIntegrationApi)]
	public class EventsController : ControllerBase
	{
        private readonly ILogger<EventsController> _logger;
		private readonly IEventsProvider _eventsProvider;
		private readonly IHttpContextAccessor _httpContextAccessor;
		private readonly IMapper _mapper;

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="logger">The logger object</param>
		/// <param name="eventsProvider">The events provider</param>
		/// <param name="httpContextAccessor">Http context</param>
		/// <param name="mapper">mapper object</param>
		public EventsController(ILogger<EventsController> logger, IEventsProvider eventsProvider,
			IHttpContextAccessor httpContextAccessor, IMapper mapper)
		{
            // A null dependency throws at construction and names the parameter, so an action never
            // runs with a missing service.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
			_eventsProvider = eventsProvider ?? throw new ArgumentNullException(nameof(eventsProvider));
			_httpContextAccessor = httpContextAccessor ?? throw new ArgumentNullException(nameof(httpContextAccessor));
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
		}

		/// <summary>
		/// Gets a collection of simple events for your access privilege based on a query
		/// </summary>
		/// <param name="query">Events query request object</param>
		/// <param name="cancellationToken">The cancellation token</param>
		[HttpGet]
		[Produces("application/json", Type = typeof(AcsEventQueryResponse))]
		[SwaggerOperation(OperationId = "Events_Query", Tags = new[] { "Events" })]
		public async Task<IActionResult> Query([FromQuery] AcsEventQuery query, CancellationToken cancellationToken = default)
		{
			_logger.LogInformation("EventsController: GET api/events");

			// A null query ends the request with 400 and no body, before anything is mapped or
			// sent to the provider.
			if (query == null) { return BadRequest(); }

			// Unlike the event type and state controllers, this one sets no tag or integration
			// flag after mapping, so the domain query reaches the provider exactly as mapped.
			var domainCommand = _mapper.Map<AcsEventQuery, AcsEventDomainQuery>(query);
			var userContext = _httpContextAccessor.GetUserContext();
			var response = await _eventsProvider.QueryAsync(domainCommand, userContext, cancellationToken);
			var acsEventQueryResponse = _mapper.Map<AcsEventDomainQueryResponse, AcsEventQueryResponse>(response);
			return Ok(acsEventQueryResponse);
		}
	}
}
