/*
 * Handler signature for an idle notification, carrying only the sender.
 */
using SolidWorks.DTS.Common;

namespace SolidWorks.DTS.Services
{
    public delegate void IdleEvent(object source);
}
