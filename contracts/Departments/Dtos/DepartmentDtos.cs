/*
 * Transfer shapes for departments, their teams and the team list query.
 */
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.OrganizationUnit.Departments.Dtos;

public class DepartmentDto : EntityDto<Guid>
{
    public string Name { get; set; }
}

public class CreateUpdateDepartmentDto
{
    public string Name { get; set; }
}

public class DepartmentTeamDto : EntityDto<Guid>
{
    public Guid DepartmentId { get; set; }

    public string Name { get; set; }
}

public class CreateDepartmentTeamDto
{
    public Guid DepartmentId { get; set; }

    public string Name { get; set; }
}

/// <summary>
/// There is no DepartmentId here, so updating a team keeps its department.
/// </summary>
public class UpdateDepartmentTeamDto
{
    public string Name { get; set; }
}

/// <summary>
/// Adds an optional department filter to the paging and sorting fields.
/// </summary>
public class DepartmentTeamGetListInput : PagedAndSortedResultRequestDto
{
    public Guid? DepartmentId { get; set; }
}
