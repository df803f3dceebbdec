namespace Ixdalin.Ams.Api.Application.Services.Caching
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Timers;

    using Microsoft.Extensions.Logging;

    using Ixdalin.MessageBroker.Contracts.Payloads;

    using Ixdalin.Ams.Api.Application.Services.Devices;
    using Ixdalin.Ams.Api.Configuration;
    using Ixdalin.Ams.Api.Models.Devices;

    /// <summary>
    /// Provides device caching layer for device provider
    /// </summary>
    public class DevicesProviderCache : IDevicesProviderCache
    {
        #region Fields

        private readonly IDevicesProvider _devicesProvider;
        private readonly ILogger<DevicesProviderCache> _logger;
        private readonly Dictionary<string, CacheEntry<Device>> _cache;
        private readonly TimeSpan _expireTime;
        private readonly System.Timers.Timer _timer;
        private readonly SemaphoreSlim _semaphore;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="DevicesProviderCache"/>
        /// </summary>
        /// <param name="logger">Logging utility</param>
        /// <param name="devicesProvider">Upstream device provider</param>
        /// <param name="options">ACE API options</param>
        /// <exception cref="ArgumentNullException">One of <paramref name="logger"/>, <paramref name="devicesProvider"/> and <paramref name="options"/> is <see langword="null"/></exception>
        public DevicesProviderCache(ILogger<DevicesProviderCache> logger, IDevicesProvider devicesProvider, AmsApiOptions options)
        {
            _devicesProvider = devicesProvider ?? throw new ArgumentNullException(nameof(devicesProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            if (options == null) throw new ArgumentNullException(nameof(options));

            _cache = new Dictionary<string, CacheEntry<Device>>();
            _semaphore = new SemaphoreSlim(1, 1);
            // The configured value is read as seconds, so 30 gives entries a 30-second lifetime.
            _expireTime = TimeSpan.FromSeconds(options.CacheExpireTime);
            
            // purge expired entries every minute
            _timer = new System.Timers.Timer(TimeSpan.FromMinutes(1).TotalMilliseconds)
            {
                AutoReset = true,
                Enabled = true
            };

            // The timer is already enabled before this handler is attached, so an early tick may
            // fire with no handler. Ticks run on thread-pool threads, which is why the purge takes
            // the same semaphore.
            _timer.Elapsed += RefreshTimerElapsed;
        }

        #endregion

        /// <summary>
        /// Retrieves devices with the provided domain query
        /// </summary>
        /// <param name="query">Domain query which identifies devices to return</param>
        /// <param name="userContext">User context</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns><see cref="DeviceDomainQueryResponse"/> which matches the provided query</returns>
        /// <exception cref="ArgumentNullException"><paramref name="query"/> is <see langword="null" /></exception>
        public Task<DeviceDomainQueryResponse> QueryAsync(DeviceDomainQuery query, UserContext userContext, CancellationToken cancellationToken = default)
        {
            if (query == null) throw new ArgumentNullException(nameof(query));

            // Queries always go to the provider uncached; only single-device lookups use the
            // cache.
            return _devicesProvider.QueryAsync(query, userContext, cancellationToken);
        }

        /// <summary>
        /// Retrieves a device field data for the specified device
        /// </summary>
        /// <param name="deviceId">Unique identifier for the device</param>
        /// <param name="userContext">User context</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns><see cref="Device"/> instance</returns>
        /// <exception cref="ArgumentNullException"><paramref name="deviceId"/> is <see langword="null" /> or empty</exception>
        public async Task<Device> GetDeviceAsync(string deviceId, UserContext userContext, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(deviceId)) throw new ArgumentNullException(nameof(deviceId));

            // The single-slot semaphore serialises all lookups, guarding the plain Dictionary and
            // stopping two callers from fetching the same device together.
            await _semaphore.WaitAsync(cancellationToken);

            try
            {
                // Cancellation requested after the semaphore is acquired still aborts, and the
                // finally block releases the slot.
                cancellationToken.ThrowIfCancellationRequested();

                Device device;
                if (_cache.TryGetValue(deviceId, out var entry) && !entry.IsExpired)
                {
                    // A cached null is a valid hit: the debug flag shows false, and no new lookup
                    // is made until the entry expires.
                    _logger.LogDebug("Device {0} was retrieved from cache. Is integration device: {isIntegrationDevice}", deviceId, entry.Value != null);
                    return entry.Value;
                }

                device = await _devicesProvider.GetDeviceAsync(deviceId, userContext, cancellationToken);

                // Null results are cached too, so unknown devices are not queried again until the
                // entry expires.
                _cache[deviceId] = new CacheEntry<Device>(device, _expireTime);
                _logger.LogDebug("Device {0} was written into cache. Is integration device: {isIntegrationDevice}", deviceId, device != null);
                return device;
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private void RefreshTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // A synchronous wait blocks the timer thread while any lookup, including its bus call,
            // holds the semaphore.
            _semaphore.Wait();

            try
            {
                var count = 0;
                // Keys are copied first because removing from a Dictionary while enumerating it
                // directly would throw.
                foreach (var deviceId in _cache.Keys.ToList())
                {
                    if (!_cache[deviceId].IsExpired)
                    {
                        continue;
                    }

                    _cache.Remove(deviceId);
                    count++;
                }

                if (count > 0)
                {
                    _logger.LogDebug("Purged device cache by {0} entries", count);
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Disposes the resources used by this object.
        /// </summary>
        public void Dispose()
        {
            // Only the timer is disposed; the semaphore is not, and a tick already running can
            // still finish.
            _timer?.Dispose();
        }
    }
}
