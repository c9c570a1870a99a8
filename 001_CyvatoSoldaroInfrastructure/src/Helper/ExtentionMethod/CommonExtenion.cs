using Cyvato.Soldaro.Core.Dtos.Helper;

namespace Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod
{
    public static class CommonExtenion
    {
        /// <summary>
        /// Every member of the enum as an Id/Name pair, for drop-downs.
        /// </summary>
        public static List<EnumValueDto> GetEnumList<T>() where T : struct, Enum
            => Enum.GetValues<T>().Select(v => new EnumValueDto { Id = Convert.ToInt32(v), Name = v.ToString() }).ToList();
    }
}
