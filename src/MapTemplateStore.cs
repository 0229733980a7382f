/*
 * Serves MapTemplate reads from distributed caches and falls back to the repository on a miss.
 * Single templates are cached by id. Lists are cached per host and hold that host's templates plus
 * shared ones whose HostId is null or empty, newest first. MapTemplateCacheItemInvalidator removes
 * these entries using the same keys.
 */
using System.Linq.Dynamic.Core;

namespace Rallavel.Bmm;

/// <summary>
/// 地图数据
/// </summary>
[DependencyInjection]
public class MapTemplateStore
{
    public MapTemplateStore(IRepository<MapTemplate> mapTemplateRepository,
        IDistributedCache<MapTemplate, Guid> cache,
        IDistributedCache<IEnumerable<MapTemplate>> caches,
        IUnitOfWorkManager unitOfWorkManager)
    {
        MapTemplateRepository = mapTemplateRepository;
        Cache = cache;
        Caches = caches;
        UnitOfWorkManager = unitOfWorkManager;
    }

    protected IRepository<MapTemplate> MapTemplateRepository { get; }
    protected IDistributedCache<MapTemplate, Guid> Cache { get; }
    protected IDistributedCache<IEnumerable<MapTemplate>> Caches { get; }
    protected IUnitOfWorkManager UnitOfWorkManager { get; }

    public async Task<MapTemplate> GetAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return await Cache.GetOrAddAsync(id,
            async () =>
            {
                await using var uow = UnitOfWorkManager.Begin();
                return await MapTemplateRepository.FirstOrDefaultAsync(f => f.Id == id, cancellationToken);
            },
            cancellationToken: cancellationToken);
    }

    public async Task<IEnumerable<MapTemplate>> GetListAsync(string? hostId, CancellationToken cancellationToken = default)
    {
        // A null host and an empty host share the key "". Both inputs select only shared
        // templates, because the HostId == null and == "" tests match the same rows.
        var cacheKey = hostId ?? "";
        return await Caches.GetOrAddAsync(cacheKey,
            async () =>
            {
                // The unit of work is always disposed, so a failed query does not leave it open.
                await using var uow = UnitOfWorkManager.Begin();
                var mapTemplateQuery = await MapTemplateRepository.GetQueryableAsync(cancellationToken);

                // For host "H1", the list holds rows with HostId "H1", null or "". This is why a
                // change to a shared template must clear every list.
                mapTemplateQuery = mapTemplateQuery.Where(f => f.HostId == hostId || f.HostId == null || f.HostId == "");

                mapTemplateQuery = mapTemplateQuery.OrderByDescending(x => x.CreationTime);

                return await MapTemplateRepository.AsyncExecuter.ToListAsync(mapTemplateQuery);
            },
            cancellationToken: cancellationToken);
    }
}
