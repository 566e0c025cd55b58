/*
 * A named team, tied to a department only by its DepartmentId value.
 */
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.OrganizationUnit.Departments;

public class DepartmentTeam : Entity<Guid>
{
    public Guid DepartmentId { get; set; }

    public string Name { get; set; }
}
