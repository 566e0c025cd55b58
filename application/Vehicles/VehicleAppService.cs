/*
 * Vehicle CRUD goes through the base service, with the paged list narrowed by plate number.
 */
using Volo.Abp.Application.Services;
using Zalvotia.Ics.OrganizationUnit.Vehicles.Dtos;

namespace Zalvotia.Ics.OrganizationUnit.Vehicles;

public class VehicleAppService
    : CrudAppService<Vehicle, VehicleDto, Guid, VehiclePagedAndSortedResultRequestDto, CreateUpdateVehicleDto, CreateUpdateVehicleDto>,
      IVehicleAppService
{
    public VehicleAppService(OrganizationUnitDbContext dbContext)
        : base(dbContext)
    {
    }

    /// <summary>
    /// A blank Filter lists every vehicle; otherwise plates are matched by substring, so AB finds
    /// AB-124 but not XY-999.
    /// </summary>
    protected override IQueryable<Vehicle> CreateFilteredQuery(VehiclePagedAndSortedResultRequestDto input)
        => base.CreateFilteredQuery(input).WhereIf(!input.Filter.IsNullOrWhiteSpace(), v => v.PlateNumber.Contains(input.Filter));
}
