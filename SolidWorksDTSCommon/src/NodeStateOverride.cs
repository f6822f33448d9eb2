/*
 * Paused is zero and so the default, not None.
 */
namespace SolidWorks.DTS.Common
{
    public enum NodeStateOverride
    {
        Paused,
        Allowed,
        None
    }
}
