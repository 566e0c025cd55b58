/*
 * Base controller for this module; sets OrganizationUnitResource as the localization source for
 * L[...] lookups.
 */
using Zalvotia.Ics.OrganizationUnit.Localization;
using Volo.Abp.AspNetCore.Mvc;

namespace Zalvotia.Ics.OrganizationUnit
{
    public abstract class OrganizationUnitController : AbpController
    {
        protected OrganizationUnitController()
        {
            LocalizationResource = typeof(OrganizationUnitResource);
        }
    }
}
