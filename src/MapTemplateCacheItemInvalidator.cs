using System.Threading.Channels;

namespace Rallavel.Bmm;

/// <summary>
/// 地图数据缓存更新执行
/// </summary>
[DependencyInjection(Include = DependencyInjectionInclude.Instance)]
public class MapTemplateCacheItemInvalidator :
    ILocalEventHandler<EntityChangedEventData<MapTemplate>>
{
    protected IDistributedCache<MapTemplate, Guid> Cache { get; }
    protected IDistributedCache<IEnumerable<MapTemplate>> Caches { get; }

    public MapTemplateCacheItemInvalidator(IDistributedCache<MapTemplate, Guid> cache,
        IDistributedCache<IEnumerable<MapTemplate>> caches)
    {
        Cache = cache;
        Caches = caches;
    }

    /// <summary>
    /// Runs on any create, update or delete of a MapTemplate. It removes that template's entry by
    /// id and the list cached under its HostId, or every list for a shared template.
    /// </summary>
    public async Task HandleEventAsync(EntityChangedEventData<MapTemplate> eventData)
    {
        await Cache.RemoveAsync(eventData.Entity.Id);
        // Uses the same key rule as MapTemplateStore.GetListAsync. A shared template (HostId null
        // or "") is in every host's list, so all of them are cleared.
        if (string.IsNullOrEmpty(eventData.Entity.HostId))
            await Caches.ClearAsync();
        else
            await Caches.RemoveAsync(eventData.Entity.HostId);
    }
}
