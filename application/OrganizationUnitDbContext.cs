/*
 * The module's EF Core model. Vehicle and Employee are registered here, and Employee's references
 * bring in Department, DepartmentTeam and EmployeeType.
 */
using Microsoft.EntityFrameworkCore;
using Zalvotia.Ics.OrganizationUnit.Employees;
using Zalvotia.Ics.OrganizationUnit.Vehicles;

namespace Zalvotia.Ics.OrganizationUnit;

public class OrganizationUnitDbContext : DbContext
{
    public OrganizationUnitDbContext(DbContextOptions<OrganizationUnitDbContext> options)
        : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // No navigation reaches Vehicle, so it needs its own registration; its EmployeeId is a
        // plain column.
        modelBuilder.Entity<Vehicle>();
        modelBuilder.Entity<Employee>(b =>
        {
            // Deleting a department, team or type sets the key on its employees to null instead of
            // failing.
            b.HasOne(e => e.Department).WithMany().OnDelete(DeleteBehavior.SetNull);
            b.HasOne(e => e.Team).WithMany().OnDelete(DeleteBehavior.SetNull);
            b.HasOne(e => e.Type).WithMany().OnDelete(DeleteBehavior.SetNull);
            // Every employee query loads these three references, which lets Mapster fill
            // DepartmentName, TeamName and TypeName.
            b.Navigation(e => e.Department).AutoInclude();
            b.Navigation(e => e.Team).AutoInclude();
            b.Navigation(e => e.Type).AutoInclude();
        });
    }
}
