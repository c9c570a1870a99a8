/*
 * Lower numbers are more pressing: Urgent is 1, Middle 2 and Normal 3.
 */
namespace Cyvato.Soldaro.Core.Entities.Identity.Enumsl
{
    public enum Priority
    {
        Urgent = 1,
        Middle = 2,
        Normal = 3

    }
}
