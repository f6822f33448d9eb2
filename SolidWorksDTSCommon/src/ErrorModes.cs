/*
 * Bit flags that combine with OR; Default is zero and sets no flag.
 */
using System;

namespace SolidWorks.DTS.Common
{
    [Flags]
    public enum ErrorModes
    {
        Default = 0,
        FailCriticalErrors = 1,
        NoGpFaultErrorBox = 2,
        NoAlignmentFaultExcept = 4,
        NoOpenFileErrorBox = 0x8000
    }
}
