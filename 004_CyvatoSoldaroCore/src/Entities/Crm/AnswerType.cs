/*
 * Three answer formats numbered from 0, so star is the default value.
 */
namespace Cyvato.Soldaro.Core.Entities.Crm
{
    public enum AnswerType
    {
        star = 0,
        radio = 1,
        text = 2
    }
}
