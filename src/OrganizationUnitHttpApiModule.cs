/*
 * Defines the ABP module for the HTTP API layer. It depends on the contracts, MVC and upload HTTP
 * modules, so those are configured before it. PreConfigureServices adds this assembly as an MVC
 * application part so its controllers are discovered. ConfigureServices makes the module's
 * localization resource inherit from AbpUiResource, so keys it does not define fall back to those
 * texts.
 */
using Zalvotia.Abp.Upload;
using Zalvotia.Ics.OrganizationUnit.Localization;
using Localization.Resources.AbpUi;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.OrganizationUnit
{
    [DependsOn(
        typeof(OrganizationUnitApplicationContractsModule),
        typeof(AbpAspNetCoreMvcModule))]
    [DependsOn(typeof(UploadHttpApiModule))]
    public class OrganizationUnitHttpApiModule : AbpModule
    {
        public override void PreConfigureServices(ServiceConfigurationContext context)
        {
            PreConfigure<IMvcBuilder>(mvcBuilder =>
            {
                mvcBuilder.AddApplicationPartIfNotExists(typeof(OrganizationUnitHttpApiModule).Assembly);
            });
        }

        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            Configure<AbpLocalizationOptions>(options =>
            {
                options.Resources
                    .Get<OrganizationUnitResource>()
                    .AddBaseTypes(typeof(AbpUiResource));
            });
        }
    }
}
