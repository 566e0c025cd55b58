/*
 * Registers the module's localization resource, with English as the culture used when the current
 * culture has no texts.
 */
using Volo.Abp.Localization;
using Volo.Abp.Modularity;
using Zalvotia.Ics.OrganizationUnit.Localization;

namespace Zalvotia.Ics.OrganizationUnit;

public class OrganizationUnitApplicationContractsModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpLocalizationOptions>(options =>
        {
            options.Resources.Add<OrganizationUnitResource>("en");
        });
    }
}
