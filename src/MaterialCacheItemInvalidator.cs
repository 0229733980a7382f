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
    /// HostId.
    /// </summary>
    public async Task HandleEventAsync(EntityChangedEventData<Material> eventData)
    {
        await Cache.RemoveAsync(eventData.Entity.Id);
        // Null becomes "" to match MaterialStore's list key.
        await Caches.RemoveAsync(eventData.Entity.HostId ?? "");
    }
}
