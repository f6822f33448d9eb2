/*
 * The zero value, and so the default, is RELEASED rather than None.
 */
namespace SolidWorks.DTS.Common
{
    public enum Maturity
    {
        RELEASED,
        FROZEN,
        None
    }
}
