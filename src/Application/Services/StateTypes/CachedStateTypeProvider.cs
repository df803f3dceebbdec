/*
 * Keeps every integration-tagged state type in a dictionary by id for the configured seconds.
 * Unlike the event type cache it loads lazily: each GetAllAsync or GetAsync call goes through
 * LoadAsync, which reloads when the entry is missing or expired. Every call takes the one-slot
 * semaphore, so lookups run one at a time even while the entry is fresh.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Ams.Api.Application.Services.Caching;
using Ixdalin.Ams.Api.Configuration;
using Ixdalin.Ams.Api.Models.States;

namespace Ixdalin.Ams.Api.Application.Services.StateTypes
{
    /// <summary>
    /// Keeps the integration state types for <see cref="AmsApiOptions.CacheExpireTime"/> seconds.
    /// </summary>
    public class CachedStateTypeProvider : ICachedStateTypeProvider
    {
        private readonly IStateTypeProvider _stateTypeProvider;
        private readonly TimeSpan _expireTime;
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        private CacheEntry<Dictionary<string, StateType>> _stateTypes;

        public CachedStateTypeProvider(IStateTypeProvider stateTypeProvider, AmsApiOptions options)
        {
            _stateTypeProvider = stateTypeProvider ?? throw new ArgumentNullException(nameof(stateTypeProvider));
            if (options == null) throw new ArgumentNullException(nameof(options));
            _expireTime = TimeSpan.FromSeconds(options.CacheExpireTime);
        }

        /// <inheritdoc/>
        public async Task<IEnumerable<StateType>> GetAllAsync() => (await LoadAsync()).Values;

        /// <inheritdoc/>
        public async Task<StateType> GetAsync(string stateTypeId)
        {
            var stateTypes = await LoadAsync();
            // A null id gives null instead of reaching TryGetValue, which would throw on it.
            return stateTypeId != null && stateTypes.TryGetValue(stateTypeId, out var stateType) ? stateType : null;
        }

        /// <summary>
        /// Failures are not caught here. A failed page request reaches the caller, the semaphore is
        /// still released, and the previous entry, if any, stays until the next call tries again.
        /// </summary>
        private async Task<Dictionary<string, StateType>> LoadAsync()
        {
            await _semaphore.WaitAsync();
            try
            {
                if (_stateTypes != null && !_stateTypes.IsExpired)
                {
                    return _stateTypes.Value;
                }

                // Loaded in the background, so no user context is given.
                var stateTypes = new Dictionary<string, StateType>();
                var query = new StateTypeDomainQuery { Tag = EntityTags.Integration };
                do
                {
                    var response = await _stateTypeProvider.QueryAsync(query, null);
                    foreach (var stateType in response.StateTypes)
                    {
                        // A repeated id keeps the last state type seen.
                        stateTypes[stateType.Id] = stateType;
                    }

                    // Paging continues until the reply carries no NextCursor.
                    query.Cursor = response.NextCursor;
                } while (query.Cursor != null);

                // Stored only once every page has been read, so a partial set is never cached.
                _stateTypes = new CacheEntry<Dictionary<string, StateType>>(stateTypes, _expireTime);
                return stateTypes;
            }
            finally
            {
                _semaphore.Release();
            }
        }
    }
}
