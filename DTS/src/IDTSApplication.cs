/*
 * COM interface for the entry point that sends batches, checks the service connection, runs
 * network tests and deletes tasks. Every method returns a bool success flag.
 */
using System.Runtime.InteropServices;
using SolidWorks.DTS.Common;

namespace DTS
{
    [GuidAttribute("F6B63B43-F665-46e1-9A50-7670863BC065")]
    public interface IDTSApplication
    {
        [DispId(1)]
        bool DistributeTask(IDTSBatchTask batch);

        [DispId(2)]
        bool IsConnected();

        [DispId(3)]
        bool DoNetworkTest(string[] paths, out IDTSNetworkTest [] results);

        [DispId(4)]
        bool DeleteTasks(int [] tasks);
    }
}
