// Stand-in for the Adp framework's typed distributed cache, which can't be had: it hands the work on
// to Microsoft's IDistributedCache, storing items as JSON (Newtonsoft.Json).
using System.Collections.Concurrent;
using Microsoft.Extensions.Caching.Distributed;
using Newtonsoft.Json;

namespace Adp.Caching
{
    public interface IDistributedCache<TCacheItem, TCacheKey>
    {
        /// <summary>
        /// Returns the cached item, or runs the factory and caches what it returns (a null result is not
        /// cached). The stand-in neither hides errors nor waits for a unit of work.
        /// </summary>
        Task<TCacheItem?> GetOrAddAsync(TCacheKey key, Func<Task<TCacheItem>> factory,
            Func<DistributedCacheEntryOptions>? optionsFactory = null, bool? hideErrors = null,
            bool considerUow = false, CancellationToken cancellationToken = default);

        Task RemoveAsync(TCacheKey key, CancellationToken cancellationToken = default);

        /// <summary>Removes every item this cache has added, whatever its key.</summary>
        Task ClearAsync(CancellationToken cancellationToken = default);
    }

    public interface IDistributedCache<TCacheItem> : IDistributedCache<TCacheItem, string>
    {
    }

    public class DistributedCache<TCacheItem, TCacheKey>(IDistributedCache cache) : IDistributedCache<TCacheItem, TCacheKey>
    {
        // The keys this item type has cached, for ClearAsync.
        private static readonly ConcurrentDictionary<string, byte> CachedKeys = new();

        public async Task<TCacheItem?> GetOrAddAsync(TCacheKey key, Func<Task<TCacheItem>> factory,
            Func<DistributedCacheEntryOptions>? optionsFactory = null, bool? hideErrors = null,
            bool considerUow = false, CancellationToken cancellationToken = default)
        {
            var cacheKey = NormalizeKey(key);
            var json = await cache.GetStringAsync(cacheKey, cancellationToken);
            if (json != null)
                return JsonConvert.DeserializeObject<TCacheItem>(json);

            var item = await factory();
            if (item != null)
            {
                await cache.SetStringAsync(cacheKey, JsonConvert.SerializeObject(item),
                    optionsFactory?.Invoke() ?? new DistributedCacheEntryOptions(), cancellationToken);
                CachedKeys[cacheKey] = 0;
            }
            return item;
        }

        public Task RemoveAsync(TCacheKey key, CancellationToken cancellationToken = default)
            => cache.RemoveAsync(NormalizeKey(key), cancellationToken);

        public async Task ClearAsync(CancellationToken cancellationToken = default)
        {
            foreach (var cacheKey in CachedKeys.Keys)
                await cache.RemoveAsync(cacheKey, cancellationToken);
        }

        // Several caches use the same keys, so each item type has keys of its own.
        private static string NormalizeKey(TCacheKey key) => $"{typeof(TCacheItem).FullName}:{key}";
    }

    public class DistributedCache<TCacheItem>(IDistributedCache cache)
        : DistributedCache<TCacheItem, string>(cache), IDistributedCache<TCacheItem>
    {
    }
}
