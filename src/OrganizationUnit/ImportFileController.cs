/*
 * Accepts an employee import uploaded as a zip, which may be split into chunks sent in separate
 * requests that share a file id. Each chunk is saved under a per-id temp folder. When the request
 * carrying the last chunk index arrives, all chunks are joined in index order into upload.zip and
 * extracted. The first .xls file found, or the first .xlsx if there is no .xls, is read into
 * employee DTOs. Images named after each phone number are uploaded as head images, and the list
 * goes to the employee service's ImportAsync. Chunks share state only through that folder on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Zalvotia.Abp.Upload.Uploads;
using Zalvotia.Ics.OrganizationUnit.Employees;
using Zalvotia.Ics.OrganizationUnit.Employees.Dtos;
using Zalvotia.Ics.OrganizationUnit.Enums;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using NPOI.SS.UserModel;
using Volo.Abp;
using Volo.Abp.AspNetCore.Mvc;

namespace Zalvotia.Ics.OrganizationUnit.OrganizationUnit
{
    [RemoteService(Name = "OrganizationUnit")]
    [Route("api/ics/organization-unit/import")]
    public class ImportFileController : AbpController
    {
        /// <summary>
        /// Receives the parsed employee list through ImportAsync.
        /// </summary>
        readonly IEmployeeAppService _employeeAppService;
        /// <summary>
        /// Stores head images and returns the URL that is written into each DTO.
        /// </summary>
        readonly IUploadFileAppService _uploadFileAppService;

        public ImportFileController(IEmployeeAppService employeeAppService, IUploadFileAppService uploadFileAppService)
        {
            _employeeAppService = employeeAppService;
            _uploadFileAppService = uploadFileAppService;
        }

        /// <summary>
        /// 批量
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("employee")]
        public async Task EmployeePostAsync()
        {

            // A request with no file is rejected with a user-facing exception.
            if (Request.Form.Files.Count > 0)
            {
                var fid = Request.Form["fid"];//文件唯一id
                // A missing chunks value counts as a single-chunk upload and a missing chunk value
                // counts as index 0, so a plain one-file post is complete as soon as it arrives.
                var chunks = (Request.Form["chunks"].IsNullOrEmpty() ? 1 : Convert.ToInt32(Request.Form["chunks"]));//分割块数
                var chunk = (Request.Form["chunk"].IsNullOrEmpty() ? 0 : Convert.ToInt32(Request.Form["chunk"]));//当前块
                var fieldType = Request.Form["ft"];

                // ft values "Phone" and "IdCard" select those key fields; any other value, or
                // none, keeps Code.
                var fieldEnum = EmployeeImportKeyField.Code;
                switch (fieldType)
                {
                    case "Phone":
                        fieldEnum = EmployeeImportKeyField.Phone;
                        break;
                    case "IdCard":
                        fieldEnum = EmployeeImportKeyField.IdCard;
                        break;
                }

                // The temp root is relative to the process working directory.
                string zipRoot = Directory.GetCurrentDirectory() + "/temp/OrganizationUnit/zip/";
                string srcFileName = zipRoot + $"{fid}/";
                // fid comes from the client, so the folder path must resolve inside zipRoot before
                // any directory is created.
                if (!IsInsideDirectory(srcFileName, zipRoot))
                    throw new UserFriendlyException("文件标识无效");
                if (!Directory.Exists(srcFileName)) //必须判断要存放的文件夹是否存在
                {
                    Directory.CreateDirectory(srcFileName);
                }

                // Each chunk is stored under its own index, and FileMode.Create overwrites a chunk
                // that is sent again.
                var path = $"{srcFileName}chunk_{chunk}.temp";
                IFormFile file = HttpContext.Request.Form.Files[0];
                using (var fs = new FileStream(path, FileMode.Create))
                {
                    //复制文件
                    await file.CopyToAsync(fs);
                }

                // Assembly runs only when this request's chunk is the last index, e.g. with chunks
                // = 3 it runs when chunk = 2.
                if (chunk + 1 == chunks)
                {
                    string zipTarget = srcFileName + "upload.zip";
                    using (FileStream fs = new FileStream(zipTarget, FileMode.OpenOrCreate))
                    {
                        using (BinaryWriter AddWriter = new BinaryWriter(fs))
                        {
                            // Chunks are appended in order 0 to chunks-1; if any chunk file is
                            // missing, opening it with FileMode.Open throws.
                            for (var i = 0; i < chunks; i++)
                            {
                                using (FileStream tempFile = new FileStream($"{srcFileName}chunk_{i}.temp", FileMode.Open))
                                {
                                    var buffers = await tempFile.GetAllBytesAsync();
                                    AddWriter.Write(buffers);
                                }
                            }
                        }
                    }


                    string target = srcFileName + @"upload/";
                    // Entries are extracted with Encoding.Default for their names, and existing
                    // files are overwritten.
                    System.IO.Compression.ZipFile.ExtractToDirectory(zipTarget, target, Encoding.Default, true);

                    //做后续处理
                    if (Directory.Exists(target))
                    {
                        var excelFiles = Directory.GetFiles(target, "*.xls");
                        if (excelFiles == null || excelFiles.Length == 0)
                            excelFiles = Directory.GetFiles(target, "*.xlsx");
                        if (excelFiles != null && excelFiles.Length > 0)
                        {
                            // Only the first matching spreadsheet is processed.
                            await EmployeePostAsync(target, excelFiles[0], fieldEnum);
                        }
                        else
                            throw new UserFriendlyException("无excel文件");
                    }
                }
            }
            else
                throw new UserFriendlyException("请上传文件！");
        }



        /// <summary>
        /// Attaches head images to the parsed rows and then imports them. For each DTO with a phone
        /// number it looks for target + phone + ".jpg", then ".png". If the file exists inside
        /// target, its bytes are uploaded under a new GUID name and the returned URL is stored in
        /// HeadImageUrl. Exceptions for one row are caught, so the remaining rows still get
        /// processed. The whole list, including rows without images, is then passed to ImportAsync
        /// with the chosen key field.
        /// </summary>
        async Task EmployeePostAsync(string target, string filename, EmployeeImportKeyField field)
        {
            Logger.LogInformation("excel文件获取成功");

            List<CreateUpdateEmployeeDto> createDtos = GetExcel(filename);
            foreach (var createDto in createDtos)
            {
                try
                {
                    if (!string.IsNullOrEmpty(createDto.Phone))
                    {
                        // The phone value comes from the spreadsheet and is placed into a path,
                        // which is why containment is checked before the file is opened.
                        var imgPath = target + $"{createDto.Phone}.jpg";
                        if (!System.IO.File.Exists(imgPath))
                            imgPath = target + $"{createDto.Phone}.png";
                        if (IsInsideDirectory(imgPath, target) && System.IO.File.Exists(imgPath))
                        {
                            using (FileStream imgStream = new FileStream(imgPath, FileMode.Open))
                            {
                                var imgBuffers = await imgStream.GetAllBytesAsync();
                                string url = await _uploadFileAppService.SaveImageAsync($"{Guid.NewGuid()}.jpg", imgBuffers);
                                createDto.HeadImageUrl = url;
                            }
                        }
                    }

                }
                catch (Exception e)
                {

                }
            }
            // The import runs only after every row has had its image step.
            await _employeeAppService.ImportAsync(createDtos, field);
        }

        List<CreateUpdateEmployeeDto> GetExcel(string file)
        {

            using (var excelStream = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                // WorkbookFactory opens the workbook from the path and detects whether it is .xls
                // or .xlsx.
                IWorkbook workbook = WorkbookFactory.Create(file);
                ISheet sheet = workbook.GetSheetAt(0);
                var head = sheet.GetRow(0);
                // Data starts at row index 2, so rows 0 and 1 are never imported.
                int sr = 2;
                // LastRowNum is the zero-based index of the last row, so the loop bound is
                // inclusive.
                int r = sheet.LastRowNum;
                int c = head.LastCellNum;

                var createDtos = new List<CreateUpdateEmployeeDto>();

                //读取行数据，规定值写入数据库
                for (int i = sr; i <= r; i++)
                {
                    IRow row = sheet.GetRow(i);
                    // GetRow returns null for rows that hold no cells; those are skipped.
                    if (row != null)
                    {
                        var createDto = new CreateUpdateEmployeeDto();

                        // Import columns are fixed: 0 Name, 1 Phone, 2 Code, 3 CardNo, 4 IdCard, 5
                        // DepartmentName, 6 TypeName. This order is not the same as the export
                        // column order.
                        createDto.Name = GetCellString(row, 0);
                        createDto.Phone = GetCellString(row, 1);
                        createDto.Code = GetCellString(row, 2);
                        createDto.CardNo = GetCellString(row, 3);
                        createDto.IdCard = GetCellString(row, 4);
                        createDto.DepartmentName = GetCellString(row, 5);
                        createDto.TypeName = GetCellString(row, 6);

                        // Rows with an empty Name are dropped.
                        if (!string.IsNullOrEmpty(createDto.Name))
                            createDtos.Add(createDto);
                    }

                }
                workbook.Close();
                return createDtos;
            }
        }

        private static bool IsInsideDirectory(string path, string directory)
        {
            // Both paths go through GetFullPath so ".." segments are resolved before the ordinal
            // prefix check; for example, "zip/../other/" resolves outside zip and fails.
            var fullDirectory = Path.GetFullPath(directory);
            return Path.GetFullPath(path).StartsWith(fullDirectory, StringComparison.Ordinal);
        }

        /// <summary>
        /// 获取excel文件单元格内容
        /// </summary>
        /// <param name="row"></param>
        /// <param name="cellnum"></param>
        /// <returns></returns>
        private string GetCellString(IRow row, int cellnum)
        {
            ICell cell = row.GetCell(cellnum);
            // A missing cell reads as an empty string.
            if (cell == null)
                return "";
            // Numeric cells are converted with ToString, so a cell holding 12345 becomes "12345".
            // Every other cell type is read through StringCellValue.
            if (cell.CellType == CellType.Numeric)
                return cell.NumericCellValue.ToString();
            return cell.StringCellValue;
        }

    }
}
