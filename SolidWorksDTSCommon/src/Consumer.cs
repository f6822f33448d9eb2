/*
 * Runs a supplied worker on a background thread and gives it WaitEvents, which blocks until
 * ConsumeEvent or ExitEvent is set. Producers set ConsumeEvent when work is ready and ExitEvent to
 * end the loop; Start must be called once after construction.
 */
using System.Threading;

namespace SolidWorks.DTS.Common
{
    public class Consumer
    {
        public Consumer(ThreadStart consumer)
        {
            consumeEvent = new AutoResetEvent(false);
            exitEvent = new ManualResetEvent(false);
            eventArray = new WaitHandle[2];
            eventArray[0] = consumeEvent;
            eventArray[1] = exitEvent;
            consumerThread = new Thread(consumer);
            // A waiting consumer does not keep a stopped service's process alive.
            consumerThread.IsBackground = true;
        }
        public EventWaitHandle ConsumeEvent
        {
            get { return consumeEvent; }
        }
        public EventWaitHandle ExitEvent
        {
            get { return exitEvent; }
        }
        public bool WaitEvents()
        {
            // WaitAny reports the lowest signalled index, so when both are set, consume (0) wins;
            // the auto-reset event then clears itself, while the manual-reset exit event stays set
            // and makes every later call return false.
            int index = WaitHandle.WaitAny(eventArray);
            if (index == 1)
            {
                return false;
            }
            return true;
        }
        public void Start()
        {
            consumerThread.Start();
        }

        private EventWaitHandle consumeEvent;
        private EventWaitHandle exitEvent;
        private WaitHandle[] eventArray;
        private Thread consumerThread;
    }
}
