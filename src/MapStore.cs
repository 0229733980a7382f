/*
 * Reads Map rows through two distributed caches: single maps keyed by Guid, and ordered lists
 * keyed by exhibition and visibility filter. On a cache miss, each read runs its repository query
 * inside a new unit of work and stores the result for later calls with the same key.
 */
using Microsoft.EntityFrameworkCore;

namespace Rallavel.Bmm;

/// <summary>
/// 展馆缓存
/// </summary>
[DependencyInjection]
public class MapStore
{
    public MapStore(IRepository<Map> mapRepository,
        IDistributedCache<Map, Guid> cache,
        IDistributedCache<IEnumerable<Map>> caches,
        IUnitOfWorkManager unitOfWorkManager)
    {
        MapRepository = mapRepository;
        Cache = cache;
        Caches = caches;
        UnitOfWorkManager = unitOfWorkManager;
    }

    protected IRepository<Map> MapRepository { get; }
    protected IDistributedCache<Map, Guid> Cache { get; }
    protected IDistributedCache<IEnumerable<Map>> Caches { get; }
    protected IUnitOfWorkManager UnitOfWorkManager { get; }

    public async Task<Map> GetAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return await Cache.GetOrAddAsync(id,
            async () =>
            {
                // The unit of work opens only on a cache miss and is disposed when the lambda
                // returns. If no row has this id, the factory yields null.
                await using var uow = UnitOfWorkManager.Begin();
                return await MapRepository.FirstOrDefaultAsync(f => f.Id == id, cancellationToken);
            },
            cancellationToken: cancellationToken);
    }

    public async Task<IEnumerable<Map>> GetListAsync(
        string exhibitionId,
        bool? isShow = null,
        CancellationToken cancellationToken = default)
    {
        // 构建缓存key（确保不同参数产生不同key）
        string cacheKey = $"{exhibitionId}:{(isShow.HasValue ? isShow : "null")}";

        // 使用GetOrAddAsync实现缓存读取和设置
        return await Caches.GetOrAddAsync(
            cacheKey, // 缓存key
            async () =>
            {
                // 缓存不存在时执行方法
                await using var uow = UnitOfWorkManager.Begin();
                var mapQuery = await MapRepository.GetQueryableAsync(cancellationToken);

                mapQuery = mapQuery.Where(f => f.ExhibitionId == exhibitionId);
                // With isShow null, no visibility filter is applied, so shown and hidden maps both
                // return. The key then ends in "null", so "A:null" is cached apart from "A:True".
                mapQuery = mapQuery.WhereIf(isShow.HasValue, f => f.IsShow == isShow.Value);
                // Maps are ordered by ShowIndex, and equal indexes put the newest first.
                mapQuery = mapQuery.OrderBy(x => x.ShowIndex).ThenByDescending(x => x.CreationTime);

                return await MapRepository.AsyncExecuter.ToListAsync(mapQuery);
            },
            cancellationToken: cancellationToken);
    }
}
