/*
 * Transfer shapes for employee types, employees and the employee list query.
 */
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.OrganizationUnit.Employees.Dtos;

public class EmployeeTypeDto : EntityDto<Guid>
{
    public string Name { get; set; }
}

public class CreateUpdateEmployeeTypeDto
{
    public string Name { get; set; }
}

public class EmployeeDto : EntityDto<Guid>
{
    public string HeadImageUrl { get; set; }

    public string Name { get; set; }

    public string Code { get; set; }

    public Guid? DepartmentId { get; set; }

    /// <summary>
    /// Mapster flattens this from the auto-included Department; it is null when the employee has no
    /// department.
    /// </summary>
    public string DepartmentName { get; set; }

    public Guid? TeamId { get; set; }

    public string TeamName { get; set; }

    public Guid? TypeId { get; set; }

    public string TypeName { get; set; }

    public string IdCard { get; set; }

    public string Phone { get; set; }

    public string CardNo { get; set; }
}

/// <summary>
/// One input serves create, update, upsert and import. It has no TeamName, so a team can be set
/// only by TeamId.
/// </summary>
public class CreateUpdateEmployeeDto
{
    public string HeadImageUrl { get; set; }

    public string Name { get; set; }

    public string Code { get; set; }

    public Guid? DepartmentId { get; set; }

    /// <summary>
    /// When not blank, this overrides DepartmentId: SaveAsync finds or creates the department by
    /// this name.
    /// </summary>
    public string DepartmentName { get; set; }

    public Guid? TeamId { get; set; }

    public Guid? TypeId { get; set; }

    /// <summary>
    /// Like DepartmentName, this overrides TypeId in SaveAsync when it is not blank.
    /// </summary>
    public string TypeName { get; set; }

    public string IdCard { get; set; }

    public string Phone { get; set; }

    public string CardNo { get; set; }
}

/// <summary>
/// Filter is searched in name, code and phone; DepartmentId narrows the list to one department.
/// </summary>
public class EmployeePagedAndSortedResultRequestDto : PagedAndSortedResultRequestDto
{
    public string Filter { get; set; }

    public Guid? DepartmentId { get; set; }
}
