/*
 * Publication state of a service, from Published at 1 to Draft at 3.
 */
namespace Cyvato.Soldaro.Core.Entities.Lookup
{
    public enum ServicePublish
    {
        Published = 1,
        NotPublish = 2,
        Draft = 3
    }
}
