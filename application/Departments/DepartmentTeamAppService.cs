/*
 * Team CRUD goes through the base service, with separate create and update shapes.
 * UpdateDepartmentTeamDto carries no DepartmentId, so an update renames a team but never moves it
 * to another department.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.OrganizationUnit.Departments.Dtos;

namespace Zalvotia.Ics.OrganizationUnit.Departments;

public class DepartmentTeamAppService
    : CrudAppService<DepartmentTeam, DepartmentTeamDto, Guid, DepartmentTeamGetListInput, CreateDepartmentTeamDto, UpdateDepartmentTeamDto>,
      IDepartmentTeamAppService
{
    public DepartmentTeamAppService(OrganizationUnitDbContext dbContext)
        : base(dbContext)
    {
    }

    /// <summary>
    /// Returns every team of one department, unpaged. An unknown department id gives an empty list,
    /// not an error.
    /// </summary>
    public virtual async Task<ListResultDto<DepartmentTeamDto>> GetAllListAsync(Guid departmentId)
    {
        var teams = await DbContext.Set<DepartmentTeam>().Where(t => t.DepartmentId == departmentId).ToListAsync();
        return new ListResultDto<DepartmentTeamDto> { Items = teams.Adapt<List<DepartmentTeamDto>>() };
    }

    /// <summary>
    /// Filters by department only when DepartmentId is set; left null, the paged list covers every
    /// team.
    /// </summary>
    protected override IQueryable<DepartmentTeam> CreateFilteredQuery(DepartmentTeamGetListInput input)
        => base.CreateFilteredQuery(input).WhereIf(input.DepartmentId.HasValue, t => t.DepartmentId == input.DepartmentId);
}
