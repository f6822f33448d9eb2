using System.Collections.Generic;

namespace SolidWorks.DTS.Services
{
    /// <summary>
    /// The coordinator's pending and running requests, one per free atom, oldest first. Node
    /// rounds, reports and request timers call it from several threads, so every member locks the
    /// list.
    /// </summary>
    public class RequestBus
    {
        private List<Request> requests = new List<Request>();

        /// <summary>
        /// A task already on the bus is not added twice: the pool hands out the same free atom
        /// until a node takes it.
        /// </summary>
        public void AddRequest(Request request)
        {
            lock (requests)
            {
                if (requests.Find(r => r.Id == request.Id) == null)
                {
                    requests.Add(request);
                }
            }
        }

        /// <summary>
        /// The request runs again. One overridden more than twice is dropped, as TaskManager gives a
        /// task three runs.
        /// </summary>
        public void AddRequestOverride(int id)
        {
            lock (requests)
            {
                Request request = requests.Find(r => r.Id == id);
                if (request != null && request.Retried >= 2)
                {
                    RemoveRequestById(id);
                }
                else if (request != null)
                {
                    request.SetOverrided();
                }
            }
        }

        public void RemoveRequestById(int id)
        {
            lock (requests)
            {
                Request request = requests.Find(r => r.Id == id);
                if (request != null)
                {
                    requests.Remove(request);
                    request.Dispose();
                }
            }
        }

        /// <summary>
        /// The oldest pending request, else null.
        /// </summary>
        public Request GetNextRequest()
        {
            lock (requests)
            {
                return requests.Find(r => r.Pending);
            }
        }

        public int GetPendingRequestCount()
        {
            lock (requests)
            {
                return requests.FindAll(r => r.Pending).Count;
            }
        }
    }
}
