/*
 * Provides WhatsApp template lookups on the shared entity business base and supplies only the
 * filter step. The base passes in a query, and Filter narrows it by title, body and template type
 * with an AND-combined predicate.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Application.IBusiness.Common;


namespace Cyvato.Soldaro.Application.Business.Lookup
{
    public class WhatsAppTemplateBL : EntitiesBusinessCommon<WhatsAppTemplate, WhatsAppTemplateDto, WhatsAppTemplateEditDto, WhatsAppParam>, IWhatsAppTemplateBL
    {
        public WhatsAppTemplateBL(ICommonUOW commonUOW, IMapper mapper,
            ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer,
            IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) :
            base(commonUOW.WhatsAppTemplateRepo, mapper, accssor, logger, localizer,
                iRepositoryMessage, iClockService)
        {
        }

        /// <summary>
        /// Each field that is set adds one condition. With none set, the predicate stays true and
        /// all templates are returned.
        /// </summary>
        public override void Filter(ref IQueryable<WhatsAppTemplate> entities, WhatsAppParam paginationParam)
        {
            var expr = LinqKit.PredicateBuilder.New<WhatsAppTemplate>(true);

            if (!string.IsNullOrEmpty(paginationParam.Title))
            {
                expr.And(o => o.Title.Contains(paginationParam.Title));
            }
            if (!string.IsNullOrEmpty(paginationParam.Body))
            {
                expr.And(o => o.Body.Contains(paginationParam.Body));
            }
            if (!string.IsNullOrEmpty(paginationParam.TypeValue))
            {
                // Compares against the string form of Type, so partial text can match instead of
                // an exact type value.
                expr.And(o => o.Type.ToString().Contains(paginationParam.TypeValue));
            }
            // A null or zero Type counts as no filter, so zero cannot be used to select templates.
            if (paginationParam.Type != null && paginationParam.Type != 0)
            {
                expr.And(o => o.Type == paginationParam.Type);
            }
            entities = entities.Where(expr);
        }
    }
}
