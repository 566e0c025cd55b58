/*
 * Exposes department and department-team operations over HTTP. Each action passes its arguments
 * straight to the injected application service and returns that service's task unchanged, so
 * validation, persistence and mapping stay behind the interfaces. Both controllers implement the
 * interface they wrap, which keeps every route in step with the service contract. The shared
 * RemoteService name groups them under one remote service, and neither holds state beyond its
 * injected service.
 */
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

[RemoteService(Name = "OrganizationUnit")]
[Route("/api/ics/organization-unit/departments/department")]
public class DepartmentController : OrganizationUnitController, IDepartmentAppService
{
    /// <summary>
    /// The controller only adds routing; all work is done by this service.
    /// </summary>
    private readonly IDepartmentAppService _service;
    public DepartmentController(IDepartmentAppService service) => _service = service;

    /// <summary>
    /// ASP.NET Core routing ranks the literal "list" segment above the "{id}" template, so GET
    /// .../list reaches this action rather than GetAsync. It returns every department without
    /// paging.
    /// </summary>
    [HttpGet]
    [Route("list")]
    public virtual Task<List<DepartmentDto>> GetAllListAsync()
        => _service.GetAllListAsync();

    [HttpPost]
    [Route("")]
    public virtual Task<DepartmentDto> CreateAsync(CreateUpdateDepartmentDto input)
        => _service.CreateAsync(input);

    [HttpPut]
    [Route("{id}")]
    public virtual Task<DepartmentDto> UpdateAsync(System.Guid id, CreateUpdateDepartmentDto input)
        => _service.UpdateAsync(id, input);

    [HttpDelete]
    [Route("{id}")]
    public virtual Task DeleteAsync(System.Guid id)
        => _service.DeleteAsync(id);

    [HttpGet]
    [Route("{id}")]
    public virtual Task<DepartmentDto> GetAsync(System.Guid id)
        => _service.GetAsync(id);

    /// <summary>
    /// Paging comes from SkipCount and MaxResultCount. For example, SkipCount 20 with
    /// MaxResultCount 10 asks for the third page of ten, and the sorting text is passed on as
    /// given.
    /// </summary>
    [HttpGet]
    [Route("")]
    public virtual Task<PagedResultDto<DepartmentDto>> GetListAsync(PagedAndSortedResultRequestDto input)
        => _service.GetListAsync(input);
}

/// <summary>
/// Update takes its own DTO, separate from create, so the two shapes may diverge.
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
        => _service.CreateAsync(input);

    [HttpPut]
    [Route("{id}")]
    public virtual Task<DepartmentTeamDto> UpdateAsync(System.Guid id, UpdateDepartmentTeamDto input)
        => _service.UpdateAsync(id, input);

    [HttpDelete]
    [Route("{id}")]
    public virtual Task DeleteAsync(System.Guid id)
        => _service.DeleteAsync(id);

    [HttpGet]
    [Route("{id}")]
    public virtual Task<DepartmentTeamDto> GetAsync(System.Guid id)
        => _service.GetAsync(id);

    [HttpGet]
    [Route("")]
    public virtual Task<PagedResultDto<DepartmentTeamDto>> GetListAsync(DepartmentTeamGetListInput input)
        => _service.GetListAsync(input);

    /// <summary>
    /// Lists the teams of one department without paging; the "all" prefix keeps this route apart
    /// from "{id}".
    /// </summary>
    [HttpGet]
    [Route("all/{departmentId}")]
    public Task<ListResultDto<DepartmentTeamDto>> GetAllListAsync(System.Guid departmentId)
        => _service.GetAllListAsync(departmentId);
}
