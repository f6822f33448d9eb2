/*
 * Handler signature for a finished task, passing the sender and a Report.
 */
using SolidWorks.DTS.Common;

namespace SolidWorks.DTS.Services
{
    public delegate void TaskFinishedEvent(object source, Report report);
}
