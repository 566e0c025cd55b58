/*
 * The department service contract: the standard CRUD calls plus an unpaged list of all
 * departments.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.OrganizationUnit.Departments.Dtos;

namespace Zalvotia.Ics.OrganizationUnit.Departments;

public interface IDepartmentAppService
    : ICrudAppService<DepartmentDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateDepartmentDto, CreateUpdateDepartmentDto>
{
    Task<List<DepartmentDto>> GetAllListAsync();
}
