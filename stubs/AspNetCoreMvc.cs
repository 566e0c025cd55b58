// Stand-in for Volo.Abp.AspNetCore.Mvc, which no registry serves: the controller base and the MVC module with its body binding, validation and error answers.
using System.Reflection;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;
using Volo.Abp.Reflection;

namespace Volo.Abp.AspNetCore.Mvc;

public abstract class AbpController : Controller
{
    protected Type LocalizationResource { get; set; }

    protected IStringLocalizer L => new AbpStringLocalizer(
        HttpContext.RequestServices.GetRequiredService<IOptions<AbpLocalizationOptions>>().Value.Resources, LocalizationResource);

    protected ILogger Logger => HttpContext.RequestServices.GetRequiredService<ILoggerFactory>().CreateLogger(GetType());
}

public class AbpAspNetCoreMvcModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.ExecutePreConfiguredActions(context.Services.AddControllers(options =>
        {
            options.Conventions.Add(new AbpBodyBindingConvention());
            options.Filters.Add(new AbpExceptionFilter());
        }));
    }
}

public class AbpBodyBindingConvention : IActionModelConvention
{
    public void Apply(ActionModel action)
    {
        if (action.Attributes.OfType<HttpGetAttribute>().Any())
            return;
        foreach (var parameter in action.Parameters.Where(p => p.BindingInfo == null && !TypeHelper.IsPrimitiveExtended(p.ParameterType, includeEnums: true)))
            parameter.BindingInfo = BindingInfo.GetBindingInfo(new[] { new FromBodyAttribute() });
    }
}

public class AbpExceptionFilter : IAsyncActionFilter
{
    public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        if (!context.ModelState.IsValid)
        {
            // This stub joins every validation message into error.message. ABP instead puts a
            // general message there and lists each error under validationErrors.
            context.Result = Error(400, string.Join(" ", context.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage)));
            return;
        }
        var executed = await next();
        var status = executed.Exception switch { UserFriendlyException => 403, EntityNotFoundException => 404, _ => 0 };
        // Any other exception passes on unhandled in this stub, whereas ABP answers it with a 500
        // and its own error object.
        if (status == 0)
            return;
        executed.Result = Error(status, executed.Exception.Message);
        executed.ExceptionHandled = true;
    }

    private static ObjectResult Error(int status, string message) => new(new { error = new { message } }) { StatusCode = status };
}

public static class AbpMvcBuilderExtensions
{
    public static void AddApplicationPartIfNotExists(this IMvcBuilder mvcBuilder, Assembly assembly)
    {
        if (mvcBuilder.PartManager.ApplicationParts.OfType<AssemblyPart>().All(p => p.Assembly != assembly))
            mvcBuilder.AddApplicationPart(assembly);
    }
}
