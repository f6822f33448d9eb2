/*
 * Timeout and interval constants kept as enum members. Several members share 60000, so converting
 * that number back to a name gives only one of them. Read each as a number by casting to int.
 */
namespace SolidWorks.DTS.Common
{
    public enum DTSTimeout
    {
        IdleInstanceTimeout = 60000,
        SchedulerTimeout = 60000,   
        NodePingTimeout = 60000, 
        SystemIdleTimerResolution = 1000,
        SystemIdleTimeout = 180000,
        ProcessCloseTimeout = 30000,
        ReportConsumerTimeout = 10000,
        CoordinatorPingTimeout = 60000,
        ConnectionTimeout = 60000,
        DataSyncTimeout = 20000,
        DataSyncDelayTimeout = 1500,
        DataSyncLazyTimeout = 120000,
        NodeQuarantineTimeout = 30000,
        CallbackRefreshTimeout = 60000
    }
}
