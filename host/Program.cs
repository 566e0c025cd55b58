/*
 * Boots the web host. ABP modules register their services on the builder, then initialize on the
 * built provider before controllers are mapped.
 */
using Volo.Abp;
using Volo.Abp.Modularity;
using Zalvotia.Ics.OrganizationUnit;

var builder = WebApplication.CreateBuilder(args);
var abpApplication = await builder.Services.AddApplicationAsync<OrganizationUnitHttpApiHostModule>();
var app = builder.Build();
// This must run after Build, because initialization creates the database through the final
// provider.
await abpApplication.InitializeAsync(app.Services);
app.MapControllers();
await app.RunAsync();

namespace Zalvotia.Ics.OrganizationUnit
{
    [DependsOn(typeof(OrganizationUnitHttpApiModule), typeof(OrganizationUnitApplicationModule))]
    public class OrganizationUnitHttpApiHostModule : AbpModule
    {
    }
}
