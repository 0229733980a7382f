/*
 * Tests the upgrade manager's create, update, get and delete, its choice of the newest version per
 * software and file type, its check that offers that version only to an older client version, and
 * its filtered, sorted paging. HostWith seeds every row with the same publish date, so the date
 * cannot separate them.
 */
namespace Rallavel.Bmm.Tests;

public class UpgradeTests
{
    /// <summary>
    /// Returns the host undisposed; each caller owns it and disposes it through its using
    /// declaration.
    /// </summary>
    private static async Task<ModuleHost> HostWith(params (int Software, int FileType, string Version)[] upgrades)
    {
        var host = new ModuleHost();
        foreach (var (software, fileType, version) in upgrades)
            await host.Get<UpgradeManager>().CreateAsync(new()
            {
                Software = software, FileType = fileType, Version = version, PubDate = new DateTime(2026, 1, 1), Introduction = "", FileUrl = ""
            });
        return host;
    }

    [Fact]
    public async Task Manager_creates_from_the_command_updates_named_fields_gets_and_deletes()
    {
        using var host = await HostWith((1, 0, "v.1.0.0"));
        // The only row for software 1 and file type 0 is the newest, which gives the test its id.
        var id = (await host.Get<UpgradeManager>().GetNewAsync(1, 0)).Id;

        // Only Download and FileUrl change; Version, Software and FileType come back as created.
        Assert.True((await host.Get<UpgradeManager>().UpdateAsync(new() { Id = id, Update = """{"Download":5,"FileUrl":"/pc.zip"}""" })).Succeed);
        var upgrade = await host.Get<UpgradeManager>().GetAsync(id);
        Assert.Equal(("v.1.0.0", 5, "/pc.zip", 1, 0), (upgrade.Version, upgrade.Download, upgrade.FileUrl, upgrade.Software, upgrade.FileType));

        Assert.True((await host.Get<UpgradeManager>().DeleteAsync(new() { Id = id })).Succeed);
        Assert.Null(await host.Get<UpgradeManager>().GetAsync(id));
    }

    [Fact]
    public async Task Newest_is_the_highest_version_of_that_software_and_file_type_or_null()
    {
        // Of the (1, 2) rows v.1.3.0 is highest although v.1.1.0 was added last; each v.9.0.0 row
        // differs in software or file type.
        using var host = await HostWith((1, 2, "v.1.2.0"), (1, 2, "v.1.3.0"), (1, 3, "v.9.0.0"), (2, 2, "v.9.0.0"), (1, 2, "v.1.1.0"));

        Assert.Equal("v.1.3.0", (await host.Get<UpgradeManager>().GetNewAsync(1, 2)).Version);
        Assert.Null(await host.Get<UpgradeManager>().GetNewAsync(3, 2));

        // Ordinal string comparison would rank "v.1.9.0" above "v.1.10.0" because '9' follows '1',
        // so v.1.10.0 winning shows the parts are compared as numbers.
        using var tenth = await HostWith((1, 2, "v.1.10.0"), (1, 2, "v.1.9.0"));
        Assert.Equal("v.1.10.0", (await tenth.Get<UpgradeManager>().GetNewAsync(1, 2)).Version);
        // GetCheckAsync takes software and client version; 1.10.0 beats 1.9.5, so the newest is
        // offered.
        Assert.Equal("v.1.10.0", (await tenth.Get<UpgradeManager>().GetCheckAsync(1, "v.1.9.5"))?.Version);
    }

    [Fact]
    public async Task Check_returns_the_newest_only_to_an_older_version()
    {
        using var host = await HostWith((1, 0, "v.1.2.0"), (1, 0, "v.1.3.0"), (2, 0, "v.9.0.0"));
        var manager = host.Get<UpgradeManager>();

        // v.1.2.9 is older than v.1.3.0 and receives it; an equal or newer version, the malformed
        // "v." and software with no rows all get null.
        Assert.Equal("v.1.3.0", (await manager.GetCheckAsync(1, "v.1.2.9"))?.Version);
        Assert.Null(await manager.GetCheckAsync(1, "v.1.3.0"));
        Assert.Null(await manager.GetCheckAsync(1, "v.2.0.0"));
        Assert.Null(await manager.GetCheckAsync(1, "v."));
        Assert.Null(await manager.GetCheckAsync(3, "v.1.0.0"));
    }

    [Fact]
    public async Task Check_is_null_when_the_newest_version_is_too_short()
    {
        // A newest version of just "v" yields null instead of an update or an exception.
        using var host = await HostWith((1, 0, "v"));

        Assert.Null(await host.Get<UpgradeManager>().GetCheckAsync(1, "v.1.0.0"));
    }

    [Fact]
    public async Task Page_filters_with_SearchText_orders_with_SortText_and_counts_all_matches()
    {
        using var host = await HostWith((1, 0, "v.1.0.0"), (1, 0, "v.1.1.0"), (1, 0, "v.1.2.0"), (2, 0, "v.9.0.0"));
        var manager = host.Get<UpgradeManager>();

        // Three rows match Software == 1; sorted by Version they are 1.0, 1.1 and 1.2, so page 2
        // of size 2 holds only v.1.2.0, which shows PageIndex counts from 1 and TotalCount counts
        // every match, not the page.
        var page = await manager.PageAsync(new() { SearchText = "Software == 1", SortText = "Version", PageIndex = 2, PageSize = 2 });
        Assert.Equal(3, page.TotalCount);
        Assert.Equal("v.1.2.0", Assert.Single(page.Items).Version);

        // With no SearchText all four rows count, and with no PageIndex the first page is
        // returned; its order, v.9.0.0 then v.1.2.0, runs opposite to both insertion and version
        // order.
        var byDefault = await manager.PageAsync(new() { PageSize = 2 });
        Assert.Equal(4, byDefault.TotalCount);
        Assert.Equal(new[] { "v.9.0.0", "v.1.2.0" }, byDefault.Items.Select(u => u.Version));
    }
}
