/*
 * Creates, updates and deletes maps through the repository in the same way as BoothStateManager.
 * Each call returns a packable success flag, and update and delete report an Id-invalid code when
 * no map has the given Id.
 */
using Adp.Packable;
using Adp.Domain.Services;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Threading;
using Adp.Domain.Repositories;
using Adp.Helpers;
using Adp.ObjectMapping;



namespace Rallavel.Bmm
{
    public class MapManager : DomainService
    {
        public MapManager(
            IRepository<Map> mapRepository,
            IObjectMapper objectMapper,
            IPopulateObjectHepler populateObjectHepler)
        {
            MapRepository = mapRepository;
            ObjectMapper = objectMapper;
            PopulateObjectHepler = populateObjectHepler;
        }

        protected IRepository<Map> MapRepository { get; }
        protected IObjectMapper ObjectMapper { get; }
        protected IPopulateObjectHepler PopulateObjectHepler { get; }

        public async Task<IPackable> CreateAsync(MapCreateCommand command, CancellationToken cancellationToken = default)
        {
            // The name-for-name mapping copies every command field, including defaults such as a
            // scale of 1 and 300 DPI when the caller leaves them unset.
            var map = ObjectMapper.Map<MapCreateCommand, Map>(command);

            await MapRepository.AddAsync(map, true, cancellationToken);

            return PackableFactory.WithSucceed(true);
        }

        public async Task<IPackable> UpdateAsync(MapUpdateCommand command, CancellationToken cancellationToken = default)
        {
            var map = await MapRepository.FirstOrDefaultAsync(f => f.Id == command.Id, cancellationToken);

            if (map is null)
            {
                return PackableFactory.WithSucceed(false).WithCodeInvalid("Id", "未匹配到相关信息");
            }

            // The loaded map is changed in place from the command.Update string by the populate
            // helper before it is saved.
            PopulateObjectHepler.PopulateObject(map, command.Update);

            await MapRepository.UpdateAsync(map, true, cancellationToken);

            return PackableFactory.WithSucceed(true);
        }

        public async Task<IPackable> DeleteAsync(MapDeleteCommand command, CancellationToken cancellationToken = default)
        {
            var map = await MapRepository.FirstOrDefaultAsync(f => f.Id == command.Id, cancellationToken);

            if (map is null)
            {
                return PackableFactory.WithSucceed(false).WithCodeInvalid("Id", "未匹配到相关信息");
            }

            // This line runs only once the lookup has found the map, so the repository's remove
            // call always receives an existing entity.
            await MapRepository.RemoveAsync(map, true, cancellationToken);

            return PackableFactory.WithSucceed(true);
        }

    }
}
