/*
 * Read and write shapes of a task process lookup, holding an Arabic and an English name plus
 * ClassColor, Icon and Color. The read shape derives from BaseEntityGetTrace and the write shape
 * from BaseIdNullable.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Job
{
    public class TaskProcessGetDto : BaseEntityGetTrace
    {
        public string ArabicName { get; set; }
        public string EnglishName { get; set; }
        public string ClassColor { get; set; }
        public string Icon { get; set; }
        public string Color { get; set; }
    }

    public class TaskProcessEditDto : BaseIdNullable
    {
        public string ArabicName { get; set; }
        public string EnglishName { get; set; }
        public string ClassColor { get; set; }
        public string Icon { get; set; }
        public string Color { get; set; }
    }
}
