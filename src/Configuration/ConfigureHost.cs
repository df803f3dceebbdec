/*
 * Sets up Kestrel listeners from the HttpServer:Endpoints configuration section. Each named
 * endpoint is bound to one or more addresses on a port, and https endpoints get a certificate.
 * Configuration and host environment come from the application's service provider, so both must be
 * registered before Kestrel is configured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Ixdalin.Ace.Hosting.Common;
using Ixdalin.Ace.Hosting.Configuration;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;


namespace Ixdalin.Ams.Api.Configuration
{
    public static class ConfigureHost
    {
        public static void ConfigureKestrel(this KestrelServerOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            var configuration = options.ApplicationServices.GetRequiredService<IConfiguration>();
            var environment = options.ApplicationServices.GetRequiredService<IHostEnvironment>();

            // Each child section is bound onto a new EndpointConfiguration, keyed by the section
            // name.
            Dictionary<string, EndpointConfiguration> endpoints = configuration.GetSection("HttpServer:Endpoints")
                .GetChildren()
                .ToDictionary(section => section.Key, section =>
                {
                    var endpointConfiguration = new EndpointConfiguration();
                    section.Bind(endpointConfiguration);
                    return endpointConfiguration;
                });

            foreach (var endpoint in endpoints)
            {
                EndpointConfiguration config = endpoint.Value;

                // A missing port falls back to the scheme default: an https endpoint without Port
                // listens on 443, and any other endpoint listens on 80.
                int port = config.Port ?? (config.Scheme == "https" ? 443 : 80);

                var ipAddresses = new List<IPAddress>();
                // localhost binds both loopback addresses, a literal IP binds just that address,
                // and any other host name binds the IPv6 any-address.
                if (config.Host == "localhost")
                {
                    ipAddresses.Add(IPAddress.IPv6Loopback);
                    ipAddresses.Add(IPAddress.Loopback);
                }
                else if (IPAddress.TryParse(config.Host, out IPAddress address))
                {
                    ipAddresses.Add(address);
                }
                else
                {
                    ipAddresses.Add(IPAddress.IPv6Any);
                }

                foreach (IPAddress ipAddress in ipAddresses)
                {
                    options.Listen(ipAddress, port, listenOptions =>
                    {
                        if (config.Scheme == "https")
                        {
                            // The certificate is loaded inside each listen callback, so a
                            // localhost https endpoint loads it once per loopback address; the
                            // flag is true outside Development.
                            X509Certificate2 certificate = CertificateHelper.LoadCertificate(config, !environment.IsDevelopment());
                            listenOptions.UseHttps(certificate);
                        }
                    });
                }
            }

            // Clearing the minimum data rate stops Kestrel from ending requests whose bodies
            // arrive slowly.
            options.Limits.MinRequestBodyDataRate = null;
        }
    }
}
