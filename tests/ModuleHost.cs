using Adp.Modules;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Rallavel.Bmm.Tests;

/// <summary>
/// Loads the module through the host's entry on a kept-open in-memory SQLite database; every
/// <see cref="Get{T}"/> comes out of a scope of its own, as one request would.
/// </summary>
public sealed class ModuleHost : IDisposable
{
    private readonly SqliteConnection connection = new("Data Source=:memory:");
    private readonly List<IServiceScope> scopes = new();

    public ModuleHost()
    {
        connection.Open();
        Provider = AdpApplication.Load<RallavelBmmDomainStartup, RallavelBmmDbContext>(options => options.UseSqlite(connection));
        Get<RallavelBmmDbContext>().Database.EnsureCreated();
    }

    public ServiceProvider Provider { get; }

    public T Get<T>() where T : notnull
    {
        var scope = Provider.CreateScope();
        scopes.Add(scope);
        return scope.ServiceProvider.GetRequiredService<T>();
    }

    /// <summary>Reads a row straight from the database, past every cache.</summary>
    public async Task<T?> FindAsync<T>(Guid id) where T : class
        => await Get<RallavelBmmDbContext>().Set<T>().FindAsync(id);

    /// <summary>Writes a row behind the repositories' back, so no invalidator runs.</summary>
    public async Task ExecuteSqlAsync(string sql, params object[] parameters)
        => await Get<RallavelBmmDbContext>().Database.ExecuteSqlRawAsync(sql, parameters);

    public static void AssertIdNotFound(IPackable result)
    {
        Assert.False(result.Succeed);
        var code = Assert.Single(result.Codes);
        Assert.Equal(("Id", "未匹配到相关信息"), (code.Field, code.Message));
    }

    public void Dispose()
    {
        scopes.ForEach(scope => scope.Dispose());
        Provider.Dispose();
        connection.Dispose();
    }
}
