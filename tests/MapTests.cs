namespace Rallavel.Bmm.Tests;

public class MapTests
{
    [Fact]
    public async Task Manager_creates_from_the_command_updates_named_fields_and_deletes()
    {
        using var host = new ModuleHost();
        var id = Guid.NewGuid();

        Assert.True((await host.Get<MapManager>().CreateAsync(new() { Id = id, Name = "Hall 1", ExhibitionId = "ex1", Width = 40, ShowIndex = 2 })).Succeed);
        var map = await host.FindAsync<Map>(id);
        // The command sets no HDPI, and 300 is the default the test expects. Width comes back as a
        // double.
        Assert.Equal(("Hall 1", "ex1", 40d, 2, 300d), (map!.Name, map.ExhibitionId, map.Width, map.ShowIndex, map.HDPI));

        // The JSON may carry numbers and booleans. Fields it does not name, such as Name and
        // ShowIndex, keep their values.
        Assert.True((await host.Get<MapManager>().UpdateAsync(new() { Id = id, Update = """{"Width":55.5,"IsShow":false}""" })).Succeed);
        map = await host.FindAsync<Map>(id);
        Assert.Equal((55.5, false, "Hall 1", 2), (map!.Width, map.IsShow, map.Name, map.ShowIndex));

        Assert.True((await host.Get<MapManager>().DeleteAsync(new() { Id = id })).Succeed);
        Assert.Null(await host.FindAsync<Map>(id));
    }

    [Fact]
    public async Task Store_filters_by_exhibition_and_isShow_orders_by_ShowIndex_then_newest_and_is_cleared_on_change()
    {
        using var host = new ModuleHost();
        var (a, b, c) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        await host.Get<MapManager>().CreateAsync(new() { Id = a, Name = "a", ExhibitionId = "ex1", ShowIndex = 2 });
        await host.Get<MapManager>().CreateAsync(new() { Id = b, Name = "b", ExhibitionId = "ex1", ShowIndex = 1, IsShow = false });
        await host.Get<MapManager>().CreateAsync(new() { Id = c, Name = "c", ExhibitionId = "ex1", ShowIndex = 2 });
        await host.Get<MapManager>().CreateAsync(new() { Name = "other", ExhibitionId = "ex2" });

        async Task<string> List(bool? isShow) => string.Join(",", (await host.Get<MapStore>().GetListAsync("ex1", isShow)).Select(m => m.Name));
        // Maps are ordered by ShowIndex ascending, so b (1) comes first. Maps with equal ShowIndex
        // come newest first, so c precedes a. A null isShow lists shown and hidden maps alike, and
        // ex2's map is left out.
        Assert.Equal("b,c,a", await List(null));
        Assert.Equal("c,a", await List(true));
        Assert.Equal("b", await List(false));
        Assert.Equal("a", (await host.Get<MapStore>().GetAsync(a)).Name);

        // Hiding a moves it from the true list to the false list. Its place by ShowIndex stays the
        // same.
        await host.Get<MapManager>().UpdateAsync(new() { Id = a, Update = """{"IsShow":false,"Name":"a2"}""" });
        Assert.Equal("b,c,a2", await List(null));
        Assert.Equal("c", await List(true));
        Assert.Equal("b,a2", await List(false));
        Assert.Equal("a2", (await host.Get<MapStore>().GetAsync(a)).Name);

        await host.Get<MapManager>().DeleteAsync(new() { Id = a });
        // Deleting a clears the cached lists, so it drops out without a stale entry.
        Assert.Equal("b,c", await List(null));
        Assert.Null(await host.Get<MapStore>().GetAsync(a));
    }
}
