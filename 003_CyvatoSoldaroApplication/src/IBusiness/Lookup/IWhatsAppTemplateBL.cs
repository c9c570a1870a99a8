/*
 * WhatsApp template contract that adds no members and inherits IEntitiesBusinessCommon, queried
 * with WhatsAppParam.
 */
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Lookup;

public interface IWhatsAppTemplateBL : IEntitiesBusinessCommon<WhatsAppTemplate, WhatsAppTemplateDto, WhatsAppTemplateEditDto, WhatsAppParam> { }
