/*
 * Declares an event type source with an asynchronous initialization that returns a bool and a
 * synchronous lookup of an EventType by id.
 */
using Ixdalin.Ams.Api.Models.Events;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.EventTypes
{
	public interface ICachedEventTypeProvider
	{
		Task<bool> InitializeAsync();

		EventType Get(string eventTypeId);
	}

}
