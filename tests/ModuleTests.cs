/*
 * Checks the module as the host loads it: startup wires mediation, object mapping, the stores and
 * managers, one seed contributor and one cache invalidator per cached entity, seeding can be rerun
 * with fixed keys, and each manager reports an unknown id the same way. Each test builds its own
 * ModuleHost, so it starts from an empty in-memory database that the using declaration disposes at
 * the end.
 */
using Adp.Data;
using Adp.EventBus;
using Adp.Domain.Entities.Events;
using Adp.Modules;
using Adp.ObjectMapping;
using Mediation;

namespace Rallavel.Bmm.Tests;

public class ModuleTests
{
    [Fact]
    public void Start_hands_mediation_the_assembly_maps_every_command_and_resolves_the_module_classes()
    {
        using var host = new ModuleHost();

        // The test requires the startup's assembly to be among those registered with the
        // MediationBuilder.
        Assert.Contains(typeof(RallavelBmmDomainStartup).Assembly, host.Get<MediationBuilder>().Assemblies);
        var mapper = host.Get<IObjectMapper>();
        // Each create command is mapped to its entity and one field is compared, so a missing or
        // wrong map for any of the six pairs fails here; the single-letter values only tell the
        // pairs apart.
        Assert.Equal("s", mapper.Map<BoothStateCreateCommand, BoothState>(new() { StateCaption = "s" }).StateCaption);
        Assert.Equal("m", mapper.Map<MapCreateCommand, Map>(new() { Name = "m" }).Name);
        Assert.Equal("t", mapper.Map<MapTemplateCreateCommand, MapTemplate>(new() { Name = "t" }).Name);
        Assert.Equal("n", mapper.Map<MaterialCreateCommand, Material>(new() { Name = "n" }).Name);
        Assert.Equal("a", mapper.Map<ShapeCreateCommand, Shape>(new() { AreaId = "a" }).AreaId);
        Assert.Equal("v", mapper.Map<UpgradeCreateCommand, Upgrade>(new() { Version = "v" }).Version);

        // Get opens a new scope and returns that scope's provider, so scoped stores and managers
        // resolve from it; GetService returns null instead of throwing, hence the NotNull check on
        // each type.
        var scope = host.Get<IServiceProvider>();
        foreach (var type in new[] { typeof(BoothStateStore), typeof(MapStore), typeof(MapTemplateStore), typeof(MaterialStore),
                     typeof(ShapeStore), typeof(BoothStateManager), typeof(MapManager), typeof(MapTemplateManager),
                     typeof(MaterialManager), typeof(ShapeManager), typeof(UpgradeManager) })
            Assert.NotNull(scope.GetService(type));
        // Assert.Single fails on zero or on several registrations, so these lines pin exactly one
        // seed contributor and exactly one change handler per entity, and IsType demands that
        // exact class.
        Assert.IsType<BoothStateDataSeedContributor>(Assert.Single(host.Get<IEnumerable<IDataSeedContributor>>()));
        Assert.IsType<BoothStateCacheItemInvalidator>(Assert.Single(host.Get<IEnumerable<ILocalEventHandler<EntityChangedEventData<BoothState>>>>()));
        Assert.IsType<MapCacheItemInvalidator>(Assert.Single(host.Get<IEnumerable<ILocalEventHandler<EntityChangedEventData<Map>>>>()));
        Assert.IsType<MapTemplateCacheItemInvalidator>(Assert.Single(host.Get<IEnumerable<ILocalEventHandler<EntityChangedEventData<MapTemplate>>>>()));
        Assert.IsType<MaterialCacheItemInvalidator>(Assert.Single(host.Get<IEnumerable<ILocalEventHandler<EntityChangedEventData<Material>>>>()));
        Assert.IsType<ShapeCacheItemInvalidator>(Assert.Single(host.Get<IEnumerable<ILocalEventHandler<EntityChangedEventData<Shape>>>>()));
    }

    [Fact]
    public async Task Seed_writes_seven_fixed_states_and_a_rerun_restores_them_in_place()
    {
        using var host = new ModuleHost();
        // Seeding runs against the root Provider rather than a scope from Get.
        await AdpApplication.SeedAsync(host.Provider);

        // The first seeded state has this fixed key; turning off its default flag and changing its
        // caption before a second seed shows whether the rerun overwrites the row, skips it or
        // adds another.
        var first = Guid.Parse("00000000-0000-0000-0000-000000000001");
        await host.Get<BoothStateManager>().UpdateAsync(new() { Id = first, Update = """{"StateCaption":"edited","IsDefault":false}""" });
        await AdpApplication.SeedAsync(host.Provider);

        // Sorting by ShowIndex keeps the assertions independent of the store's own order; the test
        // expects all seven seeded rows back for the argument it passes.
        var states = (await host.Get<BoothStateStore>().GetListAsync("any")).OrderBy(s => s.ShowIndex).ToList();
        Assert.Equal(Enumerable.Range(1, 7), states.Select(s => s.ShowIndex));
        // Keys end in 1 to 7 in step with ShowIndex, so the rerun reused the same rows; for i = 3
        // the interpolation gives 00000000-0000-0000-0000-000000000003, and i never exceeds 7, so
        // the last group keeps twelve digits.
        Assert.Equal(Enumerable.Range(1, 7).Select(i => Guid.Parse($"00000000-0000-0000-0000-00000000000{i}")), states.Select(s => s.Id));
        // The edited state is default again and its caption is back to the seeded text, even
        // though both were changed before the rerun.
        Assert.Equal(new[] { true, false, false, false, false, false, false }, states.Select(s => s.IsDefault));
        Assert.Equal("空闲展位", states[0].StateCaption);
        // Every row, including the rewritten one, has a CreationTime set.
        Assert.All(states, s => Assert.NotEqual(default, s.CreationTime));
    }

    [Fact]
    public async Task Every_manager_answers_an_unknown_id_on_update_and_delete_with_a_failed_result_on_Id()
    {
        using var host = new ModuleHost();
        // A fresh Guid matches nothing in the empty database.
        var id = Guid.NewGuid();
        // The same payload goes to every manager, whatever fields its entity has; the expected
        // result rests only on the id being unknown.
        const string update = """{"Name":"x"}""";

        // AssertIdNotFound needs a failed result with exactly one code, on field Id, carrying the
        // fixed not-found message, for update and delete alike.
        ModuleHost.AssertIdNotFound(await host.Get<BoothStateManager>().UpdateAsync(new() { Id = id, Update = update }));
        ModuleHost.AssertIdNotFound(await host.Get<BoothStateManager>().DeleteAsync(new() { Id = id }));
        ModuleHost.AssertIdNotFound(await host.Get<MapManager>().UpdateAsync(new() { Id = id, Update = update }));
        ModuleHost.AssertIdNotFound(await host.Get<MapManager>().DeleteAsync(new() { Id = id }));
        ModuleHost.AssertIdNotFound(await host.Get<MapTemplateManager>().UpdateAsync(new() { Id = id, Update = update }));
        ModuleHost.AssertIdNotFound(await host.Get<MapTemplateManager>().DeleteAsync(new() { Id = id }));
        ModuleHost.AssertIdNotFound(await host.Get<MaterialManager>().UpdateAsync(new() { Id = id, Update = update }));
        ModuleHost.AssertIdNotFound(await host.Get<MaterialManager>().DeleteAsync(new() { Id = id }));
        ModuleHost.AssertIdNotFound(await host.Get<ShapeManager>().UpdateAsync(new() { Id = id, Update = update }));
        ModuleHost.AssertIdNotFound(await host.Get<ShapeManager>().DeleteAsync(new() { Id = id }));
        ModuleHost.AssertIdNotFound(await host.Get<UpgradeManager>().UpdateAsync(new() { Id = id, Update = update }));
        ModuleHost.AssertIdNotFound(await host.Get<UpgradeManager>().DeleteAsync(new() { Id = id }));
    }
}
