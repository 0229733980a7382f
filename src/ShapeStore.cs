/*
 * Reads shapes through the distributed cache and falls back to the repository on a miss. There is
 * one entry per shape Id and one list per map Id. ShapeCacheItemInvalidator removes both entries
 * when a shape changes and builds the list key the same way as here, so the two key formats must
 * stay equal.
 */
using Adp.Caching;
using Adp.DependencyInjection;
using Adp.Domain.Repositories;
using Adp.Domain.Services;
using Adp.Uow;
using Microsoft.Extensions.Caching.Distributed;

namespace Rallavel.Bmm;

[DependencyInjection]
public class ShapeStore
{
    public ShapeStore(IRepository<Shape> shapeRepository,
        IDistributedCache<Shape, Guid> cache,
        IDistributedCache<IEnumerable<Shape>> caches,
        IUnitOfWorkManager unitOfWorkManager)
    {
        ShapeRepository = shapeRepository;
        Cache = cache;
        Caches = caches;
        UnitOfWorkManager = unitOfWorkManager;
    }

    protected IRepository<Shape> ShapeRepository { get; }

    protected IDistributedCache<Shape, Guid> Cache { get; }

    protected IDistributedCache<IEnumerable<Shape>> Caches { get; }

    protected IUnitOfWorkManager UnitOfWorkManager { get; }

    public async Task<Shape> GetAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return await Cache.GetOrAddAsync(id,
            async () =>
            {
                // The loader begins its own unit of work, so the repository query runs inside one
                // whatever context the caller has.
                await using (var uow = UnitOfWorkManager.Begin())
                {
                    return await ShapeRepository.FirstOrDefaultAsync(f => f.Id == id, cancellationToken);
                }
            },
            cancellationToken: cancellationToken);
    }

    public async Task<IEnumerable<Shape>> GetListAsync(Guid mapId, CancellationToken cancellationToken = default)
    {
        string cacheKey = $"{mapId}";
        return await Caches.GetOrAddAsync(cacheKey,
            async () =>
            {
                await using (var uow = UnitOfWorkManager.Begin())
                {
                    var shapeQuery = await ShapeRepository.GetQueryableAsync(cancellationToken);
                    shapeQuery = shapeQuery.Where(f => f.MapId == mapId);

                    // The cached list holds the newest created shapes first.
                    shapeQuery = shapeQuery.OrderByDescending(x => x.CreationTime);

                    return await ShapeRepository.AsyncExecuter.ToListAsync(shapeQuery);
                }
            },
            () => new DistributedCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = TimeSpan.FromDays(1)
            },
            cancellationToken: cancellationToken);
    }
}
