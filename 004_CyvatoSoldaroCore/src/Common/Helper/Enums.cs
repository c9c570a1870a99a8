namespace Cyvato.Soldaro.Core.Common.Helper;

/// <summary>
/// Status codes the business classes put into their responses, numbered as the HTTP codes.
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
