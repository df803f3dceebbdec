/*
 * Declares an asynchronous fetch of the service's discovery document, which takes no arguments.
 */
using Ixdalin.Ams.Api.Models.Configurations;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services
{
	public interface IDiscoveryService
	{
		Task<DiscoveryDocument> GetAsync();
	}
}
