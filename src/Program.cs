using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Autofac.Extensions.DependencyInjection;
using Ixdalin.Ams.Api.Configuration;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.WindowsServices;
using Serilog;

namespace Ixdalin.Ams.Api
{
    [ExcludeFromCodeCoverage]
    public static class Program
    {
        /// <summary>
        /// Application entry
        /// Using Kestrel instead of IIS or other options for hosting
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static Task Main(string[] args)
        {
            // AllocConsole gives a process without a console window one, so log output to the
            // console is visible when started with --console.
            if (args.Contains("--console")) ConfigureConsole();
            var host = CreateHostBuilder(args).Build();
            return host.RunAsync();
        }
        /// <summary>
        /// Builder of the instance.
        /// Using autofac for IOC and Kestrel as web server
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static IHostBuilder CreateHostBuilder(string[] args)
        {
            var currentDirectory = Directory.GetCurrentDirectory();

            // A Windows service starts with the system directory as its working directory, so the
            // content root is taken from the executable's folder instead.
            if (WindowsServiceHelpers.IsWindowsService())
            {
                // service use the about process as entry, it need be set base path to exe file
                var processModule = System.Diagnostics.Process.GetCurrentProcess().MainModule;

                var filepath = processModule.FileName;
                currentDirectory = Path.GetDirectoryName(filepath);
            }
            else
            {
                // Reading Console.WindowHeight throws when no console is attached, which routes
                // the title change into the catch instead of failing startup.
                try
                {
                    // we cant check if we are running inside a console / or any textbox
                    // atleast console window height works fine(not minimized and not maximized) in normal console application(intro IDE)
                    int windowHeight = Console.WindowHeight;
                    Console.Title = "Ixdalin.Ams.Api";
                }
                catch
                {
                    Console.WriteLine("Console title cannot be set");
                }
            }
            // The environment falls back to Production when ASPNETCORE_ENVIRONMENT is unset, which
            // also selects the HSTS branch and strict HTTP server validation.
            return Microsoft.Extensions.Hosting.Host.CreateDefaultBuilder(args)
                                                    .UseEnvironment(Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT")
                                                                    ?? "Production")
                                                    .UseServiceProviderFactory(new AutofacServiceProviderFactory())
                                                    .ConfigureWebHostDefaults(
                                                        config => config.ConfigureKestrel(options => ConfigureHost.ConfigureKestrel(options)).UseStartup<Startup>())
                                                    .ConfigureAppConfiguration((hostingContext, config) =>
                                                    {
                                                        // Sources are layered in order, so later ones win:
                                                        // environment file over base file, user file over
                                                        // both, then environment variables, then command
                                                        // line arguments.
                                                        config.AddJsonFile("appsettings.json", optional: true, reloadOnChange: true)
                                                              .AddJsonFile($"appsettings.{hostingContext.HostingEnvironment.EnvironmentName}.json", optional: true, reloadOnChange: true)
                                                              .AddJsonFile("appsettings.User.json", optional: true, reloadOnChange: true)
                                                              .AddEnvironmentVariables()
                                                              .AddCommandLine(args);
                                                    })
                                                    .UseContentRoot(currentDirectory)
                                                    .UseSerilog((hostContext, config) => Startup.ConfigureLogging(hostContext, config), preserveStaticLogger: false, writeToProviders: false);
        }

        [DllImport("kernel32.dll")]
        static extern bool AllocConsole();
        static void ConfigureConsole()
        {
            AllocConsole();
        }
    }
}
