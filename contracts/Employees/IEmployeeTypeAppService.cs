/*
 * The employee type service contract: the standard CRUD calls plus an unpaged list of all types.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.OrganizationUnit.Employees.Dtos;

namespace Zalvotia.Ics.OrganizationUnit.Employees;

public interface IEmployeeTypeAppService
    : ICrudAppService<EmployeeTypeDto, Guid, PagedAndSortedResultRequestDto, CreateUpdateEmployeeTypeDto, CreateUpdateEmployeeTypeDto>
{
    Task<List<EmployeeTypeDto>> GetAllListAsync();
}
