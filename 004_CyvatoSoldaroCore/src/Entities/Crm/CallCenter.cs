/*
 * Maps a call center note, period and mobile number to crm.CallCenter; MasterId is a plain integer
 * with no navigation here.
 */
using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Crm
{
    [Table(nameof(CallCenter), Schema = "crm")]
    public class CallCenter : BaseEntity
    {

        public string Note { get; set; }
        public string Period { get; set; }
        public string Mobile { get; set; }
        public int MasterId { get; set; }
    }
}
