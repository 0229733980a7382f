/*
 * Hooks the module into startup. Every AutoMapper profile in this assembly, such as the Shape and
 * Upgrade ones, is added to the mapper. The same assembly is handed to the mediation builder
 * before services are configured.
 */
using Adp.AutoMapper;
using Adp.Modules;
using Microsoft.Extensions.DependencyInjection;

namespace Rallavel.Bmm;

public class RallavelBmmDomainStartup :
    IAdpModule,
    IOnPreConfigureServiceStep,
    IOnConfigureAutoMapperStep
{
    public void ConfigureAutoMapper(IOnAutoMapperConfigurationContext context)
    {
        context.AddMaps<RallavelBmmDomainStartup>();
    }

    public void PreConfigureService(IConfigureServiceContext services)
    {
        services.PreConfigure<MediationBuilder>(builder =>
        {
            builder.AddAssemblies(typeof(RallavelBmmDomainStartup).Assembly);
        });
    }
}
