/*
 * Employee CRUD plus an upsert path. SaveAsync takes a key from the chosen field and updates the
 * employee that matches it, or adds a new one. It then copies the input on, resolves department
 * and type by name, and saves. CreateUpdateAsync calls it keyed on Code, and ImportAsync calls it
 * once per row with the caller's field.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.OrganizationUnit.Departments;
using Zalvotia.Ics.OrganizationUnit.Employees.Dtos;
using Zalvotia.Ics.OrganizationUnit.Enums;

namespace Zalvotia.Ics.OrganizationUnit.Employees;

public class EmployeeAppService
    : CrudAppService<Employee, EmployeeDto, Guid, EmployeePagedAndSortedResultRequestDto, CreateUpdateEmployeeDto, CreateUpdateEmployeeDto>,
      IEmployeeAppService
{
    public EmployeeAppService(OrganizationUnitDbContext dbContext)
        : base(dbContext)
    {
    }

    /// <summary>
    /// For example, Code E1 updates the employee that holds E1, while an unmatched or empty code
    /// creates a new employee.
    /// </summary>
    public virtual async Task<EmployeeDto> CreateUpdateAsync(CreateUpdateEmployeeDto input)
        => (await SaveAsync(input, EmployeeImportKeyField.Code)).Adapt<EmployeeDto>();

    /// <summary>
    /// Each row commits on its own, so a failing row leaves the earlier rows saved.
    /// </summary>
    public virtual async Task ImportAsync(List<CreateUpdateEmployeeDto> input, EmployeeImportKeyField field)
    {
        foreach (var item in input)
            await SaveAsync(item, field);
    }

    public virtual async Task<ListResultDto<EmployeeDto>> GetAllListAsync()
        => new() { Items = (await DbContext.Set<Employee>().ToListAsync()).Adapt<List<EmployeeDto>>() };

    /// <summary>
    /// Filter matches a substring of name, code or phone; for example, 55 matches phone 555.
    /// </summary>
    protected override IQueryable<Employee> CreateFilteredQuery(EmployeePagedAndSortedResultRequestDto input)
        => base.CreateFilteredQuery(input)
            .WhereIf(!input.Filter.IsNullOrWhiteSpace(), e => e.Name.Contains(input.Filter) || e.Code.Contains(input.Filter) || e.Phone.Contains(input.Filter))
            .WhereIf(input.DepartmentId.HasValue, e => e.DepartmentId == input.DepartmentId);

    protected virtual async Task<Employee> SaveAsync(CreateUpdateEmployeeDto input, EmployeeImportKeyField field)
    {
        var key = field switch
        {
            EmployeeImportKeyField.Phone => input.Phone,
            EmployeeImportKeyField.IdCard => input.IdCard,
            _ => input.Code
        };
        // The enum member's name is used as the column name, so every member must name a string
        // property of Employee. A null or empty key skips the lookup, and the input always becomes
        // a new employee.
        var employee = key.IsNullOrEmpty()
            ? null
            : await DbContext.Set<Employee>().FirstOrDefaultAsync(e => EF.Property<string>(e, field.ToString()) == key);
        // When nothing matched, a new employee is added to the context before the input is mapped
        // onto it.
        employee = input.Adapt(employee ?? DbContext.Add(new Employee()).Entity);
        // A department name wins over DepartmentId. An unknown name creates a department that is
        // saved with the employee, so later rows with the same name find it.
        if (!input.DepartmentName.IsNullOrWhiteSpace())
            employee.Department = await DbContext.Set<Department>().FirstOrDefaultAsync(d => d.Name == input.DepartmentName)
                ?? new Department { Name = input.DepartmentName };
        if (!input.TypeName.IsNullOrWhiteSpace())
            employee.Type = await DbContext.Set<EmployeeType>().FirstOrDefaultAsync(t => t.Name == input.TypeName)
                ?? new EmployeeType { Name = input.TypeName };
        await DbContext.SaveChangesAsync();
        return employee;
    }
}
