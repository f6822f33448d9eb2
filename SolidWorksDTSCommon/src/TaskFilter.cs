/*
 * Filter values passed to ITaskService.GetDistributedBatches; All is zero.
 */
namespace SolidWorks.DTS.Common
{
    public enum TaskFilter
    {
        All    = 0,
        Finished = 1,
        Scheduled = 2,
        InProgress = 3
    }
}
