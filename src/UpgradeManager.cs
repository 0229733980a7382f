/*
 * Manages Upgrade records. Create, update and delete work in the same packable-result style as
 * ShapeManager. It also finds the newest release for a software type and checks whether a caller's
 * version is behind it. Both of those lookups load every matching row ordered as text in the
 * database, then reorder the rows in memory by the parsed version. Paging filters and sorts with
 * Dynamic LINQ strings taken from the query object.
 */
using Adp.Domain.Repositories;
using Adp.Domain.Services;
using Adp.Helpers;
using Adp.ObjectMapping;
using Adp.Packable;
using Adp.Paging;
using System.Linq.Dynamic.Core;

namespace Rallavel.Bmm;

public class UpgradeManager : DomainService
{
    public UpgradeManager(IRepository<Upgrade> upgradeRepository,
        IObjectMapper objectMapper,
        IPopulateObjectHepler populateObjectHepler)
    {
        UpgradeRepository = upgradeRepository;
        ObjectMapper = objectMapper;
        PopulateObjectHepler = populateObjectHepler;
    }

    protected IRepository<Upgrade> UpgradeRepository { get; }

    protected IObjectMapper ObjectMapper { get; }

    protected IPopulateObjectHepler PopulateObjectHepler { get; }

    public async Task<IPackable> CreateAsync(UpgradeCreateCommand command,
        CancellationToken cancellationToken = default)
    {
        var instance = ObjectMapper.Map<UpgradeCreateCommand, Upgrade>(command);

        await UpgradeRepository.AddAsync(instance, true, cancellationToken);

        return PackableFactory.WithSucceed(true);
    }

    public async Task<IPackable> UpdateAsync(UpgradeUpdateCommand command,
        CancellationToken cancellationToken = default)
    {
        // A missing Id gives a failure result instead of an exception; update and delete both
        // check this before touching the repository.
        var instance = await UpgradeRepository.FirstOrDefaultAsync(f => f.Id == command.Id, cancellationToken);
        if (instance is null)
        {
            return PackableFactory.WithSucceed(false)
                .WithCodeInvalid("Id", "未匹配到相关信息");
        }

        PopulateObjectHepler.PopulateObject(instance, command.Update);

        await UpgradeRepository.UpdateAsync(instance, true, cancellationToken);

        return PackableFactory.WithSucceed(true);
    }

    public async Task<IPackable> DeleteAsync(UpgradeDeleteCommand command,
        CancellationToken cancellationToken = default)
    {
        var instance = await UpgradeRepository.FirstOrDefaultAsync(f => f.Id == command.Id, cancellationToken);
        if (instance is null)
        {
            return PackableFactory.WithSucceed(false)
                .WithCodeInvalid("Id", "未匹配到相关信息");
        }

        await UpgradeRepository.RemoveAsync(instance, true, cancellationToken);

        return PackableFactory.WithSucceed(true);
    }

    /// <summary>
    /// Returns null when no row has this Id.
    /// </summary>
    public async Task<Upgrade> GetAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return await UpgradeRepository.FirstOrDefaultAsync(f => f.Id == id, cancellationToken);
    }

    /// <summary>
    /// fileType defaults to 1, while Upgrade.FileType defaults to 0, so rows stored with the entity
    /// default match only when 0 is passed.
    /// </summary>
    public async Task<Upgrade> GetNewAsync(int software = 1, int fileType = 1, CancellationToken cancellationToken = default)
    {
        var upgradeQuery = await UpgradeRepository.GetQueryableAsync(cancellationToken);
        upgradeQuery = upgradeQuery
            .Where(f => f.Software == software)
            .Where(f => f.FileType == fileType);
        upgradeQuery = upgradeQuery
            .OrderByDescending(x => x.Version)
            .ThenByDescending(x => x.PubDate)
            .ThenByDescending(x => x.CreationTime);

        // The in-memory sort below is stable. Rows with the same Version text therefore keep the
        // database tie order: newest PubDate first, then newest CreationTime.
        var upgrades = await UpgradeRepository.AsyncExecuter.ToListAsync(upgradeQuery, cancellationToken);
        return upgrades.OrderByDescending(x => ToVersion(x.Version)).FirstOrDefault();
    }

    public async Task<Upgrade> GetCheckAsync(int software = 1, string version = "",
        CancellationToken cancellationToken = default)
    {
        // Unlike GetNewAsync, no FileType filter applies here, so the newest row across all file
        // types of this software is compared.
        var upgradeQuery = await UpgradeRepository.GetQueryableAsync(cancellationToken);
        upgradeQuery = upgradeQuery
            .Where(f => f.Software == software);
        upgradeQuery = upgradeQuery
            .OrderByDescending(x => x.Version)
            .ThenByDescending(x => x.PubDate)
            .ThenByDescending(x => x.CreationTime);

        var upgrades = await UpgradeRepository.AsyncExecuter.ToListAsync(upgradeQuery, cancellationToken);
        var upgrade = upgrades.OrderByDescending(x => ToVersion(x.Version)).FirstOrDefault();
        if (upgrade is null)
            return null;

        // Both strings drop their first two characters, as ToVersion does, and null gives empty.
        // For example, "v.1.2.0" becomes "1.2.0", and a two-character input becomes empty.
        string old = version?.Length >= 2 ? version[2..] : string.Empty;
        string @new = upgrade.Version?.Length >= 2 ? upgrade.Version[2..] : string.Empty;

        // If either side has no usable version, no upgrade is offered.
        if (string.IsNullOrWhiteSpace(old) || string.IsNullOrWhiteSpace(@new))
            return null;

        // The Version constructor throws unless the text holds two to four dot-separated
        // non-negative numbers, so a caller string like "v.beta" ends in an exception, not null.
        var verOld = new Version(old);
        var verNew = new Version(@new);
        // Only a strictly older caller receives the upgrade. "v.1.2.0" against a stored "v.1.3.0"
        // returns it, and an equal or newer version returns null. Version ranks missing parts
        // lower, so "1.2" counts as older than "1.2.0".
        if (verOld.CompareTo(verNew) < 0)
        {
            return upgrade;
        }

        return null;
    }

    // The database orders versions as text, which puts "v.1.9.0" above "v.1.10.0"; so the newest is
    // picked by the number past the first two characters. One that is no number ranks last.
    private static Version ToVersion(string version)
        => version?.Length >= 2 && Version.TryParse(version[2..], out var parsed) ? parsed : null;

    public async Task<IPagedQueryResult<Upgrade>> PageAsync(UpgradePagedQuery query,
        CancellationToken cancellationToken = default)
    {
        var upgradeQuery = await UpgradeRepository.GetQueryableAsync(cancellationToken);

        if (!query.SearchText.IsNullOrWhiteSpace())
        {
            // SearchText is parsed as a Dynamic LINQ predicate over Upgrade, for example "Software
            // == 2 && FileType == 0"; text that does not parse makes this throw.
            upgradeQuery = upgradeQuery.Where(query.SearchText);
        }

        // Without SortText the default order is Version as text, so here "v.1.9.0" pages ahead of
        // "v.1.10.0", unlike in GetNewAsync.
        if (!query.SortText.IsNullOrWhiteSpace())
        {
            // SortText is a Dynamic LINQ ordering such as "PubDate desc", and it replaces the
            // default order entirely.
            upgradeQuery = upgradeQuery.OrderBy(query.SortText);
        }
        else
            upgradeQuery = upgradeQuery
                .OrderByDescending(x => x.Version)
                .ThenByDescending(x => x.PubDate)
                .ThenByDescending(x => x.CreationTime);

        // Pages the filtered, ordered query with the page settings UpgradePagedQuery inherits from
        // SimplePageableQuery.
        return upgradeQuery
            .ToPagedResult(query);
    }
}
