using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Infrastructure.Repository.Lookup
{
    public static class TeamRepositoryExtensions
    {
        /// <summary>
        /// Marks a loaded team and its child rows for update: rows without a code are added, rows
        /// dropped from its collections are deleted with the save.
        /// </summary>
        public static void UpdateTeam(this IRepositoryApp<TbTeam> repo, TbTeam team) => repo.Update(team);
    }
}
