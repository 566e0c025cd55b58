/*
 * A vehicle: a plate number and an optional employee id, with no relationship behind it.
 */
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.OrganizationUnit.Vehicles;

public class Vehicle : Entity<Guid>
{
    public string PlateNumber { get; set; }

    public Guid? EmployeeId { get; set; }
}
