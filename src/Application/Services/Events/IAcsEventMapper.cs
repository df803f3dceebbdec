/*
 * Declares turning an AmsEvent into an AcsEvent, given the list of divisions the caller has been
 * granted.
 */
using Ixdalin.Ams.Api.Models.Events;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Application.Services.Events
{
	public interface IAcsEventMapper
	{
		AcsEvent Map(AmsEvent amsEvent, IReadOnlyList<string> grantedDivisions);
	}
}
