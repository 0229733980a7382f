/*
 * Applies create, update and delete commands to Material rows and returns an IPackable that
 * reports success or failure. Update and delete look the row up by command.Id first and return a
 * failed result tied to the Id field when nothing matches. Creation maps the command onto a new
 * entity. GetAsync reads straight from the repository and bypasses the MaterialStore caches, so it
 * returns the stored row or null.
 */
using Microsoft.EntityFrameworkCore;

namespace Rallavel.Bmm;

/// <summary>
/// 材料领域管理
/// </summary>
public class MaterialManager : DomainService
{
    public MaterialManager(IRepository<Material> materialRepository,
        IObjectMapper objectMapper,
        IPopulateObjectHepler populateObjectHepler)
    {
        MaterialRepository = materialRepository;
        ObjectMapper = objectMapper;
        PopulateObjectHepler = populateObjectHepler;
    }

    protected IRepository<Material> MaterialRepository { get; }
    protected IObjectMapper ObjectMapper { get; }

    protected IPopulateObjectHepler PopulateObjectHepler { get; }


    public async Task<IPackable> CreateAsync(MaterialCreateCommand command,
        CancellationToken cancellationToken = default)
    {
        // Material has no Version, FileUrl or similar members, so those command values are not
        // kept on the entity.
        var material = ObjectMapper.Map<MaterialCreateCommand, Material>(command);

        await MaterialRepository.AddAsync(material, true, cancellationToken);

        return PackableFactory.WithSucceed(true);
    }

    public async Task<IPackable> UpdateAsync(MaterialUpdateCommand command,
        CancellationToken cancellationToken = default)
    {
        var material =
            await MaterialRepository.FirstOrDefaultAsync(f => f.Id == command.Id, cancellationToken);

        if (material == null)
        {
            return PackableFactory.WithSucceed(false).WithCodeInvalid(nameof(command.Id), "未匹配到相关信息");
        }

        // The JSON in command.Update is applied onto the loaded entity before it is saved.
        PopulateObjectHepler.PopulateObject(material, command.Update);

        await MaterialRepository.UpdateAsync(material, true, cancellationToken);

        return PackableFactory.WithSucceed(true);
    }

    public async Task<IPackable> DeleteAsync(MaterialDeleteCommand command,
        CancellationToken cancellationToken = default)
    {
        var material =
            await MaterialRepository.FirstOrDefaultAsync(f => f.Id == command.Id, cancellationToken);

        if (material == null)
        {
            return PackableFactory.WithSucceed(false).WithCodeInvalid(nameof(command.Id), "未匹配到相关信息");
        }

        await MaterialRepository.RemoveAsync(material, true, cancellationToken);

        return PackableFactory.WithSucceed(true);
    }

    public async Task<Material> GetAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return await MaterialRepository.FirstOrDefaultAsync(f => f.Id == id, cancellationToken);
    }
}
