/*
 * Evicts cached booth states whenever a BoothState entity changes, so later BoothStateStore reads
 * reload from the repository. It drops the entity's own per-id entry first, then the affected
 * exhibition list entries, with a shared state clearing every list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Adp.Caching;
using Adp.DependencyInjection;
using Adp.Domain.Entities.Events;
using Adp.EventBus;




namespace Rallavel.Bmm
{
    [DependencyInjection(Include = DependencyInjectionInclude.MultiImplementation)]
    public class BoothStateCacheItemInvalidator : ILocalEventHandler<EntityChangedEventData<BoothState>>
    {
        protected IDistributedCache<BoothState, Guid> Cache { get; }
        protected IDistributedCache<IEnumerable<BoothState>> Caches { get; }

        public BoothStateCacheItemInvalidator(IDistributedCache<BoothState, Guid> cache, IDistributedCache<IEnumerable<BoothState>> caches)
        {
            Cache = cache;
            Caches = caches;
        }

        public async Task HandleEventAsync(EntityChangedEventData<BoothState> eventData)
        {
            // The per-id entry is keyed by the entity's Guid, the same key
            // BoothStateStore.GetAsync caches under.
            await Cache.RemoveAsync(eventData.Entity.Id);

            // Key must match BoothStateStore.GetListAsync. A shared state (exhibition id null or
            // empty) is in every exhibition's list, so all of them are cleared.
            if (string.IsNullOrEmpty(eventData.Entity.ExhibitionId))
                await Caches.ClearAsync();
            else
                await Caches.RemoveAsync($"{eventData.Entity.ExhibitionId}");
        }
    }
}
