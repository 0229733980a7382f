// Stand-in for the Adp framework's small services (object mapping, JSON populate, packable results,
// paging, units of work, data seeding, dependency-injection marks), which can't be had: the called
// members only, handing the work on to AutoMapper, Newtonsoft.Json and LINQ.
using AutoMapper;
using Newtonsoft.Json;
using System.Linq.Expressions;

namespace Adp.DependencyInjection
{
    public enum DependencyInjectionInclude
    {
        Class,
        Instance,
        MultiImplementation
    }

    /// <summary>
    /// Marks a class for registration. The stand-in registers every marked class as itself and as each
    /// of its interfaces, whatever <see cref="Include"/> says.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DependencyInjectionAttribute : Attribute
    {
        public DependencyInjectionInclude Include { get; set; }
    }
}

namespace Adp.Data
{
    public static class AdpCommonDbProperties
    {
        public static string DbTablePrefix { get; set; } = "Adp";
    }

    public class DataSeedContext
    {
    }

    public interface IDataSeedContributor
    {
        Task SeedAsync(DataSeedContext context);
    }
}

namespace Adp.Helpers
{
    public interface IPopulateObjectHepler
    {
        /// <summary>Overwrites only the members that the JSON names.</summary>
        void PopulateObject(object target, string json);
    }

    public class PopulateObjectHepler : IPopulateObjectHepler
    {
        public void PopulateObject(object target, string json) => JsonConvert.PopulateObject(json, target);
    }

    public static class AdpExtensions
    {
        public static bool IsNullOrWhiteSpace(this string? value) => string.IsNullOrWhiteSpace(value);

        public static IQueryable<T> WhereIf<T>(this IQueryable<T> query, bool condition, Expression<Func<T, bool>> predicate)
            => condition ? query.Where(predicate) : query;
    }
}

namespace Adp.ObjectMapping
{
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);
    }

    public class AutoMapperObjectMapper(IMapper mapper) : IObjectMapper
    {
        public TDestination Map<TSource, TDestination>(TSource source) => mapper.Map<TSource, TDestination>(source);
    }
}

namespace Adp.Packable
{
    public record PackableCode(string Field, string Code, string Message);

    public interface IPackable
    {
        bool Succeed { get; }

        IReadOnlyList<PackableCode> Codes { get; }

        IPackable WithCodeInvalid(string field, string message);
    }

    public static class PackableFactory
    {
        public static IPackable WithSucceed(bool succeed) => new Packable(succeed);

        private class Packable(bool succeed) : IPackable
        {
            private readonly List<PackableCode> codes = new();

            public bool Succeed { get; } = succeed;

            public IReadOnlyList<PackableCode> Codes => codes;

            public IPackable WithCodeInvalid(string field, string message)
            {
                codes.Add(new PackableCode(field, "Invalid", message));
                return this;
            }
        }
    }
}

namespace Adp.Paging
{
    public class SimplePageableQuery
    {
        /// <summary>1 for the first page.</summary>
        public int PageIndex { get; set; } = 1;

        public int PageSize { get; set; } = 10;
    }

    public interface IPagedQueryResult<T>
    {
        IReadOnlyList<T> Items { get; }

        int TotalCount { get; }
    }

    public record PagedQueryResult<T>(IReadOnlyList<T> Items, int TotalCount) : IPagedQueryResult<T>;

    public static class PagingExtensions
    {
        public static IPagedQueryResult<T> ToPagedResult<T>(this IQueryable<T> query, SimplePageableQuery page)
            => new PagedQueryResult<T>(
                query.Skip((page.PageIndex - 1) * page.PageSize).Take(page.PageSize).ToList(), query.Count());
    }
}

namespace Adp.Uow
{
    public interface IUnitOfWork : IAsyncDisposable
    {
    }

    public interface IUnitOfWorkManager
    {
        IUnitOfWork Begin();
    }

    /// <summary>The repositories save at once, so a unit of work has nothing left to do at its end.</summary>
    public class UnitOfWorkManager : IUnitOfWorkManager
    {
        public IUnitOfWork Begin() => new UnitOfWork();

        private class UnitOfWork : IUnitOfWork
        {
            public ValueTask DisposeAsync() => ValueTask.CompletedTask;
        }
    }
}
