// Stand-in for the maker's Ixdalin.Ace.Hosting package, which no registry serves: the HTTP server
// settings and their validation, API and hosting options, the log folder, the host filter and
// request log middlewares, and certificate loading.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Ixdalin.Ace.Hosting.Configuration;
using Microsoft.AspNetCore.Http;
using Serilog;

namespace Ixdalin.Ace.Hosting.Configuration
{
    public class EndpointConfiguration
    {
        public string Scheme { get; set; } = "http";
        public string Host { get; set; } = "localhost";
        public int? Port { get; set; }
        public string CertificateFile { get; set; }
        public string CertificatePassword { get; set; }
    }

    public class HttpServerConfiguration
    {
        public Dictionary<string, EndpointConfiguration> Endpoints { get; set; } = new Dictionary<string, EndpointConfiguration>();

        /// <summary>Throws when no endpoint is given, on a scheme other than http and https, and,
        /// when strict, on an https endpoint without a certificate file.</summary>
        public void ValidateConfiguration(bool strict)
        {
            if (Endpoints.Count == 0) throw new InvalidOperationException("HttpServer: no endpoint is configured.");
            foreach (var (name, endpoint) in Endpoints)
            {
                if (endpoint.Scheme != "http" && endpoint.Scheme != "https")
                    throw new InvalidOperationException($"HttpServer: endpoint '{name}' has the unsupported scheme '{endpoint.Scheme}'.");
                if (strict && endpoint.Scheme == "https" && string.IsNullOrEmpty(endpoint.CertificateFile))
                    throw new InvalidOperationException($"HttpServer: https endpoint '{name}' names no certificate file.");
            }
        }
    }

    public class ApiOptions
    {
        public string AuthorityUrl { get; set; }
        public string ApiUrl { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }

        /// <summary>Fills what is unset: the API's own address from the first endpoint, its name and display name.</summary>
        public void SetDefaultOptions(HttpServerConfiguration server, string name, string displayName)
        {
            var endpoint = server.Endpoints.Values.First();
            ApiUrl ??= $"{endpoint.Scheme}://{endpoint.Host}:{endpoint.Port ?? (endpoint.Scheme == "https" ? 443 : 80)}/";
            Name ??= name;
            DisplayName ??= displayName;
        }
    }

    public class HostingOptions
    {
        public List<string> AllowedHosts { get; set; } = new List<string>();
    }
}

namespace Ixdalin.Ace.Hosting.Constants
{
    public static class PathConstants
    {
        public static readonly string LogPath = Path.Combine(AppContext.BaseDirectory, "Logs");
    }
}

namespace Ixdalin.Ace.Hosting.Middleware
{
    /// <summary>Answers 400 to a request whose Host header HostingOptions does not allow; "*" allows all.</summary>
    public class HostFilteringMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly HostingOptions _options;

        public HostFilteringMiddleware(RequestDelegate next, HostingOptions options)
        {
            _next = next;
            _options = options;
        }

        public Task InvokeAsync(HttpContext context)
        {
            var host = context.Request.Host.Host;
            if (_options.AllowedHosts.Any(allowed => allowed == "*" || string.Equals(allowed, host, StringComparison.OrdinalIgnoreCase)))
            {
                return _next(context);
            }

            context.Response.StatusCode = StatusCodes.Status400BadRequest;
            return Task.CompletedTask;
        }
    }

    /// <summary>Writes one log line a request: method, path, status and time taken.</summary>
    public class SerilogMiddleware
    {
        private readonly RequestDelegate _next;

        public SerilogMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        public async Task InvokeAsync(HttpContext context)
        {
            var watch = Stopwatch.StartNew();
            try
            {
                await _next(context);
            }
            finally
            {
                Log.Information("HTTP {Method} {Path} responded {StatusCode} in {Elapsed:0.0} ms",
                    context.Request.Method, context.Request.Path, context.Response.StatusCode, watch.Elapsed.TotalMilliseconds);
            }
        }
    }
}

namespace Ixdalin.Ace.Hosting.Common
{
    public static class CertificateHelper
    {
        /// <summary>Loads the endpoint's certificate file.</summary>
        public static X509Certificate2 LoadCertificate(EndpointConfiguration endpoint, bool strict) =>
            X509CertificateLoader.LoadPkcs12FromFile(endpoint.CertificateFile, endpoint.CertificatePassword);
    }
}
