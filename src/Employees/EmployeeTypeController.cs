/*
 * Exposes employee-type operations over HTTP by passing each action to the injected application
 * service, with the same route layout as the department controller: unpaged list, create, update
 * by id, delete, single fetch and paged list. Create and update share one input DTO.
 */
using Zalvotia.Ics.OrganizationUnit.Employees.Dtos;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.Localization;

namespace Zalvotia.Ics.OrganizationUnit.Employees;

[RemoteService(Name = "OrganizationUnit")]
[Route("/api/ics/organization-unit/employees/employee-type")]
public class EmployeeTypeController : OrganizationUnitController, IEmployeeTypeAppService
{
    private readonly IEmployeeTypeAppService _service;
    public EmployeeTypeController(IEmployeeTypeAppService service) => _service = service;

    /// <summary>
    /// The literal "list" outranks "{id}" in routing, so this GET returns all employee types
    /// instead of looking one up.
    /// </summary>
    [HttpGet]
    [Route("list")]
    public virtual Task<List<EmployeeTypeDto>> GetAllListAsync()
        => _service.GetAllListAsync();

    [HttpPost]
    [Route("")]
    public virtual Task<EmployeeTypeDto> CreateAsync(CreateUpdateEmployeeTypeDto input)
        => _service.CreateAsync(input);

    [HttpPut]
    [Route("{id}")]
    public virtual Task<EmployeeTypeDto> UpdateAsync(System.Guid id, CreateUpdateEmployeeTypeDto input)
        => _service.UpdateAsync(id, input);

    [HttpDelete]
    [Route("{id}")]
    public virtual Task DeleteAsync(System.Guid id)
        => _service.DeleteAsync(id);

    [HttpGet]
    [Route("{id}")]
    public virtual Task<EmployeeTypeDto> GetAsync(System.Guid id)
        => _service.GetAsync(id);

    /// <summary>
    /// Returns one page plus the total count as a PagedResultDto, following the request's skip,
    /// maximum and sorting values.
    /// </summary>
    [HttpGet]
    [Route("")]
    public virtual Task<PagedResultDto<EmployeeTypeDto>> GetListAsync(PagedAndSortedResultRequestDto input)
        => _service.GetListAsync(input);
}
