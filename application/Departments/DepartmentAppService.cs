/*
 * Department CRUD comes from the base CrudAppService, which maps entities to DepartmentDto and
 * uses one input shape for both create and update.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.OrganizationUnit.Departments.Dtos;

namespace Zalvotia.Ics.OrganizationUnit.Departments;

public class DepartmentAppService
    : CrudAppService<Department, DepartmentDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateDepartmentDto, CreateUpdateDepartmentDto>,
      IDepartmentAppService
{
    public DepartmentAppService(OrganizationUnitDbContext dbContext)
        : base(dbContext)
    {
    }

    /// <summary>
    /// Loads every department with no filter, sort or paging, then maps the whole list with
    /// Mapster.
    /// </summary>
    public virtual async Task<List<DepartmentDto>> GetAllListAsync()
        => (await DbContext.Set<Department>().ToListAsync()).Adapt<List<DepartmentDto>>();
}
