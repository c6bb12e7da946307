/*
 * Lists where a negative sign may go: system culture, before, or after.
 */
namespace bravoRix
{
    public enum NegativeSignSide
    {
        System_Defined = 0,
        Prefix = 1,
        Suffix = 2,
    }
}
