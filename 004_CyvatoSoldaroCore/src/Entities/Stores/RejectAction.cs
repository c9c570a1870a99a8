namespace Cyvato.Soldaro.Core.Entities.Stores
{

    /// <summary>
    /// Spaced by tens, so the default 0 is neither action.
    /// </summary>
    public enum RejectAction
    {
        ReturnToPreviousStep = 10,
        ReturnToCreator = 20
    }
}
