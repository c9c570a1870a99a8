/*
 * Holds four enums: client kind, days of the week, target kinds spaced by tens, and repeat
 * periods.
 */
namespace Cyvato.Soldaro.Core.Entities.Hr
{
    public enum ClientType
    {
        Individual = 0,
        Company = 1
    }

    /// <summary>
    /// The numbers run from sunday 0 to saturday 6, as System.DayOfWeek does, so casting between
    /// the two keeps the day.
    /// </summary>
    public enum WeekDay
    {
        saturday=6,
        sunday=0,
        monday=1,
        tuesday=2,
        wednesday=3,
        thursday=4,
        friday=5,
    }

    public enum TargetType
    {
        AssignTask=10,
        NewOrder =20,
        SalseOrder=30,
        CustomerVisit=40,
        CustomerOpen=50,
        Items=60,
        Collection=70,
        OrderMaintenance=80,
    }

    public enum RepeatType
    {
        Monthly = 10,
        Weekly = 20,
        Yearly = 30
    }
}
