// Stand-in for the maker's Zalvotia.Abp.Upload, which no registry serves: saves an uploaded image under the working directory.
using Volo.Abp.Application.Services;
using Volo.Abp.Modularity;

namespace Zalvotia.Abp.Upload
{
    public class UploadHttpApiModule : AbpModule
    {
    }
}

namespace Zalvotia.Abp.Upload.Uploads
{
    public interface IUploadFileAppService : IApplicationService
    {
        Task<string> SaveImageAsync(string fileName, byte[] bytes);
    }

    public class UploadFileAppService : ApplicationService, IUploadFileAppService
    {
        public virtual async Task<string> SaveImageAsync(string fileName, byte[] bytes)
        {
            var url = $"/upload/images/{Path.GetFileName(fileName)}";
            Directory.CreateDirectory(Directory.GetCurrentDirectory() + "/upload/images");
            await File.WriteAllBytesAsync(Directory.GetCurrentDirectory() + url, bytes);
            return url;
        }
    }
}
