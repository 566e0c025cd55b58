// Stand-in for the maker's Zalvotia.Abp.ExcelTool, which no registry serves: writes an .xlsx with NPOI.
using NPOI.XSSF.UserModel;

namespace Zalvotia.Abp.ExcelTool.Exports;

public static class ExcelHelper
{
    public class Column
    {
        public string Title { get; set; }

        public int Width { get; set; }
    }

    public static Task<byte[]> GetExportDataAsync(string title, List<Column> columns, int rowCount, Func<int, int, string> getValue)
    {
        using var workbook = new XSSFWorkbook();
        var sheet = workbook.CreateSheet(title);
        var header = sheet.CreateRow(0);
        for (var c = 0; c < columns.Count; c++)
        {
            header.CreateCell(c).SetCellValue(columns[c].Title);
            sheet.SetColumnWidth(c, columns[c].Width * 256);
        }
        for (var r = 0; r < rowCount; r++)
        {
            var row = sheet.CreateRow(r + 1);
            for (var c = 0; c < columns.Count; c++)
                row.CreateCell(c).SetCellValue(getValue(r, c));
        }
        using var stream = new MemoryStream();
        workbook.Write(stream);
        return Task.FromResult(stream.ToArray());
    }
}
