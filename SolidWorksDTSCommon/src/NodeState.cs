/*
 * Three node states; Idle is zero and so the default.
 */
namespace SolidWorks.DTS.Common
{
    public enum NodeState
    {
        Idle,
        Busy,
        Processing
    }
}
