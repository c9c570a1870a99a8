/*
 * Immutable outcome record: success flag, message and optional untyped data, null by default.
 */
namespace Cyvato.Soldaro.Application.IBusiness.Odoo;

public record OdooResponse(bool Success, string Message, object Data = null);
