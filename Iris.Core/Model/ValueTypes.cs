/*
 * Phone number kinds numbered 1 to 5 with no zero member, so default(PhoneTypeValue) names none of
 * them.
 */
using System.ComponentModel;

namespace Iris.Core.Model
{
    public enum PhoneTypeValue
    {
        [Description("Day Time")]
        DayTime = 1,
        [Description("After Hours")]
        AfterHours = 2,
        Cell = 3,
        Other = 4,
        Fax = 5
    }
}
