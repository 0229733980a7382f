namespace Rallavel.Bmm;

/// <summary>
/// 材料数据缓存更新执行
/// </summary>
[DependencyInjection(Include = DependencyInjectionInclude.Instance)]
public class MaterialCacheItemInvalidator :
    ILocalEventHandler<EntityChangedEventData<Material>>
{
    protected IDistributedCache<Material, Guid> Cache { get; }
    protected IDistributedCache<IEnumerable<Material>> Caches { get; }

    public MaterialCacheItemInvalidator(IDistributedCache<Material, Guid> cache, IDistributedCache<IEnumerable<Material>> caches)
    {
        Cache = cache;
        Caches = caches;
    }

    /// <summary>
    /// Runs on any change to a Material. It clears the item by id and the list cached under its
    /// HostId, or every list for a shared material.
    /// </summary>
    public async Task HandleEventAsync(EntityChangedEventData<Material> eventData)
    {
        await Cache.RemoveAsync(eventData.Entity.Id);
        // A shared material (HostId null or "") is in every host's list, so all of them are cleared.
        if (string.IsNullOrEmpty(eventData.Entity.HostId))
            await Caches.ClearAsync();
        else
            await Caches.RemoveAsync(eventData.Entity.HostId);
    }
}
