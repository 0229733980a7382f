/*
 * Carries out create, update and delete of booth states against the repository, each returning a
 * packable success flag rather than the entity. Updates and deletes first load the row by Id and
 * return an unsuccessful result with an Id-invalid code when nothing matches, instead of throwing.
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
    public class BoothStateManager : DomainService
    {
        public BoothStateManager(
            IRepository<BoothState> boothStateRepository,
            IObjectMapper objectMapper,
            IPopulateObjectHepler populateObjectHepler)
        {
            BoothStateRepository = boothStateRepository;
            ObjectMapper = objectMapper;
            PopulateObjectHepler = populateObjectHepler;
        }

        protected IRepository<BoothState> BoothStateRepository { get; }
        protected IObjectMapper ObjectMapper { get; }
        protected IPopulateObjectHepler PopulateObjectHepler { get; }

        public async Task<IPackable> CreateAsync(BoothStateCreateCommand command, CancellationToken cancellationToken = default)
        {
            // AutoMapper applies BoothStateAutoMapperProfile here, which also sets ShowType from
            // ShowType2.
            var boothState = ObjectMapper.Map<BoothStateCreateCommand, BoothState>(command);

            await BoothStateRepository.AddAsync(boothState, true, cancellationToken);

            return PackableFactory.WithSucceed(true);
        }

        public async Task<IPackable> UpdateAsync(BoothStateUpdateCommand command, CancellationToken cancellationToken = default)
        {
            var boothState = await BoothStateRepository.FirstOrDefaultAsync(f => f.Id == command.Id, cancellationToken);

            if (boothState is null)
            {
                return PackableFactory.WithSucceed(false).WithCodeInvalid("Id", "未匹配到相关信息");
            }

            // The loaded entity is changed in place from the command.Update string by the populate
            // helper, then saved.
            PopulateObjectHepler.PopulateObject(boothState, command.Update);

            await BoothStateRepository.UpdateAsync(boothState, true, cancellationToken);

            return PackableFactory.WithSucceed(true);
        }

        public async Task<IPackable> DeleteAsync(BoothStateDeleteCommand command, CancellationToken cancellationToken = default)
        {
            var boothState = await BoothStateRepository.FirstOrDefaultAsync(f => f.Id == command.Id, cancellationToken);

            if (boothState is null)
            {
                return PackableFactory.WithSucceed(false).WithCodeInvalid("Id", "未匹配到相关信息");
            }

            // Because removal follows the lookup, a missing Id never reaches the repository's
            // remove call.
            await BoothStateRepository.RemoveAsync(boothState, true, cancellationToken);

            return PackableFactory.WithSucceed(true);
        }

        /// <summary>
        /// Reads straight from the repository with no caching, while BoothStateStore.GetAsync is
        /// the cached path; returns null when no row has the id.
        /// </summary>
        public async Task<BoothState?> GetAsync(Guid id, CancellationToken cancellationToken = default)
        {
            return await BoothStateRepository.FirstOrDefaultAsync(f => f.Id == id, cancellationToken);
        }

    }
}
