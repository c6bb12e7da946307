/*
 * Lists the decimal separator choices: follow the system culture, a point, or a comma.
 */
namespace bravoRix
{
    public enum DecimalSeparatorType
    {
        System_Defined = 0,
        Point = 1,
        Comma = 2,
    }
}
