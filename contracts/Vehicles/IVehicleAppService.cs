/*
 * The vehicle service contract: only the standard CRUD calls, with a filterable paged list.
 */
using Volo.Abp.Application.Services;
using Zalvotia.Ics.OrganizationUnit.Vehicles.Dtos;

namespace Zalvotia.Ics.OrganizationUnit.Vehicles;

public interface IVehicleAppService
    : ICrudAppService<VehicleDto, Guid, VehiclePagedAndSortedResultRequestDto, CreateUpdateVehicleDto, CreateUpdateVehicleDto>
{
}
