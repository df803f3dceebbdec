namespace Ixdalin.Ams.Api.Application.Services.Caching
{
    using System;

    /// <summary>
    /// Defines a cache entry which will expire in a specified time
    /// </summary>
    /// <typeparam name="T">Reference type stored within the cache entry</typeparam>
    public class CacheEntry<T> where T : class
    {
        #region Fields

        private readonly DateTime _expireTime;

        #endregion

        /// <summary>
        /// Creates an instance of <see cref="CacheEntry{T}"/>
        /// </summary>
        /// <param name="entry">Entity being stored in the cache</param>
        /// <param name="expires">Expire time for the cache entry</param>
        public CacheEntry(T entry, TimeSpan expires)
        {
            Value = entry;
            // The expiry is fixed at creation in UTC, so local clock or time zone changes do not
            // shift it.
            _expireTime = DateTime.UtcNow.Add(expires);
        }

        /// <summary>
        /// Value of the request response
        /// </summary>
        public T Value { get; }

        /// <summary>
        /// Indicates whether the cache entry is expired
        /// </summary>
        public bool IsExpired => DateTime.UtcNow > _expireTime;
    }
}
