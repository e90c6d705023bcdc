/*
 * Power plan choices; Normal is 2, after Savings 0 and Performance 1.
 */
namespace HelperLibrary
{
    public enum PowerSchema
    {
        Savings = 0,
        Performance = 1,
        Normal = 2
    }
}
