/*
 * Lists negative sign choices: follow the system culture, or a minus.
 */
namespace bravoRix
{
    public enum NegativeSignType
    {
        System_Defined = 0,
        Minus = 1,
    }
}
