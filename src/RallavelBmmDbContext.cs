using Microsoft.EntityFrameworkCore;

namespace Rallavel.Bmm;

public class RallavelBmmDbContext : DbContext
{
    public RallavelBmmDbContext(DbContextOptions<RallavelBmmDbContext> options)
        : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);

        // The tests write raw SQL against AdpBoothStates, so renaming this table or changing the
        // prefix breaks them. The other five tables follow the same prefix-plus-plural rule.
        builder.Entity<BoothState>().ToTable(RallavelBmmDbProperties.DbTablePrefix + "BoothStates", RallavelBmmDbProperties.DbSchema);
        builder.Entity<Map>().ToTable(RallavelBmmDbProperties.DbTablePrefix + "Maps", RallavelBmmDbProperties.DbSchema);
        builder.Entity<MapTemplate>().ToTable(RallavelBmmDbProperties.DbTablePrefix + "MapTemplates", RallavelBmmDbProperties.DbSchema);
        builder.Entity<Material>().ToTable(RallavelBmmDbProperties.DbTablePrefix + "Materials", RallavelBmmDbProperties.DbSchema);
        builder.Entity<Shape>().ToTable(RallavelBmmDbProperties.DbTablePrefix + "Shapes", RallavelBmmDbProperties.DbSchema);
        builder.Entity<Upgrade>().ToTable(RallavelBmmDbProperties.DbTablePrefix + "Upgrades", RallavelBmmDbProperties.DbSchema);
    }
}
