/*
 * Employee type CRUD goes through the base service, with one shape for create and update, plus an
 * unpaged list of all types.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.OrganizationUnit.Employees.Dtos;

namespace Zalvotia.Ics.OrganizationUnit.Employees;

public class EmployeeTypeAppService
    : CrudAppService<EmployeeType, EmployeeTypeDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateEmployeeTypeDto, CreateUpdateEmployeeTypeDto>,
      IEmployeeTypeAppService
{
    public EmployeeTypeAppService(OrganizationUnitDbContext dbContext)
        : base(dbContext)
    {
    }

    /// <summary>
    /// Reads the whole table without filter, sort or paging before mapping it.
    /// </summary>
    public virtual async Task<List<EmployeeTypeDto>> GetAllListAsync()
        => (await DbContext.Set<EmployeeType>().ToListAsync()).Adapt<List<EmployeeTypeDto>>();
}
