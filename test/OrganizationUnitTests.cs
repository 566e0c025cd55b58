/*
 * End-to-end tests of the module's HTTP API on an in-memory test server. Each test builds its own
 * host on a fresh SQLite temp file, so every test starts from an empty database. The helpers
 * prefix each path with the route base and send JSON bodies. They throw on non-success answers
 * whenever a result is read, and pull the message out of the error object written for 400, 403 and
 * 404 answers.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using NPOI.XSSF.UserModel;
using Volo.Abp.Application.Dtos;
using Xunit;
using Zalvotia.Ics.OrganizationUnit.Departments.Dtos;
using Zalvotia.Ics.OrganizationUnit.Employees.Dtos;
using Zalvotia.Ics.OrganizationUnit.Vehicles.Dtos;

namespace Zalvotia.Ics.OrganizationUnit;

public class OrganizationUnitTests : IClassFixture<WebApplicationFactory<Program>>
{
    /// <summary>
    /// The route base shared by every endpoint these tests call.
    /// </summary>
    private const string Api = "/api/ics/organization-unit";
    private readonly HttpClient _client;

    public OrganizationUnitTests(WebApplicationFactory<Program> factory)
    {
        // GetTempFileName leaves an empty file, which SQLite opens as a new database;
        // EnsureCreated at startup then adds the tables.
        _client = factory.WithWebHostBuilder(b => b.UseSetting("ConnectionStrings:Default", $"Data Source={Path.GetTempFileName()}"))
            .CreateClient();
    }

    [Fact]
    public async Task Departments_are_created_updated_sorted_and_deleted()
    {
        var sales = await PostAsync<DepartmentDto>("/departments/department", new { name = "Sales" });
        await PostAsync<DepartmentDto>("/departments/department", new { name = "Ops" });
        await SendAsync<DepartmentDto>(HttpMethod.Put, $"/departments/department/{sales.Id}", new { name = "Trade" });

        // Sorted by Name descending with one item per page, Trade comes before Ops. So the single
        // item is Trade, while TotalCount still counts both.
        var page = await GetAsync<PagedResultDto<DepartmentDto>>("/departments/department?Sorting=Name desc&MaxResultCount=1");
        Assert.Equal((2, "Trade"), (page.TotalCount, Assert.Single(page.Items).Name));
        Assert.Equal(2, (await GetAsync<List<DepartmentDto>>("/departments/department/list")).Count);
        await DeleteAsync($"/departments/department/{sales.Id}");
        // After the delete, the lookup throws EntityNotFoundException, which is answered as 404
        // with a message that contains the id.
        var response = await SendAsync(HttpMethod.Get, $"/departments/department/{sales.Id}");
        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
        Assert.Contains(sales.Id.ToString(), await ErrorAsync(response));
    }

    [Fact]
    public async Task Teams_are_listed_by_department()
    {
        var department = await PostAsync<DepartmentDto>("/departments/department", new { name = "Ops" });
        var team = await PostAsync<DepartmentTeamDto>("/departments/team", new { departmentId = department.Id, name = "Night" });
        // A team under a random department id is still stored, since teams carry no foreign key.
        // The filters below must leave it out.
        await PostAsync<DepartmentTeamDto>("/departments/team", new { departmentId = Guid.NewGuid(), name = "Day" });

        // The update body has no department, yet the renamed team keeps the department it was
        // created with.
        var renamed = await SendAsync<DepartmentTeamDto>(HttpMethod.Put, $"/departments/team/{team.Id}", new { name = "Late" });
        Assert.Equal(department.Id, renamed.DepartmentId);
        var page = await GetAsync<PagedResultDto<DepartmentTeamDto>>($"/departments/team?DepartmentId={department.Id}");
        Assert.Equal("Late", Assert.Single(page.Items).Name);
        Assert.Equal(team.Id, Assert.Single((await GetAsync<ListResultDto<DepartmentTeamDto>>($"/departments/team/all/{department.Id}")).Items).Id);
        // An unknown department gives an empty list rather than a 404.
        Assert.Empty((await GetAsync<ListResultDto<DepartmentTeamDto>>($"/departments/team/all/{Guid.NewGuid()}")).Items);
        await DeleteAsync($"/departments/team/{team.Id}");
        Assert.Empty((await GetAsync<ListResultDto<DepartmentTeamDto>>($"/departments/team/all/{department.Id}")).Items);
    }

    [Fact]
    public async Task Employee_types_are_kept_and_a_page_over_1000_is_refused()
    {
        var type = await PostAsync<EmployeeTypeDto>("/employees/employee-type", new { name = "Driver" });
        await SendAsync<EmployeeTypeDto>(HttpMethod.Put, $"/employees/employee-type/{type.Id}", new { name = "Guard" });

        Assert.Equal("Guard", Assert.Single(await GetAsync<List<EmployeeTypeDto>>("/employees/employee-type/list")).Name);
        // A value of 1001 breaks the Range(1, 1000) rule on MaxResultCount, so the request is
        // answered 400 with a message that names the property.
        var response = await SendAsync(HttpMethod.Get, "/employees/employee-type?MaxResultCount=1001");
        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.Contains("MaxResultCount", await ErrorAsync(response));
        await DeleteAsync($"/employees/employee-type/{type.Id}");
        // With the only type deleted, the paged count drops to zero.
        Assert.Equal(0, (await GetAsync<PagedResultDto<EmployeeTypeDto>>("/employees/employee-type")).TotalCount);
    }

    [Fact]
    public async Task Vehicles_are_filtered_by_plate_number()
    {
        var vehicle = await PostAsync<VehicleDto>("/vehicles/vehicle", new { plateNumber = "AB-123" });
        await PostAsync<VehicleDto>("/vehicles/vehicle", new { plateNumber = "XY-999" });
        await SendAsync<VehicleDto>(HttpMethod.Put, $"/vehicles/vehicle/{vehicle.Id}", new { plateNumber = "AB-124" });

        // Only AB-124 contains AB, so XY-999 is left out.
        var page = await GetAsync<PagedResultDto<VehicleDto>>("/vehicles/vehicle?Filter=AB");
        Assert.Equal("AB-124", Assert.Single(page.Items).PlateNumber);
        await DeleteAsync($"/vehicles/vehicle/{vehicle.Id}");
        // After the delete, only XY-999 remains.
        Assert.Equal(1, (await GetAsync<PagedResultDto<VehicleDto>>("/vehicles/vehicle")).TotalCount);
    }

    [Fact]
    public async Task Employees_carry_the_names_of_their_references_and_are_saved_by_code()
    {
        var department = await PostAsync<DepartmentDto>("/departments/department", new { name = "Ops" });
        var team = await PostAsync<DepartmentTeamDto>("/departments/team", new { departmentId = department.Id, name = "Night" });
        var type = await PostAsync<EmployeeTypeDto>("/employees/employee-type", new { name = "Driver" });
        var employee = await PostAsync<EmployeeDto>("/employees/employee",
            new { name = "Ann", code = "E1", phone = "555", departmentId = department.Id, teamId = team.Id, typeId = type.Id });
        await PostAsync<EmployeeDto>("/employees/employee", new { name = "Bob", code = "E2" });

        var found = await GetAsync<EmployeeDto>($"/employees/employee/{employee.Id}");
        // These names come from the auto-included references, not from the create body.
        Assert.Equal(("Ops", "Night", "Driver"), (found.DepartmentName, found.TeamName, found.TypeName));
        // Filter 55 matches Ann's phone 555 by substring; Bob has no phone.
        Assert.Equal(employee.Id, Assert.Single((await GetAsync<PagedResultDto<EmployeeDto>>("/employees/employee?Filter=55")).Items).Id);
        Assert.Single((await GetAsync<PagedResultDto<EmployeeDto>>($"/employees/employee?DepartmentId={department.Id}")).Items);
        // Code E1 matches Ann, so the update path returns her id instead of adding an employee.
        Assert.Equal(employee.Id, (await PostAsync<EmployeeDto>("/employees/employee/update", new { name = "Ann B", code = "E1", teamId = team.Id })).Id);
        // Ann now belongs to this team. Deleting it sets her TeamId to null under the SetNull rule
        // rather than failing.
        await DeleteAsync($"/departments/team/{team.Id}");
        var all = (await GetAsync<ListResultDto<EmployeeDto>>("/employees/employee/all")).Items;
        Assert.Contains(all, e => e.Name == "Ann B" && e.TeamId == null);
        await SendAsync<EmployeeDto>(HttpMethod.Put, $"/employees/employee/{employee.Id}", new { name = "Ann C" });
        await DeleteAsync($"/employees/employee/{employee.Id}");
        Assert.Equal("Bob", Assert.Single((await GetAsync<ListResultDto<EmployeeDto>>("/employees/employee/all")).Items).Name);
    }

    [Fact]
    public async Task Import_matches_on_the_key_field_and_resolves_names()
    {
        var ann = await PostAsync<EmployeeDto>("/employees/employee", new { name = "Ann", code = "E1", phone = "555" });
        // Keyed on Phone, the first row's 555 matches Ann. She becomes Ann B with Ops and Driver,
        // even though the row's code is E9. The other rows have empty phones, so they skip the
        // lookup and are added, making three employees.
        var rows = new object[]
        {
            new { name = "Ann B", code = "E9", phone = "555", departmentName = "Ops", typeName = "Driver" },
            new { name = "Bob", phone = "", departmentName = "Ops" },
            new { name = "Cy", phone = "" }
        };
        (await SendAsync(HttpMethod.Post, "/employees/employee/import?field=Phone", rows)).EnsureSuccessStatusCode();

        var all = (await GetAsync<ListResultDto<EmployeeDto>>("/employees/employee/all")).Items;
        Assert.Equal(3, all.Count);
        var updated = Assert.Single(all, e => e.Id == ann.Id);
        Assert.Equal(("Ann B", "Ops", "Driver"), (updated.Name, updated.DepartmentName, updated.TypeName));
        // Bob's row names Ops again and finds the department the first row created, so only one
        // department exists.
        Assert.Single(await GetAsync<List<DepartmentDto>>("/departments/department/list"));
    }

    [Fact]
    public async Task Export_gives_the_localized_header_and_a_row_per_employee()
    {
        // Sent through the update path so that DepartmentName creates the Ops department.
        await PostAsync<EmployeeDto>("/employees/employee/update", new { name = "Ann", code = "E1", headImageUrl = "/a.jpg", departmentName = "Ops" });

        using var workbook = new XSSFWorkbook(await _client.GetStreamAsync(Api + "/employees/employee/export"));
        var sheet = workbook.GetSheet("Employee");
        Assert.Equal(new[] { "Photo", "Name", "Code", "Department" }, sheet.GetRow(0).Cells.Take(4).Select(c => c.StringCellValue));
        // The test expects a mark for a set HeadImageUrl, not the URL itself.
        Assert.Equal(new[] { "√", "Ann", "E1", "Ops" }, sheet.GetRow(1).Cells.Take(4).Select(c => c.StringCellValue));
        // LastRowNum is zero-based, so 1 means the header row plus one data row.
        Assert.Equal(1, sheet.LastRowNum);
    }

    [Fact]
    public async Task A_zip_uploaded_in_chunks_imports_every_row_and_the_photo()
    {
        using var workbook = new XSSFWorkbook();
        var sheet = workbook.CreateSheet();
        // Two header rows come before three data rows. The asserts below read each data row's
        // second column as the phone used as the key.
        var rows = new[] { new[] { "Name" }, new[] { "姓名" }, new[] { "Ann", "1001", "E1" }, new[] { "Bob", "1002", "E2" }, new[] { "Cy", "1003", "E3" } };
        for (var r = 0; r < rows.Length; r++)
            for (var c = 0; c < rows[r].Length; c++)
                (sheet.GetRow(r) ?? sheet.CreateRow(r)).CreateCell(c).SetCellValue(rows[r][c]);
        var zip = new MemoryStream();
        using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
        {
            using (var entry = archive.CreateEntry("employees.xlsx").Open())
                workbook.Write(entry, true);
            // The photo is named after a phone value and is expected to end up on the employee
            // with phone 1002.
            using (var entry = archive.CreateEntry("1002.jpg").Open())
                entry.Write(new byte[] { 1, 2, 3 });
        }
        var bytes = zip.ToArray();
        var fid = Guid.NewGuid().ToString();
        // Old has phone 1003, like Cy's row, so the import renames it to Cy instead of adding a
        // fourth employee.
        var old = await PostAsync<EmployeeDto>("/employees/employee", new { name = "Old", code = "X", phone = "1003" });

        (await UploadAsync(fid, 0, bytes[..100])).EnsureSuccessStatusCode();
        (await UploadAsync(fid, 1, bytes[100..])).EnsureSuccessStatusCode();
        // Employees are checked only after both chunks have been sent under one fid: the first 100
        // bytes, then the rest.
        var all = (await GetAsync<ListResultDto<EmployeeDto>>("/employees/employee/all")).Items;
        // Names are sorted before comparing, so the list order does not matter.
        Assert.Equal(new[] { "Ann", "Bob", "Cy" }, all.Select(e => e.Name).Order());
        Assert.Equal(old.Id, Assert.Single(all, e => e.Phone == "1003").Id);
        var withPhoto = Assert.Single(all, e => e.HeadImageUrl != null);
        Assert.Equal("1002", withPhoto.Phone);
        Assert.StartsWith("/upload/images/", withPhoto.HeadImageUrl);

        // A fid sent without a file part is refused with 403 and the expected message.
        var noFile = await _client.PostAsync(Api + "/import/employee", new MultipartFormDataContent { { new StringContent(fid), "fid" } });
        Assert.Equal((HttpStatusCode.Forbidden, "请上传文件！"), (noFile.StatusCode, await ErrorAsync(noFile)));
        // A fid with ../ segments is refused with 403 rather than being used in a path.
        var outside = await UploadAsync("../../x", 0, bytes);
        Assert.Equal((HttpStatusCode.Forbidden, "文件标识无效"), (outside.StatusCode, await ErrorAsync(outside)));
    }

    /// <summary>
    /// Every upload declares two chunks and Phone as the key field; only the fid, chunk index and
    /// bytes vary.
    /// </summary>
    private Task<HttpResponseMessage> UploadAsync(string fid, int chunk, byte[] bytes)
        => _client.PostAsync(Api + "/import/employee", new MultipartFormDataContent
        {
            { new StringContent(fid), "fid" },
            { new StringContent(chunk.ToString()), "chunk" },
            { new StringContent("2"), "chunks" },
            { new StringContent("Phone"), "ft" },
            { new ByteArrayContent(bytes), "file", "upload.zip" }
        });

    /// <summary>
    /// Returns the raw response without checking it, so tests can assert error answers; a null body
    /// sends no content.
    /// </summary>
    private Task<HttpResponseMessage> SendAsync(HttpMethod method, string url, object body = null)
        => _client.SendAsync(new HttpRequestMessage(method, Api + url) { Content = body == null ? null : JsonContent.Create(body) });

    /// <summary>
    /// Throws on any non-success status before reading the body as T.
    /// </summary>
    private async Task<T> SendAsync<T>(HttpMethod method, string url, object body)
    {
        var response = await SendAsync(method, url, body);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<T>();
    }

    private Task<T> PostAsync<T>(string url, object body) => SendAsync<T>(HttpMethod.Post, url, body);

    /// <summary>
    /// GetFromJsonAsync throws on a non-success status, so a failing list call fails the test.
    /// </summary>
    private Task<T> GetAsync<T>(string url) => _client.GetFromJsonAsync<T>(Api + url);

    private async Task DeleteAsync(string url) => (await _client.DeleteAsync(Api + url)).EnsureSuccessStatusCode();

    /// <summary>
    /// Reads error.message from the error object in the response body.
    /// </summary>
    private static async Task<string> ErrorAsync(HttpResponseMessage response)
        => (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("error").GetProperty("message").GetString();
}
