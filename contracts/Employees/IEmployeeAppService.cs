/*
 * The employee service contract: CRUD, an upsert keyed on Code, a batch import keyed on a chosen
 * field, and an unpaged list of all employees.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.OrganizationUnit.Employees.Dtos;
using Zalvotia.Ics.OrganizationUnit.Enums;

namespace Zalvotia.Ics.OrganizationUnit.Employees;

public interface IEmployeeAppService
    : ICrudAppService<EmployeeDto, Guid, EmployeePagedAndSortedResultRequestDto, CreateUpdateEmployeeDto, CreateUpdateEmployeeDto>
{
    Task<EmployeeDto> CreateUpdateAsync(CreateUpdateEmployeeDto input);

    Task ImportAsync(List<CreateUpdateEmployeeDto> input, EmployeeImportKeyField field);

    Task<ListResultDto<EmployeeDto>> GetAllListAsync();
}
