/*
 * Pairs a work-time integer code with its text form.
 */
namespace Cyvato.Soldaro.Application.Dtos.ShiftDto
{
    public class TbWorkTimeDto
    {
        public int WorkTimeCode { get; set; }
        public string WorkTime { get; set; }
    }
}
