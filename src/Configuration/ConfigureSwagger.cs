/*
 * Generates one OpenAPI document per discovered API version, with XML comments, annotations and an
 * OAuth2 authorization-code scheme against the given authority. A UI is then served that lists
 * each version. Both methods enumerate the same version provider, so document names and UI
 * endpoint paths line up by group name.
 */
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace Ixdalin.Ams.Api.Configuration
{
    public static class ConfigureSwagger
    {
        public static IServiceCollection AddSwaggerForAms(this IServiceCollection services, string authority)
        {
            services.AddSwaggerGen(
                options =>
                {
                    // A separate provider is built from the service collection to reach the
                    // version descriptions; the API version explorer must be registered, or
                    // GetRequiredService throws.
                    var provider = services.BuildServiceProvider().GetRequiredService<IApiVersionDescriptionProvider>();

                    foreach (var description in provider.ApiVersionDescriptions)
                    {
                        options.SwaggerDoc(description.GroupName, CreateInfoForApiVersion(description));
                    }

                    string currentAssemblyPath = AppDomain.CurrentDomain.BaseDirectory;
                    // The XML documentation file is looked up under this fixed name in the
                    // application's base directory.
                    options.IncludeXmlComments(Path.Combine(currentAssemblyPath, "Ixdalin.Ams.Api.xml"));

                    options.AddSecurityDefinition("oauth2", new OpenApiSecurityScheme
                    {
                        Type = SecuritySchemeType.OAuth2,
                        Flows = new OpenApiOAuthFlows
                        {
                            AuthorizationCode = new OpenApiOAuthFlow
                            {
                                AuthorizationUrl = new Uri(authority + "connect/authorize"),
                                TokenUrl = new Uri(authority + "connect/token"),
                                Scopes = new System.Collections.Generic.Dictionary<string, string>
                                {
                                    { ApiConstants.Scope, ApiConstants.ApiDisplayName }
                                }
                            }
                        }
                    });

                    // The requirement refers back to the oauth2 definition by its Id and asks for
                    // the API scope on every operation.
                    options.AddSecurityRequirement(new OpenApiSecurityRequirement
                   {
                       {
                           new OpenApiSecurityScheme
                           {
                               Type = SecuritySchemeType.OAuth2,
                               Reference = new OpenApiReference
                               {
                                   Type = ReferenceType.SecurityScheme,
                                   Id = "oauth2"
                               }
                           },
                           new[] { ApiConstants.Scope }
                       }
                   });

                    options.EnableAnnotations();
                }
            );

            return services;
        }

        public static IApplicationBuilder UseSwaggerForAms(this IApplicationBuilder app, IApiVersionDescriptionProvider apiVersionProvider)
        {
            // Documents are written in the Swagger 2.0 format instead of OpenAPI 3.
            app.UseSwagger(options => { options.SerializeAsV2 = true; })
                .UseSwaggerUI(options =>
                {
                    foreach (var description in apiVersionProvider.ApiVersionDescriptions)
                    {
                        // The path follows the swagger/{documentName}/swagger.json route, where
                        // the document name is the group name; for example, group v1 gives
                        // /swagger/v1/swagger.json with a title ending in V1.
                        options.SwaggerEndpoint($"/swagger/{description.GroupName}/swagger.json",
                            $"Ixdalin Access Management System API {description.GroupName.ToUpperInvariant()}");
                    }
                    // These values prefill the UI's OAuth dialog for the authorization-code flow.
                    options.OAuthClientId("AmsApiSwaggerClient");
                    options.OAuthClientSecret("Not required");
                    options.OAuthRealm("Swagger");
                });

            return app;
        }

        private static OpenApiInfo CreateInfoForApiVersion(ApiVersionDescription description)
        {
            var info = new OpenApiInfo
            {
                Title = "AmsClient",
                Version = description.ApiVersion.ToString(),
                Description = "Ixdalin Access Management System API provides set of services that allow external systems to interact with a Ixdalin Access Control System."
            };

            // Deprecated versions keep the same text with one sentence appended.
            if (description.IsDeprecated)
            {
                info.Description += " This API version has been deprecated.";
            }

            return info;
        }
    }
}
