/*
 * Builds the version document from the running assembly and the API explorer's version
 * descriptions. The assembly version fills both Version and AssemblyVersion, and the product
 * version is read from the assembly file's version info. The described API versions are split by
 * their deprecation flag into supported and deprecated lists.
 */
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.Ams.Api.Models.Configurations;
using Microsoft.AspNetCore.Mvc.ApiExplorer;

namespace Ixdalin.Ams.Api.Application.Services
{
	/// <inheritdoc cref="IVersionService"/>
	public class VersionService : IVersionService
	{
		private readonly IApiVersionDescriptionProvider _apiVersionProvider;

		public VersionService(IApiVersionDescriptionProvider apiVersionProvider)
		{
			_apiVersionProvider = apiVersionProvider;
		}

		/// <summary>
		/// The build of this API and the API versions it serves.
		/// </summary>
		public Task<VersionDocument> GetAsync()
		{
			var assembly = typeof(VersionService).Assembly;
			var assemblyVersion = assembly.GetName().Version.ToString();
			var descriptions = _apiVersionProvider.ApiVersionDescriptions;

			return Task.FromResult(new VersionDocument
			{
				Version = assemblyVersion,
				AssemblyVersion = assemblyVersion,
				ProductVersion = FileVersionInfo.GetVersionInfo(assembly.Location).ProductVersion,
				SupportedVersions = descriptions.Where(d => !d.IsDeprecated).Select(d => d.ApiVersion.ToString()).ToList(),
				DeprecatedVersions = descriptions.Where(d => d.IsDeprecated).Select(d => d.ApiVersion.ToString()).ToList()
			});
		}
	}
}
