/*
 * Registers the module's EF Core context on SQLite and builds its schema when the application
 * starts; the module depends on the contracts module.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.OrganizationUnit;

[DependsOn(typeof(OrganizationUnitApplicationContractsModule))]
public class OrganizationUnitApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // The Default connection string is read each time a context is built, so a host or test
        // can swap the database file.
        context.Services.AddDbContext<OrganizationUnitDbContext>((serviceProvider, options) =>
            options.UseSqlite(serviceProvider.GetRequiredService<IConfiguration>().GetConnectionString("Default")));
    }

    public override void OnApplicationInitialization(ApplicationInitializationContext context)
    {
        // The context is scoped, so a scope is opened to resolve it. EnsureCreated only creates
        // tables in a database that has none.
        using var scope = context.ServiceProvider.CreateScope();
        scope.ServiceProvider.GetRequiredService<OrganizationUnitDbContext>().Database.EnsureCreated();
    }
}
