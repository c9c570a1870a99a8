/*
 * Extends IStringLocalizer with getValue, which takes an explicit culture along with the key and
 * the arguments.
 */
using Microsoft.Extensions.Localization;

namespace Cyvato.Soldaro.Core.Interfaces.Common;

public interface IStringLocalizerCustom : IStringLocalizer
{
    public LocalizedString getValue(string Key, string Culture, params object[] arguments);
}
