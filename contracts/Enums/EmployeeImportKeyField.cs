/*
 * Selects which Employee property import rows are matched on.
 */
namespace Zalvotia.Ics.OrganizationUnit.Enums;

public enum EmployeeImportKeyField
{
    Code,
    Phone,
    IdCard
}
