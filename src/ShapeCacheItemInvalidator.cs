/*
 * Drops cached shape data when a Shape change event is handled. Two entries are removed: the
 * single-shape entry keyed by the entity's Id and the per-map list keyed by its MapId as text.
 * These are the same caches ShapeStore reads.
 */
using Adp.Caching;
using Adp.DependencyInjection;
using Adp.Domain.Entities.Events;
using Adp.EventBus;

namespace Rallavel.Bmm;

[DependencyInjection(Include = DependencyInjectionInclude.Class)]
public class ShapeCacheItemInvalidator : ILocalEventHandler<EntityChangedEventData<Shape>>
{
    public ShapeCacheItemInvalidator(IDistributedCache<Shape, Guid> cache,
        IDistributedCache<IEnumerable<Shape>> caches)
    {
        Cache = cache;
        Caches = caches;
    }

    protected IDistributedCache<Shape, Guid> Cache { get; }

    protected IDistributedCache<IEnumerable<Shape>> Caches { get; }

    public async Task HandleEventAsync(EntityChangedEventData<Shape> eventData)
    {
        await Cache.RemoveAsync(eventData.Entity.Id);
        // This key is built exactly as in ShapeStore.GetListAsync; if the two differ, a stale list
        // survives until its one-day expiry.
        await Caches.RemoveAsync($"{eventData.Entity.MapId}");
    }
}
