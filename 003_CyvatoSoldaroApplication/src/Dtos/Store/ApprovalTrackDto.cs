/*
 * Identifies a request by its Id together with its RequestType, and carries nothing else.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Stores;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class ApprovalTrackDto
    {
        public int Id { get; set; }
        public RequestType Type { get; set; }
    }
}
