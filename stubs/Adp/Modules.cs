// Stand-in for the Adp framework's module steps, its host, and the Mediation library, which can't be
// had: the called members only. AdpApplication is the one entry that loads a module.
using Adp.AutoMapper;
using Adp.Caching;
using Adp.Data;
using Adp.DependencyInjection;
using Adp.Domain.Repositories;
using Adp.Domain.Services;
using Adp.Helpers;
using Adp.ObjectMapping;
using Adp.Uow;
using AutoMapper;
using Mediation;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace Mediation
{
    public interface IRequest<out TResponse>
    {
    }

    public class MediationBuilder
    {
        public List<Assembly> Assemblies { get; } = new();

        public MediationBuilder AddAssemblies(params Assembly[] assemblies)
        {
            Assemblies.AddRange(assemblies);
            return this;
        }
    }
}

namespace Adp.AutoMapper
{
    public interface IOnAutoMapperConfigurationContext
    {
        /// <summary>Adds the AutoMapper profiles of T's assembly.</summary>
        void AddMaps<T>();
    }

    public interface IOnConfigureAutoMapperStep
    {
        void ConfigureAutoMapper(IOnAutoMapperConfigurationContext context);
    }
}

namespace Adp.Modules
{
    public interface IAdpModule
    {
    }

    public interface IConfigureServiceContext
    {
        void PreConfigure<TOptions>(Action<TOptions> configure);
    }

    public interface IOnPreConfigureServiceStep
    {
        void PreConfigureService(IConfigureServiceContext services);
    }

    public static class AdpApplication
    {
        /// <summary>
        /// Loads the module: runs its pre-configure step and hands the mediation actions the builder,
        /// runs its AutoMapper step, and registers the framework's services, the DbContext (one a scope)
        /// and the module's [DependencyInjection] classes and domain services.
        /// </summary>
        public static ServiceProvider Load<TModule, TDbContext>(Action<DbContextOptionsBuilder> configureDbContext)
            where TModule : IAdpModule, new()
            where TDbContext : DbContext
        {
            var module = new TModule();
            var context = new ConfigureServiceContext();
            (module as IOnPreConfigureServiceStep)?.PreConfigureService(context);
            var mediation = new MediationBuilder();
            foreach (var configure in context.Actions.OfType<Action<MediationBuilder>>())
                configure(mediation);
            var mapping = new MapperConfiguration(expression =>
                (module as IOnConfigureAutoMapperStep)?.ConfigureAutoMapper(new AutoMapperConfigurationContext(expression)));

            var services = new ServiceCollection();
            services.AddSingleton(mediation);
            services.AddSingleton(mapping.CreateMapper());
            services.AddSingleton<IObjectMapper, AutoMapperObjectMapper>();
            services.AddSingleton<IPopulateObjectHepler, PopulateObjectHepler>();
            services.AddSingleton<IUnitOfWorkManager, UnitOfWorkManager>();
            services.AddDistributedMemoryCache();
            services.AddSingleton(typeof(IDistributedCache<,>), typeof(DistributedCache<,>));
            services.AddSingleton(typeof(IDistributedCache<>), typeof(DistributedCache<>));
            services.AddDbContext<TDbContext>(configureDbContext);
            services.AddScoped<DbContext>(provider => provider.GetRequiredService<TDbContext>());
            services.AddScoped(typeof(IRepository<>), typeof(EfCoreRepository<>));
            foreach (var type in typeof(TModule).Assembly.GetTypes().Where(t => t is { IsClass: true, IsAbstract: false }))
            {
                var marked = type.IsDefined(typeof(DependencyInjectionAttribute));
                if (!marked && !type.IsSubclassOf(typeof(DomainService)))
                    continue;
                services.AddTransient(type);
                if (marked)
                    foreach (var service in type.GetInterfaces())
                        services.AddTransient(service, type);
            }

            return services.BuildServiceProvider();
        }

        /// <summary>Runs every data seed contributor in a scope of its own.</summary>
        public static async Task SeedAsync(IServiceProvider provider)
        {
            using var scope = provider.CreateScope();
            foreach (var contributor in scope.ServiceProvider.GetServices<IDataSeedContributor>())
                await contributor.SeedAsync(new DataSeedContext());
        }

        private class ConfigureServiceContext : IConfigureServiceContext
        {
            public List<object> Actions { get; } = new();

            public void PreConfigure<TOptions>(Action<TOptions> configure) => Actions.Add(configure);
        }

        private class AutoMapperConfigurationContext(IMapperConfigurationExpression expression) : IOnAutoMapperConfigurationContext
        {
            public void AddMaps<T>() => expression.AddMaps(typeof(T).Assembly);
        }
    }
}
