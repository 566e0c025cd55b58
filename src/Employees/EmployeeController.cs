/*
 * Serves employee HTTP endpoints under a fixed route and passes each call unchanged to the
 * injected IEmployeeAppService, which the controller also implements, so both share the same
 * signatures. The export action is the only one with its own logic. It loads every employee
 * through GetAllListAsync and builds localized column headers. It then lets ExcelHelper fill the
 * sheet by calling back for each row and column index, and returns the resulting bytes as a file
 * download.
 */
using Zalvotia.Ics.OrganizationUnit.Employees.Dtos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvotia.Ics.OrganizationUnit.Enums;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.AspNetCore.Mvc;
using Zalvotia.Abp.ExcelTool.Exports;
using Microsoft.Extensions.Localization;
using NPOI.SS.UserModel;
using IActionResult = Microsoft.AspNetCore.Mvc.IActionResult;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using System.IO;




namespace Zalvotia.Ics.OrganizationUnit.Employees
{
    [RemoteService(Name = "OrganizationUnit")]
    [Route("/api/ics/organization-unit/employees/employee")]
    public class EmployeeController : OrganizationUnitController, IEmployeeAppService
    {
        /// <summary>
        /// The application service that does the work for every endpoint here, including the data
        /// behind the export.
        /// </summary>
        private readonly IEmployeeAppService _service;

        public EmployeeController(IEmployeeAppService service)
        {
            _service = service;
        }

        [HttpGet]
        [Route("{id}")]
        public virtual Task<EmployeeDto> GetAsync(Guid id)
        {
            return _service.GetAsync(id);
        }

        /// <summary>
        /// The "update" route accepts a create-or-update payload; which of the two happens is
        /// decided inside the service.
        /// </summary>
        [HttpPost]
        [Route("update")]
        public virtual Task<EmployeeDto> CreateUpdateAsync(CreateUpdateEmployeeDto input)
        {
            return _service.CreateUpdateAsync(input);
        }

        [HttpPost]
        [Route("")]
        public virtual Task<EmployeeDto> CreateAsync(CreateUpdateEmployeeDto input)
        {
            return _service.CreateAsync(input);
        }

        [HttpPut]
        [Route("{id}")]
        public virtual Task<EmployeeDto> UpdateAsync(Guid id, CreateUpdateEmployeeDto input)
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
        [Route("")]
        public virtual Task<PagedResultDto<EmployeeDto>> GetListAsync(EmployeePagedAndSortedResultRequestDto input)
        {
            return _service.GetListAsync(input);
        }

        [HttpPost]
        [Route("import")]
        public Task ImportAsync(List<CreateUpdateEmployeeDto> input, EmployeeImportKeyField field = EmployeeImportKeyField.Code)
        {
            return _service.ImportAsync(input, field);
        }

        [HttpGet]
        [Route("all")]
        public virtual Task<ListResultDto<EmployeeDto>> GetAllListAsync()
        {
            return _service.GetAllListAsync();
        }


        [HttpGet]
        [Route("export")]
        public virtual async Task<IActionResult> ExportAsync()
        {
            var allList = await _service.GetAllListAsync();
            var dtos = allList.Items;

            // The position of each header fixes its column index 0 to 8, and the switch in the
            // cell callback must follow the same order. Width values go to ExcelHelper unchanged.
            var headers = new List<ExcelHelper.Column>()
            {
                new ExcelHelper.Column(){ Title=L["EmployeeHeadImageUrl"],Width=2},
                new ExcelHelper.Column(){ Title=L["EmployeeName"],Width=4},
                new ExcelHelper.Column(){ Title=L["EmployeeCode"],Width=8},
                new ExcelHelper.Column(){ Title=L["EmployeeDepartmentId"],Width=16},
                new ExcelHelper.Column(){ Title=L["EmployeeTeamId"],Width=12},
                new ExcelHelper.Column(){ Title=L["EmployeeTypeId"],Width=12},
                new ExcelHelper.Column(){ Title=L["EmployeeIdCard"],Width=12},
                new ExcelHelper.Column(){ Title=L["EmployeePhone"],Width=8},
                new ExcelHelper.Column(){ Title=L["EmployeeCardNo"],Width=12}
            };

            // This localized text is both handed to the helper and used as the prefix of the
            // download's file name.
            var filename = L["Employee"];

            // The helper is told there are dtos.Count data rows and asks for each cell by
            // zero-based row r and column c.
            var buffer = await ExcelHelper.GetExportDataAsync(filename, headers, dtos.Count,
                (r, c) =>
                    {
                        // r indexes the list directly, so the helper must keep it below
                        // dtos.Count.
                        var dto = dtos[r];
                        switch (c)
                        {
                            case 0:
                                // Column 0 only marks whether an employee has a head image; the
                                // URL itself is not exported.
                                if (!string.IsNullOrEmpty(dto.HeadImageUrl))
                                    return "√";
                                return "";
                            case 1:
                                // Null fields become empty strings, so every cell receives a
                                // string.
                                return dto.Name ?? "";
                            case 2:
                                return dto.Code ?? "";
                            case 3:
                                return dto.DepartmentName ?? "";
                            case 4:
                                return dto.TeamName ?? "";
                            case 5:
                                return dto.TypeName ?? "";
                            case 6:
                                return dto.IdCard ?? "";
                            case 7:
                                return dto.Phone ?? "";
                            case 8:
                                return dto.CardNo ?? "";
                            // Any column index past 8 produces an empty cell.
                            default:
                                return "";
                        }
                    }
            );

            // The download name is the localized prefix plus the local time formatted year through
            // seconds.
            return File(buffer,
                "application/vnd.ms-excel",
                $"{filename}_{DateTime.Now.ToString("yyyyMMddHHmmss")}.xlsx");
        }
    }
}
