// Stand-in for Volo.Abp.Localization and Volo.Abp.UI, which no registry serves: resources read from embedded JSON files, with base resources looked up next.
using System.Globalization;
using System.Text.Json;
using Microsoft.Extensions.Localization;

namespace Volo.Abp.Localization
{
    public class AbpLocalizationOptions
    {
        public LocalizationResourceDictionary Resources { get; } = new();
    }

    public class LocalizationResourceDictionary : Dictionary<Type, LocalizationResource>
    {
        /// <summary>
        /// Adding the same resource type twice replaces the first entry in this stub; ABP throws
        /// instead.
        /// </summary>
        public LocalizationResource Add<TResource>(string defaultCultureName)
            => this[typeof(TResource)] = new LocalizationResource(typeof(TResource), defaultCultureName);

        public LocalizationResource Get<TResource>() => this[typeof(TResource)];
    }

    public class LocalizationResource
    {
        private readonly Dictionary<string, Dictionary<string, string>> _texts = new();

        public string DefaultCultureName { get; }

        public List<Type> BaseResourceTypes { get; } = new();

        public LocalizationResource(Type resourceType, string defaultCultureName)
        {
            DefaultCultureName = defaultCultureName;
            // Here texts load by themselves from embedded JSON files whose names start with the
            // type's full name minus Resource. ABP reads only the sources added to the resource,
            // such as AddVirtualJson.
            var path = resourceType.FullName[..^"Resource".Length] + ".";
            foreach (var name in resourceType.Assembly.GetManifestResourceNames().Where(n => n.StartsWith(path) && n.EndsWith(".json")))
            {
                using var stream = resourceType.Assembly.GetManifestResourceStream(name);
                var file = JsonSerializer.Deserialize<LocalizationFile>(stream, JsonSerializerOptions.Web);
                _texts[file.Culture] = file.Texts;
            }
        }

        public LocalizationResource AddBaseTypes(params Type[] types)
        {
            BaseResourceTypes.AddRange(types);
            return this;
        }

        /// <summary>
        /// An unknown culture falls straight back to the default culture in this stub. ABP tries
        /// the parent culture first, so en-US would find en texts even when the default is another
        /// culture.
        /// </summary>
        public Dictionary<string, string> GetTexts(string cultureName)
            => _texts.GetValueOrDefault(cultureName) ?? _texts.GetValueOrDefault(DefaultCultureName) ?? new();

        private record LocalizationFile(string Culture, Dictionary<string, string> Texts);
    }

    public class AbpStringLocalizer : IStringLocalizer
    {
        private readonly LocalizationResourceDictionary _resources;
        private readonly Type _resourceType;

        public AbpStringLocalizer(LocalizationResourceDictionary resources, Type resourceType)
        {
            _resources = resources;
            _resourceType = resourceType;
        }

        public LocalizedString this[string name]
        {
            get
            {
                var value = Find(_resourceType, name);
                return new LocalizedString(name, value ?? name, value == null);
            }
        }

        public LocalizedString this[string name, params object[] arguments]
            => new(name, string.Format(this[name].Value, arguments));

        public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures)
            => _resources[_resourceType].GetTexts(CultureInfo.CurrentUICulture.Name).Select(t => new LocalizedString(t.Key, t.Value));

        private string Find(Type resourceType, string name)
        {
            if (!_resources.TryGetValue(resourceType, out var resource))
                return null;
            return resource.GetTexts(CultureInfo.CurrentUICulture.Name).GetValueOrDefault(name)
                ?? resource.BaseResourceTypes.Select(t => Find(t, name)).FirstOrDefault(t => t != null);
        }
    }
}

namespace Localization.Resources.AbpUi
{
    public class AbpUiResource
    {
    }
}
