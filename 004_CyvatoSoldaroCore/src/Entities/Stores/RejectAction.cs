/*
 * Two reject responses, at 10 and 20, so the default 0 matches neither.
 */
namespace Cyvato.Soldaro.Core.Entities.Stores
{

    public enum RejectAction
    {
        GoBackOneStep = 10,
        CancelCompletely = 20
    }
}
