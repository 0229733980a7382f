/*
 * Exercises the shape manager and store on the in-memory host: creation with null or unset
 * strings, partial updates from JSON, deletion, listing a map's shapes with the store kept current
 * after changes, and summing booth area per exhibition. FindAsync is used where the database row
 * itself must be seen, and the store where its own results are under test.
 */
namespace Rallavel.Bmm.Tests;

public class ShapeTests
{
    /// <summary>
    /// Fills every other string with an empty string so only map, area and text vary between calls;
    /// Text stays null unless given, and Id is left to callers that need to find the row later.
    /// </summary>
    private static ShapeCreateCommand NewShape(Guid mapId, double boothArea, string? text = null) => new()
    {
        MapId = mapId, BoothArea = boothArea, Text = text,
        AreaId = "", AssignUserName = "", AssignDepName = "", ReserveRemark = "", PayState = "", SigningState = ""
    };

    [Fact]
    public async Task Manager_creates_with_null_strings_stored_empty_updates_named_fields_and_deletes()
    {
        using var host = new ModuleHost();
        // Text stays null while Nodes, BoothCode and OpeningDirection are never set; Id and Follow
        // are added after construction.
        var command = NewShape(Guid.NewGuid(), 9);
        command.Id = Guid.NewGuid();
        command.Follow = 2;

        Assert.True((await host.Get<ShapeManager>().CreateAsync(command)).Succeed);
        var shape = await host.FindAsync<Shape>(command.Id);
        // All four strings come back empty rather than null, so missing strings are stored as
        // empty.
        Assert.Equal(("", "", "", "", 9d, 2), (shape!.Text, shape.Nodes, shape.BoothCode, shape.OpeningDirection, shape.BoothArea, shape.Follow));

        // The update carries only BoothCode; BoothArea still being 9 afterwards shows that fields
        // absent from the JSON keep their values.
        Assert.True((await host.Get<ShapeManager>().UpdateAsync(new() { Id = command.Id, Update = """{"BoothCode":"A1"}""" })).Succeed);
        shape = await host.FindAsync<Shape>(command.Id);
        Assert.Equal(("A1", 9d), (shape!.BoothCode, shape.BoothArea));

        Assert.True((await host.Get<ShapeManager>().DeleteAsync(new() { Id = command.Id })).Succeed);
        Assert.Null(await host.FindAsync<Shape>(command.Id));
    }

    [Fact]
    public async Task Store_lists_a_maps_shapes_newest_first_and_is_cleared_on_change()
    {
        using var host = new ModuleHost();
        var mapId = Guid.NewGuid();
        // Only this shape gets an explicit Id, because it is the one later read, updated and
        // deleted.
        var last = NewShape(mapId, 1, "second");
        last.Id = Guid.NewGuid();
        await host.Get<ShapeManager>().CreateAsync(NewShape(mapId, 1, "first"));
        // A shape on another map is created between the two, so the list must filter by map and
        // not just by position.
        await host.Get<ShapeManager>().CreateAsync(NewShape(Guid.NewGuid(), 1, "other"));
        await host.Get<ShapeManager>().CreateAsync(last);

        // Each call resolves the store in a new scope; the reads after the update and the delete
        // check that both the list and single lookups follow each change.
        async Task<string> List() => string.Join(",", (await host.Get<ShapeStore>().GetListAsync(mapId)).Select(s => s.Text));
        // "second" was created last and comes first, so the list runs newest first.
        Assert.Equal("second,first", await List());
        Assert.Equal("second", (await host.Get<ShapeStore>().GetAsync(last.Id)).Text);

        await host.Get<ShapeManager>().UpdateAsync(new() { Id = last.Id, Update = """{"Text":"2nd"}""" });
        Assert.Equal("2nd,first", await List());
        Assert.Equal("2nd", (await host.Get<ShapeStore>().GetAsync(last.Id)).Text);

        await host.Get<ShapeManager>().DeleteAsync(new() { Id = last.Id });
        Assert.Equal("first", await List());
        Assert.Null(await host.Get<ShapeStore>().GetAsync(last.Id));
    }

    [Fact]
    public async Task Booth_area_sums_the_shapes_on_the_exhibitions_maps_only()
    {
        using var host = new ModuleHost();
        // Two maps belong to exhibition ex1 and one to ex2.
        var (hall1, hall2, elsewhere) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        await host.Get<MapManager>().CreateAsync(new() { Id = hall1, ExhibitionId = "ex1" });
        await host.Get<MapManager>().CreateAsync(new() { Id = hall2, ExhibitionId = "ex1" });
        await host.Get<MapManager>().CreateAsync(new() { Id = elsewhere, ExhibitionId = "ex2" });
        await host.Get<ShapeManager>().CreateAsync(NewShape(hall1, 9));
        await host.Get<ShapeManager>().CreateAsync(NewShape(hall1, 18));
        await host.Get<ShapeManager>().CreateAsync(NewShape(hall2, 36.5));
        await host.Get<ShapeManager>().CreateAsync(NewShape(elsewhere, 100));

        // 9 + 18 on hall1 plus 36.5 on hall2 gives 63.5; the 100 on ex2's map is excluded, and an
        // exhibition with no maps sums to 0 instead of failing.
        Assert.Equal(63.5, await host.Get<ShapeManager>().BoothAreaAsync("ex1"));
        Assert.Equal(0, await host.Get<ShapeManager>().BoothAreaAsync("none"));
    }
}
