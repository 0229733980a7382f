/*
 * Serves Material reads from two distributed caches and queries the repository inside a new unit
 * of work only on a miss. Lists are cached per host and include shared materials whose HostId is
 * null or empty, newest first. MaterialCacheItemInvalidator clears them by the same key.
 */
using System.Linq.Dynamic.Core;

namespace Rallavel.Bmm;

/// <summary>
/// 材料数据缓存
/// </summary>
[DependencyInjection]
public class MaterialStore
{
    public MaterialStore(IRepository<Material> materialRepository,
        IDistributedCache<Material, Guid> cache,
        IDistributedCache<IEnumerable<Material>> caches,
        IUnitOfWorkManager unitOfWorkManager)
    {
        MaterialRepository = materialRepository;
        Cache = cache;
        Caches = caches;
        UnitOfWorkManager = unitOfWorkManager;
    }

    protected IRepository<Material> MaterialRepository { get; }
    protected IDistributedCache<Material, Guid> Cache { get; }
    protected IDistributedCache<IEnumerable<Material>> Caches { get; }
    protected IUnitOfWorkManager UnitOfWorkManager { get; }

    public async Task<Material> GetAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return await Cache.GetOrAddAsync(id,
            async () =>
            {
                await using var uow = UnitOfWorkManager.Begin();
                return await MaterialRepository.FirstOrDefaultAsync(f => f.Id == id, cancellationToken);
            },
            cancellationToken: cancellationToken);
    }

    public async Task<IEnumerable<Material>> GetListAsync(string? hostId, CancellationToken cancellationToken = default)
    {
        // Null and "" map to one key. Both inputs select just the shared materials, so they can
        // share the entry.
        var cacheKey = hostId ?? "";
        return await Caches.GetOrAddAsync(cacheKey,
            async () =>
            {
                await using var uow = UnitOfWorkManager.Begin();
                var materialQuery = await MaterialRepository.GetQueryableAsync(cancellationToken);

                // A change to a shared material touches every host's list, which is why the
                // invalidator clears them all.
                materialQuery = materialQuery.Where(f => f.HostId == hostId || f.HostId == null || f.HostId == "");

                materialQuery = materialQuery.OrderByDescending(x => x.CreationTime);

                return await MaterialRepository.AsyncExecuter.ToListAsync(materialQuery);
            },
            cancellationToken: cancellationToken);
    }
}
