/*
 * Serves vehicle CRUD endpoints under a fixed route, passing each call unchanged to the injected
 * IVehicleAppService, which the controller also implements. POST on the root creates a vehicle,
 * and GET on the root returns a paged list. PUT, DELETE and GET on "{id}" update, remove and fetch
 * a single vehicle. Unlike the employee controller, it offers no import, export or
 * create-or-update route.
 */
using Zalvotia.Ics.OrganizationUnit.Vehicles.Dtos;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.AspNetCore.Mvc;

namespace Zalvotia.Ics.OrganizationUnit.Vehicles
{
    [RemoteService(Name = "OrganizationUnit")]
    [Route("/api/ics/organization-unit/vehicles/vehicle")]
    public class VehicleController : OrganizationUnitController, IVehicleAppService
    {
        /// <summary>
        /// The application service that does the work for every endpoint here.
        /// </summary>
        private readonly IVehicleAppService _service;

        public VehicleController(IVehicleAppService service)
        {
            _service = service;
        }

        [HttpPost]
        [Route("")]
        public virtual Task<VehicleDto> CreateAsync(CreateUpdateVehicleDto input)
        {
            return _service.CreateAsync(input);
        }

        [HttpPut]
        [Route("{id}")]
        public virtual Task<VehicleDto> UpdateAsync(Guid id, CreateUpdateVehicleDto input)
        {
            return _service.UpdateAsync(id, input);
        }

        [HttpDelete]
        [Route("{id}")]
        public virtual Task DeleteAsync(Guid id)
        {
            return _service.DeleteAsync(id);
        }

        [HttpGet]
        [Route("{id}")]
        public virtual Task<VehicleDto> GetAsync(Guid id)
        {
            return _service.GetAsync(id);
        }

        [HttpGet]
        [Route("")]
        public virtual Task<PagedResultDto<VehicleDto>> GetListAsync(VehiclePagedAndSortedResultRequestDto input)
        {
            return _service.GetListAsync(input);
        }
    }
}
