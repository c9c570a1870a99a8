/*
 * Three client categories numbered 1 to 3; zero, the default, is undefined.
 */
namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public enum ClientCategory
    {
        Active= 1,
        InActive=2,
        New=3
    }
}
