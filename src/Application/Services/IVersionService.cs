/*
 * Declares an asynchronous fetch of the version document, which takes no arguments.
 */
using Ixdalin.Ams.Api.Models.Configurations;
using System.Threading.Tasks;

namespace Ixdalin.Ams.Api.Application.Services
{
	public interface IVersionService
	{
		Task<VersionDocument> GetAsync();
	}
}
