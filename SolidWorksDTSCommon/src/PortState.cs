/*
 * Valid is zero, so an unset PortState reads as Valid.
 */
namespace SolidWorks.DTS.Common
{
    public enum PortState
    {
        Valid,
        InvalidRange,
        NotFound
    }
}
