/*
 * Declares asynchronous access to state types, either all of them at once or a single one by its
 * id.
 */
using Ixdalin.Ams.Api.Models.States;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services.StateTypes
{
	public interface ICachedStateTypeProvider
	{
		Task<IEnumerable<StateType>> GetAllAsync();

		Task<StateType> GetAsync(string stateTypeId);
	}
}
