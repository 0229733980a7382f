/*
 * Applies create, update and delete commands to MapTemplate rows and reports the outcome as an
 * IPackable. Create maps the command straight onto a new entity. Update and delete first load the
 * row by command.Id and return a failed packable flagged on Id when it is missing, so a bad id
 * never reaches a repository write. MapTemplateCacheItemInvalidator handles the entity change
 * events for these rows and drops the cached item and the affected lists.
 */
using Microsoft.EntityFrameworkCore;

namespace Rallavel.Bmm;

/// <summary>
/// 地图领域管理
/// </summary>
public class MapTemplateManager : DomainService
{
    public MapTemplateManager(IRepository<MapTemplate> mapTemplateRepository,
        IObjectMapper objectMapper,
        IPopulateObjectHepler populateObjectHepler)
    {
        MapTemplateRepository = mapTemplateRepository;
        ObjectMapper = objectMapper;
        PopulateObjectHepler = populateObjectHepler;
    }

    protected IRepository<MapTemplate> MapTemplateRepository { get; }
    protected IObjectMapper ObjectMapper { get; }

    protected IPopulateObjectHepler PopulateObjectHepler { get; }


    public async Task<IPackable> CreateAsync(MapTemplateCreateCommand command,
        CancellationToken cancellationToken = default)
    {
        var mapTemplate = ObjectMapper.Map<MapTemplateCreateCommand, MapTemplate>(command);

        await MapTemplateRepository.AddAsync(mapTemplate, true, cancellationToken);

        return PackableFactory.WithSucceed(true);
    }

    public async Task<IPackable> UpdateAsync(MapTemplateUpdateCommand command,
        CancellationToken cancellationToken = default)
    {
        var mapTemplate =
            await MapTemplateRepository.FirstOrDefaultAsync(f => f.Id == command.Id, cancellationToken);

        if (mapTemplate == null)
        {
            return PackableFactory.WithSucceed(false).WithCodeInvalid(nameof(command.Id), "未匹配到相关信息");
        }

        // command.Update carries the changed fields as JSON text. They are applied onto the loaded
        // entity in place, and the entity is then saved.
        PopulateObjectHepler.PopulateObject(mapTemplate, command.Update);

        await MapTemplateRepository.UpdateAsync(mapTemplate, true, cancellationToken);

        return PackableFactory.WithSucceed(true);
    }

    public async Task<IPackable> DeleteAsync(MapTemplateDeleteCommand command,
        CancellationToken cancellationToken = default)
    {
        var mapTemplate =
            await MapTemplateRepository.FirstOrDefaultAsync(f => f.Id == command.Id, cancellationToken);

        if (mapTemplate == null)
        {
            return PackableFactory.WithSucceed(false).WithCodeInvalid(nameof(command.Id), "未匹配到相关信息");
        }

        await MapTemplateRepository.RemoveAsync(mapTemplate, true, cancellationToken);

        return PackableFactory.WithSucceed(true);
    }
}
