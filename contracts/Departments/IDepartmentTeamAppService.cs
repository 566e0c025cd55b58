/*
 * The team service contract: CRUD with separate create and update inputs, plus a list of every
 * team in one department.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.OrganizationUnit.Departments.Dtos;

namespace Zalvotia.Ics.OrganizationUnit.Departments;

public interface IDepartmentTeamAppService
    : ICrudAppService<DepartmentTeamDto, Guid, DepartmentTeamGetListInput, CreateDepartmentTeamDto, UpdateDepartmentTeamDto>
{
    Task<ListResultDto<DepartmentTeamDto>> GetAllListAsync(Guid departmentId);
}
