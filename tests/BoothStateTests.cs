namespace Rallavel.Bmm.Tests;

public class BoothStateTests
{
    [Fact]
    public async Task Manager_creates_from_the_command_updates_named_fields_gets_uncached_and_deletes()
    {
        using var host = new ModuleHost();
        var id = Guid.NewGuid();

        // The command takes the show type as an int in ShowType2. The assert below expects it back
        // as the BoothShowTypes value in ShowType.
        Assert.True((await host.Get<BoothStateManager>().CreateAsync(new()
        {
            Id = id, StateCaption = "booked", Color = 255, IsDefault = true, ShowType2 = (int)BoothShowTypes.MismatchWarn, ShowIndex = 3, ExhibitionId = "ex1"
        })).Succeed);
        var created = await host.Get<BoothStateManager>().GetAsync(id);
        Assert.NotNull(created);
        Assert.Equal(("booked", 255, true, BoothShowTypes.MismatchWarn, 3, "ex1"),
            (created.StateCaption, created.Color, created.IsDefault, created.ShowType, created.ShowIndex, created.ExhibitionId));

        // Update is JSON naming only the fields to change. The next assert checks that the caption
        // and ShowIndex keep their values.
        Assert.True((await host.Get<BoothStateManager>().UpdateAsync(new() { Id = id, Update = """{"Color":7}""" })).Succeed);
        var updated = await host.Get<BoothStateManager>().GetAsync(id);
        Assert.Equal((7, "booked", 3), (updated!.Color, updated.StateCaption, updated.ShowIndex));

        Assert.True((await host.Get<BoothStateManager>().DeleteAsync(new() { Id = id })).Succeed);
        // A deleted id gives null rather than throwing.
        Assert.Null(await host.Get<BoothStateManager>().GetAsync(id));
    }

    [Fact]
    public async Task Store_caches_by_id_and_lists_own_and_shared_states_newest_first_until_a_change_clears_them()
    {
        using var host = new ModuleHost();
        var manager = host.Get<BoothStateManager>();
        var shared = Guid.NewGuid();
        var own = Guid.NewGuid();
        await manager.CreateAsync(new() { Id = shared, StateCaption = "shared", ExhibitionId = "" });
        await manager.CreateAsync(new() { Id = Guid.NewGuid(), StateCaption = "other", ExhibitionId = "ex2" });
        await manager.CreateAsync(new() { Id = own, StateCaption = "own", ExhibitionId = "ex1" });

        // "shared" has an empty ExhibitionId, so it is listed for ex1, while ex2's state is left
        // out. "own" comes first because it was created last.
        Assert.Equal(new[] { "own", "shared" }, (await host.Get<BoothStateStore>().GetListAsync("ex1")).Select(s => s.StateCaption));
        Assert.Equal("own", (await host.Get<BoothStateStore>().GetAsync(own))!.StateCaption);

        // A write that bypasses the repositories raises no event, so the cached entries stay.
        await host.ExecuteSqlAsync("UPDATE AdpBoothStates SET StateCaption = {0} WHERE ExhibitionId = {1}", "raw", "ex1");
        Assert.Equal("own", (await host.Get<BoothStateStore>().GetAsync(own))!.StateCaption);
        Assert.Contains("own", (await host.Get<BoothStateStore>().GetListAsync("ex1")).Select(s => s.StateCaption));

        // An update through the manager raises the change event, which clears this state's entry
        // and ex1's list. Only then does the raw caption show.
        await host.Get<BoothStateManager>().UpdateAsync(new() { Id = own, Update = """{"Color":1}""" });
        Assert.Equal("raw", (await host.Get<BoothStateStore>().GetAsync(own))!.StateCaption);
        Assert.Contains("raw", (await host.Get<BoothStateStore>().GetListAsync("ex1")).Select(s => s.StateCaption));

        await host.Get<BoothStateManager>().DeleteAsync(new() { Id = own });
        // A delete also raises the event, so neither the item nor the list keeps the removed
        // state.
        Assert.Null(await host.Get<BoothStateStore>().GetAsync(own));
        Assert.Equal(new[] { "shared" }, (await host.Get<BoothStateStore>().GetListAsync("ex1")).Select(s => s.StateCaption));

        // A shared state is in every exhibition's list, so its change clears them all.
        await host.Get<BoothStateManager>().UpdateAsync(new() { Id = shared, Update = """{"StateCaption":"shared2"}""" });
        Assert.Equal(new[] { "shared2" }, (await host.Get<BoothStateStore>().GetListAsync("ex1")).Select(s => s.StateCaption));
    }
}
