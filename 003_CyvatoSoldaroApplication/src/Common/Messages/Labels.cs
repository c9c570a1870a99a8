/*
 * Holds constant keys, not texts: each value equals its name and is looked up in the localizer to
 * get the message shown.
 */
namespace Cyvato.Soldaro.Application.Common.Messages
{
    /// <summary>
    /// Message keys of the localizer.
    /// </summary>
    public static class Labels
    {
        public const string RegisteredSuccessfully = "RegisteredSuccessfully";
        public const string EntityNotFound = "EntityNotFound";
        public const string UpdatedSuccessfully = "UpdatedSuccessfully";
        public const string DeletedPermanently = "DeletedPermanently";
    }
}
