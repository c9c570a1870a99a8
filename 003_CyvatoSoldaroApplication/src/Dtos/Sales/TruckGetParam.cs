using System;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    /// <summary>
    /// Query for trucks; a null AcutalVisitDate leaves the date unset rather than defaulting it.
    /// </summary>
    public class TruckGetParam
    {
        public int Id { get; set; }
        public DateTime? AcutalVisitDate { get; set; }
    }
}
