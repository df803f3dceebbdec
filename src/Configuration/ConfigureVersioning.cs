/*
 * Registers API versioning in one extension method, adding a versioned API explorer and the
 * versioning options, and returns the collection so calls can be chained.
 */
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.AspNetCore.Mvc.Versioning;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Configuration
{
	public static class ConfigureVersioning
	{
		public static IServiceCollection AddVersioningForAms(this IServiceCollection services)
		{
			// API explorer group names are the letter v followed by the formatted version.
			services.AddVersionedApiExplorer(options => { options.GroupNameFormat = "'v'VVV"; });

			services.AddApiVersioning(options =>
			{
				options.ReportApiVersions = true;
				// A client may state the version either as a media type parameter or in the query
				// string.
				options.ApiVersionReader = ApiVersionReader.Combine(new List<IApiVersionReader>
				{
					new MediaTypeApiVersionReader(),
					new QueryStringApiVersionReader(),
				});
				// A request that states no version is served by the lowest version a controller
				// implements.
				options.AssumeDefaultVersionWhenUnspecified = true;
				options.ApiVersionSelector = new LowestImplementedApiVersionSelector(options);
			});

			return services;
		}
	}
}
