/*
 * Five startup modes; Default is zero.
 */
namespace SolidWorks.DTS.Common
{
    public enum StartupMode
    {
        Default,
        NormalActive,
        NormalInactive,
        MinimizedActive,
        MinimizedInactive
    }
}
