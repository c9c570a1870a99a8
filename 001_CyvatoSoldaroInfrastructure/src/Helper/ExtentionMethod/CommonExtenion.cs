using Cyvato.Soldaro.Core.Dtos.Helper;

namespace Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod
{
    public static class CommonExtenion
    {
        /// <summary>
        /// The members of an enum as drop-down items: the number as Id, the member name as Name.
        /// </summary>
        public static List<EnumValueDto> GetEnumList<T>() where T : struct, Enum
            => Enum.GetValues<T>().Select(e => new EnumValueDto { Id = Convert.ToInt32(e), Name = e.ToString() }).ToList();
    }
}
