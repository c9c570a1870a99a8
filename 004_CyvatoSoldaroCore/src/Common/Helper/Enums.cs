namespace Cyvato.Soldaro.Core.Common.Helper;

/// <summary>
/// Status codes of the response envelope, by the names the business classes use.
/// </summary>
public static class Enums
{
    public enum Erequest
    {
        success = 200
    }

    public enum ERequestErrorStatuCode
    {
        Status200OK = 200,
        Status400BadRequest = 400
    }
}
