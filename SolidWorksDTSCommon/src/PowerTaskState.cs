/*
 * Two outcomes, with Success as zero and so the default.
 */
namespace SolidWorks.DTS.Common
{
    public enum PowerTaskState
    {
        Success,
        Error
    }
}
