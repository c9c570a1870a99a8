using System.ComponentModel.DataAnnotations;
using System.Reflection;
using Cyvato.Soldaro.Core.Dtos.Helper;

namespace Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod
{
    public static class CommonExtenion
    {
        /// <summary>
        /// Every value of the enum as an id and name pair, for drop-down lists.
        /// </summary>
        public static List<EnumValueDto> GetEnumList<T>() where T : struct, Enum
            => Enum.GetValues<T>().Select(value => new EnumValueDto { Id = Convert.ToInt32(value), Name = value.ToString() }).ToList();

        /// <summary>
        /// The name given by the value's Display attribute, or the value's own name without one.
        /// </summary>
        public static string GetDisplayAttributeName(this Enum value)
            => value.GetType().GetField(value.ToString())?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? value.ToString();
    }

    public static class EnumHelper<T> where T : struct, Enum
    {
        public static IList<T> GetValues() => Enum.GetValues<T>();
    }
}
