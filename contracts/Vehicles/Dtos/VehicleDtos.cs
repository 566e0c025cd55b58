/*
 * Transfer shapes for vehicles and the vehicle list query.
 */
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.OrganizationUnit.Vehicles.Dtos;

public class VehicleDto : EntityDto<Guid>
{
    public string PlateNumber { get; set; }

    public Guid? EmployeeId { get; set; }
}

public class CreateUpdateVehicleDto
{
    public string PlateNumber { get; set; }

    public Guid? EmployeeId { get; set; }
}

/// <summary>
/// Filter matches plate numbers by substring; a blank value lists every vehicle.
/// </summary>
public class VehiclePagedAndSortedResultRequestDto : PagedAndSortedResultRequestDto
{
    public string Filter { get; set; }
}
