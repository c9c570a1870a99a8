/*
 * Client platform kinds, numbered from 1, so the default value zero matches no member.
 */
namespace Cyvato.Soldaro.Core.Common.Helper;

public enum Platform
{
    Web = 1,
    Mobile = 2,
    Dashbord = 3,
    Other = 4
}
