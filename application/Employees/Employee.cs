/*
 * An employee record whose department, team and type are each optional, held as a nullable key
 * beside its navigation property.
 */
using Volo.Abp.Domain.Entities;
using Zalvotia.Ics.OrganizationUnit.Departments;

namespace Zalvotia.Ics.OrganizationUnit.Employees;

public class Employee : Entity<Guid>
{
    public string HeadImageUrl { get; set; }

    public string Name { get; set; }

    public string Code { get; set; }

    public Guid? DepartmentId { get; set; }

    /// <summary>
    /// The context auto-includes this reference and sets DepartmentId to null when the department
    /// is deleted.
    /// </summary>
    public Department Department { get; set; }

    public Guid? TeamId { get; set; }

    public DepartmentTeam Team { get; set; }

    public Guid? TypeId { get; set; }

    public EmployeeType Type { get; set; }

    public string IdCard { get; set; }

    public string Phone { get; set; }

    public string CardNo { get; set; }
}
