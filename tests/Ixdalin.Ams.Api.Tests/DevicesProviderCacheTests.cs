/*
 * Tests DevicesProviderCache over a provider that counts GetDeviceAsync calls per device id and
 * knows only door-main. With a long CacheExpireTime, repeated lookups reach the provider once,
 * including lookups that found no device. With zero, a lookup made after a short delay reaches the
 * provider again.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Ams.Api.Application.Services.Caching;
using Ixdalin.Ams.Api.Application.Services.Devices;
using Ixdalin.Ams.Api.Configuration;
using Ixdalin.Ams.Api.Models.Devices;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Ixdalin.Ams.Api.Tests
{
    /// <summary>The device cache the events job and both streams look integration devices up in.</summary>
    public class DevicesProviderCacheTests
    {
        /// <summary>
        /// Answers QueryAsync with an empty response; only GetDeviceAsync calls are counted.
        /// </summary>
        private class CountingDevicesProvider : IDevicesProvider
        {
            public Dictionary<string, int> Lookups { get; } = new Dictionary<string, int>();

            public Task<DeviceDomainQueryResponse> QueryAsync(DeviceDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default) =>
                Task.FromResult(new DeviceDomainQueryResponse());

            public Task<Device> GetDeviceAsync(string deviceId, UserContext userContext, CancellationToken cancellationToken = default)
            {
                // GetValueOrDefault gives 0 on an id's first lookup, so that call records 1.
                Lookups[deviceId] = Lookups.GetValueOrDefault(deviceId) + 1;
                // Any id other than door-main yields null, which the cache is expected to remember
                // like a found device.
                return Task.FromResult(deviceId == "door-main" ? new Device { Id = deviceId } : null);
            }
        }

        [Fact]
        public async Task Lookups_WithinExpireTime_AskOnce_AndRememberUnknownDevices()
        {
            var provider = new CountingDevicesProvider();
            // CacheExpireTime is set long enough that both lookups of each id fall within it;
            // using disposes the cache at the end of the test.
            using var cache = new DevicesProviderCache(NullLogger<DevicesProviderCache>.Instance, provider, new AmsApiOptions { CacheExpireTime = 300 });

            Assert.Equal("door-main", (await cache.GetDeviceAsync("door-main", null)).Id);
            Assert.Equal("door-main", (await cache.GetDeviceAsync("door-main", null)).Id);
            // The second unknown lookup must not reach the provider either, as the count of 1
            // below checks, so null results are cached too.
            Assert.Null(await cache.GetDeviceAsync("door-unknown", null));
            Assert.Null(await cache.GetDeviceAsync("door-unknown", null));

            Assert.Equal(1, provider.Lookups["door-main"]);
            Assert.Equal(1, provider.Lookups["door-unknown"]);
        }

        [Fact]
        public async Task Lookups_AfterExpireTime_AskAgain()
        {
            var provider = new CountingDevicesProvider();
            // A zero expire time plus the 20 ms delay between lookups makes the first entry stale
            // before the second call.
            using var cache = new DevicesProviderCache(NullLogger<DevicesProviderCache>.Instance, provider, new AmsApiOptions { CacheExpireTime = 0 });

            await cache.GetDeviceAsync("door-main", null);
            await Task.Delay(20);
            await cache.GetDeviceAsync("door-main", null);

            Assert.Equal(2, provider.Lookups["door-main"]);
        }
    }
}
