/*
 * Evicts cached maps when a Map entity changes, removing its per-id entry and every list entry for
 * its exhibition.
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
    public class MapCacheItemInvalidator : ILocalEventHandler<EntityChangedEventData<Map>>
    {
        protected IDistributedCache<Map, Guid> Cache { get; }
        protected IDistributedCache<IEnumerable<Map>> Caches { get; }

        public MapCacheItemInvalidator(IDistributedCache<Map, Guid> cache, IDistributedCache<IEnumerable<Map>> caches)
        {
            Cache = cache;
            Caches = caches;
        }

        public async Task HandleEventAsync(EntityChangedEventData<Map> eventData)
        {
            await Cache.RemoveAsync(eventData.Entity.Id);

            // Each list key is the exhibition id, a colon and one of three suffixes; bool
            // interpolation gives "False" and "True", so for exhibition "E1" the keys "E1:null",
            // "E1:False" and "E1:True" are removed.
            await Caches.RemoveAsync($"{eventData.Entity.ExhibitionId}:null");
            await Caches.RemoveAsync($"{eventData.Entity.ExhibitionId}:{false}");
            await Caches.RemoveAsync($"{eventData.Entity.ExhibitionId}:{true}");
        }
    }
}
