/*
 * Loads every event type tagged as integration, page by page, into a dictionary keyed by id, and
 * keeps it as one cache entry for the configured number of seconds. InitializeAsync is the only
 * path that loads or reloads, and it does so under a one-slot semaphore. Get reads whatever entry
 * was stored last, without waiting and without checking expiry, so lookups find nothing until a
 * first load succeeds.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Ams.Api.Application.Services.Caching;
using Ixdalin.Ams.Api.Configuration;
using Ixdalin.Ams.Api.Models.Events;
using Microsoft.Extensions.Logging;

namespace Ixdalin.Ams.Api.Application.Services.EventTypes
{
    /// <summary>
    /// Keeps the integration event types for <see cref="AmsApiOptions.CacheExpireTime"/> seconds.
    /// </summary>
    public class CachedEventTypeProvider : ICachedEventTypeProvider
    {
        private readonly ILogger<CachedEventTypeProvider> _logger;
        private readonly IEventTypeProvider _eventTypeProvider;
        private readonly TimeSpan _expireTime;
        /// <summary>
        /// One slot, so concurrent InitializeAsync calls load only once: the second caller waits,
        /// then finds the fresh entry and returns true.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        private CacheEntry<Dictionary<string, EventType>> _eventTypes;

        public CachedEventTypeProvider(ILogger<CachedEventTypeProvider> logger, IEventTypeProvider eventTypeProvider, AmsApiOptions options)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eventTypeProvider = eventTypeProvider ?? throw new ArgumentNullException(nameof(eventTypeProvider));
            if (options == null) throw new ArgumentNullException(nameof(options));
            // For example, a CacheExpireTime of 300 keeps each loaded set for five minutes.
            _expireTime = TimeSpan.FromSeconds(options.CacheExpireTime);
        }

        /// <inheritdoc/>
        public async Task<bool> InitializeAsync()
        {
            await _semaphore.WaitAsync();
            try
            {
                if (_eventTypes != null && !_eventTypes.IsExpired)
                {
                    return true;
                }

                // Loaded in the background, so no user context is given.
                var eventTypes = new Dictionary<string, EventType>();
                var query = new EventTypeDomainQuery { Tag = EntityTags.Integration };
                do
                {
                    var response = await _eventTypeProvider.QueryAsync(query, null);
                    foreach (var eventType in response.EventTypes)
                    {
                        // Indexing instead of Add means a repeated id keeps the last event type
                        // seen rather than throwing.
                        eventTypes[eventType.Id] = eventType;
                    }

                    // A null NextCursor ends the loop; an empty first page still stores an empty
                    // entry and returns true.
                    query.Cursor = response.NextCursor;
                } while (query.Cursor != null);

                // The field is replaced only after every page has arrived, so a failure part-way
                // through leaves the previous entry in place.
                _eventTypes = new CacheEntry<Dictionary<string, EventType>>(eventTypes, _expireTime);
                return true;
            }
            catch (Exception exception)
            {
                _logger.LogWarning(exception, "Failed to load the integration event types");
                // The exception is not rethrown: the caller learns of the failure only from false,
                // and Get keeps answering from the older entry, or with null if there is none.
                return false;
            }
            finally
            {
                // Released in finally so the slot is freed even when a page request throws.
                _semaphore.Release();
            }
        }

        /// <inheritdoc/>
        public EventType Get(string eventTypeId)
        {
            var eventTypes = _eventTypes?.Value;
            return eventTypeId != null && eventTypes != null && eventTypes.TryGetValue(eventTypeId, out var eventType) ? eventType : null;
        }
    }
}
