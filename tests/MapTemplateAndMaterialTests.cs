namespace Rallavel.Bmm.Tests;

public class MapTemplateAndMaterialTests
{
    [Fact]
    public async Task Template_manager_creates_from_the_command_updates_named_fields_and_deletes()
    {
        using var host = new ModuleHost();
        var id = Guid.NewGuid();

        Assert.True((await host.Get<MapTemplateManager>().CreateAsync(new() { Id = id, HostId = "h1", Name = "t", HDPI = 96, ShapeData = "[]" })).Succeed);
        var template = await host.FindAsync<MapTemplate>(id);
        // PageUnits is not in the command, yet the test expects 米 back as its default.
        Assert.Equal(("h1", "t", 96d, "[]", "米"), (template!.HostId, template.Name, template.HDPI, template.ShapeData, template.PageUnits));

        Assert.True((await host.Get<MapTemplateManager>().UpdateAsync(new() { Id = id, Update = """{"Name":"t2"}""" })).Succeed);
        template = await host.FindAsync<MapTemplate>(id);
        // Only Name was in the JSON, so HDPI and ShapeData stay as created.
        Assert.Equal(("t2", 96d, "[]"), (template!.Name, template.HDPI, template.ShapeData));

        Assert.True((await host.Get<MapTemplateManager>().DeleteAsync(new() { Id = id })).Succeed);
        Assert.Null(await host.FindAsync<MapTemplate>(id));
    }

    [Fact]
    public async Task Template_store_lists_the_hosts_and_shared_templates_newest_first_and_is_cleared_on_change()
    {
        using var host = new ModuleHost();
        var own = Guid.NewGuid();
        var shared = Guid.NewGuid();
        await host.Get<MapTemplateManager>().CreateAsync(new() { Id = shared, Name = "shared", HostId = "" });
        // With no Id this template gets a generated one. It only serves to show that h2's rows
        // stay out of h1's list.
        await host.Get<MapTemplateManager>().CreateAsync(new() { Name = "other", HostId = "h2" });
        await host.Get<MapTemplateManager>().CreateAsync(new() { Id = own, Name = "own", HostId = "h1" });

        async Task<string> List(string? hostId) => string.Join(",", (await host.Get<MapTemplateStore>().GetListAsync(hostId)).Select(t => t.Name));
        // h1's list holds its own template and the shared one with an empty HostId, newest first.
        // "shared" was created before "own".
        Assert.Equal("own,shared", await List("h1"));
        // A null host lists only the shared templates.
        Assert.Equal("shared", await List(null));
        Assert.Equal("own", (await host.Get<MapTemplateStore>().GetAsync(own)).Name);

        // A change clears both the list and the single cached item, so each read below sees the
        // new name.
        await host.Get<MapTemplateManager>().UpdateAsync(new() { Id = own, Update = """{"Name":"own2"}""" });
        Assert.Equal("own2,shared", await List("h1"));
        Assert.Equal("own2", (await host.Get<MapTemplateStore>().GetAsync(own)).Name);

        await host.Get<MapTemplateManager>().DeleteAsync(new() { Id = own });
        Assert.Equal("shared", await List("h1"));
        Assert.Null(await host.Get<MapTemplateStore>().GetAsync(own));

        // A shared template sits in every host's list, so its change must clear h1's list too.
        await host.Get<MapTemplateManager>().UpdateAsync(new() { Id = shared, Update = """{"Name":"shared2"}""" });
        Assert.Equal("shared2", await List("h1"));
    }

    [Fact]
    public async Task Material_manager_creates_with_host_name_and_data_updates_named_fields_gets_and_deletes()
    {
        using var host = new ModuleHost();
        var id = Guid.NewGuid();

        Assert.True((await host.Get<MaterialManager>().CreateAsync(new() { Id = id, HostId = "h1", Name = "chair", Data = """{"w":1}""" })).Succeed);
        var material = await host.Get<MaterialManager>().GetAsync(id);
        // Data is stored as the JSON text given, not parsed.
        Assert.Equal(("h1", "chair", """{"w":1}"""), (material.HostId, material.Name, material.Data));

        Assert.True((await host.Get<MaterialManager>().UpdateAsync(new() { Id = id, Update = """{"Name":"desk"}""" })).Succeed);
        material = await host.Get<MaterialManager>().GetAsync(id);
        // Renaming leaves HostId and Data as created.
        Assert.Equal(("h1", "desk", """{"w":1}"""), (material.HostId, material.Name, material.Data));

        Assert.True((await host.Get<MaterialManager>().DeleteAsync(new() { Id = id })).Succeed);
        Assert.Null(await host.Get<MaterialManager>().GetAsync(id));
    }

    [Fact]
    public async Task Material_store_lists_the_hosts_and_shared_materials_newest_first_and_is_cleared_on_change()
    {
        using var host = new ModuleHost();
        var own = Guid.NewGuid();
        var shared = Guid.NewGuid();
        await host.Get<MaterialManager>().CreateAsync(new() { Id = shared, Name = "shared", HostId = "" });
        // This material gets a generated Id and is only there to be left out of h1's list.
        await host.Get<MaterialManager>().CreateAsync(new() { Name = "other", HostId = "h2" });
        await host.Get<MaterialManager>().CreateAsync(new() { Id = own, Name = "own", HostId = "h1" });

        async Task<string> List(string? hostId) => string.Join(",", (await host.Get<MaterialStore>().GetListAsync(hostId)).Select(t => t.Name));
        Assert.Equal("own,shared", await List("h1"));
        // A null host gives the shared materials alone.
        Assert.Equal("shared", await List(null));
        Assert.Equal("own", (await host.Get<MaterialStore>().GetAsync(own)).Name);

        await host.Get<MaterialManager>().UpdateAsync(new() { Id = own, Update = """{"Name":"own2"}""" });
        Assert.Equal("own2,shared", await List("h1"));
        Assert.Equal("own2", (await host.Get<MaterialStore>().GetAsync(own)).Name);

        await host.Get<MaterialManager>().DeleteAsync(new() { Id = own });
        Assert.Equal("shared", await List("h1"));
        Assert.Null(await host.Get<MaterialStore>().GetAsync(own));

        // Changing the shared material must also clear h1's cached list.
        await host.Get<MaterialManager>().UpdateAsync(new() { Id = shared, Update = """{"Name":"shared2"}""" });
        Assert.Equal("shared2", await List("h1"));
    }
}
