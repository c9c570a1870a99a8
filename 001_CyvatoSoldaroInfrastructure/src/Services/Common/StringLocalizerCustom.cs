/*
 * Looks up message texts in a JSON resource that maps each key to languages and texts. The
 * resource is loaded once per process into a static dictionary shared by all instances. The
 * indexers take the language from the current UI culture, and getValue formats the text with any
 * arguments.
 */
using System.Globalization;
using System.Text.Json;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Microsoft.Extensions.Localization;

namespace Cyvato.Soldaro.Infrastructure.Services.Common
{
    /// <summary>
    /// Message texts from the embedded Resource.json, in Arabic (the default) or English by the
    /// request's UI culture. A key with no text comes back as itself, flagged as not found.
    /// </summary>
    public class StringLocalizerCustom : IStringLocalizerCustom
    {
        private static readonly Dictionary<string, Dictionary<string, string>> Texts = Load();

        private static Dictionary<string, Dictionary<string, string>> Load()
        {
            using var stream = typeof(StringLocalizerCustom).Assembly.GetManifestResourceStream("Cyvato.Soldaro.Infrastructure.Resources.Resource.json");
            return JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(stream);
        }

        public LocalizedString this[string name] => getValue(name, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);

        public LocalizedString this[string name, params object[] arguments]
            => getValue(name, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, arguments);

        public LocalizedString getValue(string Key, string Culture, params object[] arguments)
        {
            if (!Texts.TryGetValue(Key, out var texts))
                return new LocalizedString(Key, Key, resourceNotFound: true);
            // A language with no entry falls back to the ar text, so fr returns the Arabic. A key
            // that also lacks an ar entry throws KeyNotFoundException.
            var text = texts.GetValueOrDefault(Culture) ?? texts["ar"];
            // string.Format runs only when arguments are given, so without arguments a text
            // containing braces is returned unchanged.
            return new LocalizedString(Key, arguments.Length == 0 ? text : string.Format(text, arguments));
        }

        public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures)
            => Texts.Keys.Select(key => this[key]);
    }
}
