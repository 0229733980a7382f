/*
 * Creates, updates and deletes Shape rows, and totals booth area per exhibition. Each write method
 * returns a packable result. It is success true after the repository call, or success false with
 * an invalid code on Id when no shape matches. Create builds the entity through the AutoMapper
 * profile. Update fills the loaded entity from the command's Update text before saving it.
 */
using Adp.Domain.Repositories;
using Adp.Domain.Services;
using Adp.Helpers;
using Adp.ObjectMapping;
using Adp.Packable;

namespace Rallavel.Bmm;

public class ShapeManager : DomainService
{
    public ShapeManager(IRepository<Shape> shapeRepository,
        IRepository<Map> mapRepository,
        IObjectMapper objectMapper,
        IPopulateObjectHepler populateObjectHepler)
    {
        ShapeRepository = shapeRepository;
        MapRepository = mapRepository;
        ObjectMapper = objectMapper;
        PopulateObjectHepler = populateObjectHepler;
    }

    protected IRepository<Shape> ShapeRepository { get; }

    protected IRepository<Map> MapRepository { get; }

    protected IObjectMapper ObjectMapper { get; }

    protected IPopulateObjectHepler PopulateObjectHepler { get; }

    public async Task<IPackable> CreateAsync(ShapeCreateCommand command,
        CancellationToken cancellationToken = default)
    {
        // The profile replaces null text fields with empty strings, so the new row holds none of
        // those nulls.
        var instance = ObjectMapper.Map<ShapeCreateCommand, Shape>(command);

        await ShapeRepository.AddAsync(instance, true, cancellationToken);

        return PackableFactory.WithSucceed(true);
    }

    public async Task<IPackable> UpdateAsync(ShapeUpdateCommand command,
        CancellationToken cancellationToken = default)
    {
        var instance = await ShapeRepository.FirstOrDefaultAsync(f => f.Id == command.Id, cancellationToken);
        if (instance is null)
        {
            return PackableFactory.WithSucceed(false)
                .WithCodeInvalid("Id", "未匹配到相关信息");
        }

        // The Update text is written onto the entity loaded above, so this has to follow the null
        // check.
        PopulateObjectHepler.PopulateObject(instance, command.Update);

        await ShapeRepository.UpdateAsync(instance, true, cancellationToken);

        return PackableFactory.WithSucceed(true);
    }

    public async Task<IPackable> DeleteAsync(ShapeDeleteCommand command,
        CancellationToken cancellationToken = default)
    {
        var instance = await ShapeRepository.FirstOrDefaultAsync(f => f.Id == command.Id, cancellationToken);
        if (instance is null)
        {
            return PackableFactory.WithSucceed(false)
                .WithCodeInvalid("Id", "未匹配到相关信息");
        }

        await ShapeRepository.RemoveAsync(instance, true, cancellationToken);

        return PackableFactory.WithSucceed(true);
    }

    /// <summary>
    /// exhibitionId lives on Map, not on Shape, so the shapes are joined to that exhibition's maps
    /// to reach it.
    /// </summary>
    public async Task<double> BoothAreaAsync(string exhibitionId, CancellationToken cancellationToken = default)
    {
        var mapQuery = await MapRepository.GetQueryableAsync(cancellationToken);

        mapQuery = mapQuery.Where(f => f.ExhibitionId == exhibitionId);

        var shapeQuery = await ShapeRepository.GetQueryableAsync(cancellationToken);

        // The inner join keeps only shapes whose MapId belongs to one of this exhibition's maps.
        // For example, areas 9 and 12 on its maps and 20 on another exhibition's map sum to 21.
        var boothAreas = shapeQuery.Join(mapQuery,
            shape => shape.MapId,
            map => map.Id,
            (shape, map) => shape.BoothArea);

        return await ShapeRepository.AsyncExecuter.SumAsync(boothAreas, cancellationToken);
    }
}
