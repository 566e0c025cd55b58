using Zalvotia.Ics.OrganizationUnit.Departments.Dtos;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.Localization;

namespace Zalvotia.Ics.OrganizationUnit.Departments;

/// <summary>
/// The shared remote-service name groups these endpoints with the employee-type ones in generated
/// client proxies.
/// </summary>
[RemoteService(Name = "OrganizationUnit")]
[Route("/api/ics/organization-unit/departments/department")]
public class DepartmentController : OrganizationUnitController, IDepartmentAppService
{
    private readonly IDepartmentAppService _service;
    public DepartmentController(IDepartmentAppService service) => _service = service;

    [HttpGet]
    [Route("list")]
    public virtual Task<System.Collections.Generic.List<DepartmentDto>> GetAllListAsync()
        => _service.GetAllListAsync();

    [HttpPost]
    [Route("")]
    public virtual Task<DepartmentDto> CreateAsync(CreateUpdateDepartmentDto input)
        => ((ICreateAppService<DepartmentDto, CreateUpdateDepartmentDto>)_service).CreateAsync(input);

    [HttpPut]
    [Route("{id}")]
    public virtual Task<DepartmentDto> UpdateAsync(System.Guid id, CreateUpdateDepartmentDto input)
        => ((IUpdateAppService<DepartmentDto, System.Guid, CreateUpdateDepartmentDto>)_service).UpdateAsync(id, input);

    [HttpDelete]
    [Route("{id}")]
    public virtual Task DeleteAsync(System.Guid id)
        => ((IDeleteAppService<System.Guid>)_service).DeleteAsync(id);

    [HttpGet]
    [Route("{id}")]
    public virtual Task<DepartmentDto> GetAsync(System.Guid id)
        => ((IReadOnlyAppService<DepartmentDto, DepartmentDto, System.Guid, PagedAndSortedResultRequestDto>)_service).GetAsync(id);

    [HttpGet]
    [Route("")]
    public virtual Task<PagedResultDto<DepartmentDto>> GetListAsync(PagedAndSortedResultRequestDto input)
        => ((IReadOnlyAppService<DepartmentDto, DepartmentDto, System.Guid, PagedAndSortedResultRequestDto>)_service).GetListAsync(input);
}

/// <summary>
/// Update takes its own DTO, separate from create, so the two shapes may diverge; keep the
/// UpdateAsync cast's type arguments matching it.
/// </summary>
[RemoteService(Name = "OrganizationUnit")]
[Route("/api/ics/organization-unit/departments/team")]
public class DepartmentTeamController : OrganizationUnitController, IDepartmentTeamAppService
{
    private readonly IDepartmentTeamAppService _service;
    public DepartmentTeamController(IDepartmentTeamAppService service) => _service = service;

    [HttpPost]
    [Route("")]
    public virtual Task<DepartmentTeamDto> CreateAsync(CreateDepartmentTeamDto input)
        => ((ICreateAppService<DepartmentTeamDto, CreateDepartmentTeamDto>)_service).CreateAsync(input);

    [HttpPut]
    [Route("{id}")]
    public virtual Task<DepartmentTeamDto> UpdateAsync(System.Guid id, UpdateDepartmentTeamDto input)
        => ((IUpdateAppService<DepartmentTeamDto, System.Guid, UpdateDepartmentTeamDto>)_service).UpdateAsync(id, input);

    [HttpDelete]
    [Route("{id}")]
    public virtual Task DeleteAsync(System.Guid id)
        => ((IDeleteAppService<System.Guid>)_service).DeleteAsync(id);

    [HttpGet]
    [Route("{id}")]
    public virtual Task<DepartmentTeamDto> GetAsync(System.Guid id)
        => ((IReadOnlyAppService<DepartmentTeamDto, DepartmentTeamDto, System.Guid, DepartmentTeamGetListInput>)_service).GetAsync(id);

    /// <summary>
    /// The filter input type appears in both the GetAsync and GetListAsync casts; changing it in
    /// one but not the other breaks the cast.
    /// </summary>
    [HttpGet]
    [Route("")]
    public virtual Task<PagedResultDto<DepartmentTeamDto>> GetListAsync(DepartmentTeamGetListInput input)
        => ((IReadOnlyAppService<DepartmentTeamDto, DepartmentTeamDto, System.Guid, DepartmentTeamGetListInput>)_service).GetListAsync(input);

    /// <summary>
    /// Unlike the others this action is not virtual, so a subclass cannot override it; it returns
    /// every team of the department unpaged, and an unknown department id is handed to the service
    /// unchanged.
    /// </summary>
    [HttpGet]
    [Route("all/{departmentId}")]
    public Task<ListResultDto<DepartmentTeamDto>> GetAllListAsync(System.Guid departmentId)
        => _service.GetAllListAsync(departmentId);
}
