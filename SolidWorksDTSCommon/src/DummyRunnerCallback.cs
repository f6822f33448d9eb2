/*
 * Implements IRunnerServiceCallback with empty methods, so it can be passed where a runner
 * callback is required while every notification is ignored.
 */
using System.Windows.Forms;

namespace SolidWorks.DTS.Common
{
    public class DummyRunnerCallback : IRunnerServiceCallback
    {
        public void OnTaskStarted(AtomTask task)
        {

        }

        public void OnTaskFinished()
        {

        }

        public void OnBatchStarted()
        {

        }

        public void OnBatchFinished()
        {

        }

        public void OnConnectionEstablished()
        {

        }

        public void OnConnectionLost()
        {

        }

        /// <summary>
        /// The new state is discarded, like every other notification here.
        /// </summary>
        public void OnStateChanged(NodeState state)
        {
        }

        public void OnRefresh()
        {

        }
    };
}
