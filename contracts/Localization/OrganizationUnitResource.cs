/*
 * An empty marker type that identifies the module's localization resource.
 */
namespace Zalvotia.Ics.OrganizationUnit.Localization;

public class OrganizationUnitResource
{
}
