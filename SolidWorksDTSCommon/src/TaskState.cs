/*
 * Hex-valued but not a flags enum: Completed, 0x0005, equals Scheduled OR Aborted bitwise. Compare
 * values with == rather than by masking bits.
 */
namespace SolidWorks.DTS.Common
{
    public enum TaskState
    {
        None        = 0x0000,
        Scheduled   = 0x0001,
        InProgress  = 0x0002,
        Aborted     = 0x0004,
        Completed   = 0x0005,
        Failed      = 0x0007,
        Terminated  = 0x0011,
        Timeout     = 0x0013,
        Crashed     = 0x0035,
        Queued      = 0x0036,
        Pooled      = 0x0038,
        Running     = 0x0040,
        LicenseFailed = 0x0041,
        FailedAndEdited = 0x0042,
        Idle        = 0x0043,
        Resending   = 0x0044,
        Synching    = 0x0045
    }
}
