/*
 * Serves booth states through two distributed caches, one entry per Guid and one list per
 * exhibition id, filling a missing entry from the repository. BoothStateCacheItemInvalidator
 * removes these entries on entity changes using the same keys.
 */
using Adp.Caching;
using Adp.DependencyInjection;
using Adp.Domain.Repositories;
using Adp.Uow;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading;
using System.Threading.Tasks;


namespace Rallavel.Bmm
{
    [DependencyInjection]
    public class BoothStateStore
    {
        public BoothStateStore(
            IRepository<BoothState> boothStateRepository,
            IDistributedCache<BoothState, Guid> cache,
            IDistributedCache<IEnumerable<BoothState>> caches,
            IUnitOfWorkManager unitOfWorkManager)
        {
            BoothStateRepository = boothStateRepository;
            Cache = cache;
            Caches = caches;
            UnitOfWorkManager = unitOfWorkManager;
        }

        protected IRepository<BoothState> BoothStateRepository { get; }
        protected IDistributedCache<BoothState, Guid> Cache { get; }
        protected IDistributedCache<IEnumerable<BoothState>> Caches { get; }
        protected IUnitOfWorkManager UnitOfWorkManager { get; }

        public async Task<BoothState?> GetAsync(Guid id, CancellationToken cancellationToken = default)
        {
            return await Cache.GetOrAddAsync(id,
                async () =>
                {
                    // The loader opens its own unit of work for the repository query it runs on a
                    // cache miss.
                    await using var uow = UnitOfWorkManager.Begin();

                    return await BoothStateRepository.FirstOrDefaultAsync(f => f.Id == id, cancellationToken);
                },
                default, default, default, cancellationToken);
        }

        public async Task<IEnumerable<BoothState>> GetListAsync(string? exhibitionId, CancellationToken cancellationToken = default)
        {
            // Interpolating null yields an empty string, so a null and an empty exhibition id
            // share the key "".
            var cacheKey = $"{exhibitionId}";
            return await Caches.GetOrAddAsync(cacheKey,
                async () =>
                {
                    await using var uow = UnitOfWorkManager.Begin();
                    var boothStateQuery = await BoothStateRepository.GetQueryableAsync(cancellationToken);
                    // An exhibition's list also holds the shared states whose ExhibitionId is
                    // empty or null; for "E1" the query returns E1's own states plus any shared
                    // ones such as the seeded defaults.
                    boothStateQuery = boothStateQuery.Where(f => f.ExhibitionId == exhibitionId || f.ExhibitionId == "" || f.ExhibitionId == null);
                    // Newest first by creation time, not by ShowIndex.
                    boothStateQuery = boothStateQuery.OrderByDescending(x=>x.CreationTime);
                    return await BoothStateRepository.AsyncExecuter.ToListAsync(boothStateQuery);
                },
                default, default, default, cancellationToken);
        }
    }
}
