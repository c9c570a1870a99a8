using Cyvato.Soldaro.Core.Dtos.Helper;

namespace Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod
{
    public static class CommonExtenion
    {
        /// <summary>
        /// Every value of the enum as its number and name, in declaration order.
        /// </summary>
        public static List<EnumValueDto> GetEnumList<T>() where T : struct, Enum
        {
            return Enum.GetValues<T>().Select(e => new EnumValueDto { Id = Convert.ToInt32(e), Name = e.ToString() }).ToList();
        }
    }
}
