/*
 * Tracks the dispatch state of one AtomTask with a one-shot timer. SetRequested marks the task as
 * sent and starts the timer. SetOverrided restarts the timer, keeps the request pending and counts
 * a retry. When the timer fires, the request is marked pending again and passed to the timeout
 * callback, and Dispose stops whichever timer is currently armed.
 */
using System;
using System.Threading;
using SolidWorks.DTS.Common;

namespace SolidWorks.DTS.Services
{
    public class Request : IDisposable
    {
        private AtomTask task;
        private Timer requestTimer;
        private RequestExecutionTimeoutEvent requestExecutionTimeoutEvent;
        /// <summary>
        /// Starts as true, meaning the task has not been handed out yet. It is cleared only by
        /// SetRequested.
        /// </summary>
        private bool pending;
        /// <summary>
        /// Counts the calls to SetOverrided.
        /// </summary>
        private int retried;

        public Request(AtomTask task, RequestExecutionTimeoutEvent requestExecutionTimeoutEvent)
        {
            this.task = task;
            this.requestExecutionTimeoutEvent = requestExecutionTimeoutEvent;
            requestTimer = null;
            pending = true;
            retried = 0;
        }

        public void Dispose()
        {
            if (requestTimer != null)
            {
                requestTimer.Dispose();
                requestTimer = null;
            }
        }

        public AtomTask Task
        {
            get
            {
                return task;
            }
        }

        public bool Pending
        {
            get
            {
                return pending;
            }
        }

        public void SetRequested()
        {
            // Timeout is in seconds, so 90 gives 90000 ms. A period of Infinite makes the timer
            // fire once. A timer left from an earlier run is dropped so it cannot time out this one.
            Dispose();
            requestTimer = new Timer(RequestExecutionTimeout, null, task.Timeout * 1000, Timeout.Infinite);
            pending = false;
        }

        public void SetOverrided()
        {
            // Unlike SetRequested, this leaves the request pending while its timeout still runs,
            // and it adds one to Retried.
            Dispose();
            requestTimer = new Timer(RequestExecutionTimeout, null, task.Timeout * 1000, Timeout.Infinite);
            pending = true;
            retried++;
        }

        public int Id
        {
            get
            {
                return Task.InternalId;
            }
        }

        public int Retried
        {
            get
            {
                return retried;
            }
        }

        private void RequestExecutionTimeout(object state)
        {
            // Pending is set before the callback runs, so the handler already sees the request as
            // pending. The callback runs on a thread-pool thread.
            pending = true;
            requestExecutionTimeoutEvent(this);
        }
    }
}
