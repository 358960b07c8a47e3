// A check run under a time limit on an instance, as the integration platform's update check calls it
// (IntegrationPlatViewModel.RefreshAndFeedback LoadeNeedToUpdateStatus: provider.Do = CheckNeedUpdate; return
// provider.ExecuteRepeat(interval)). Written from that caller.
using System;
using System.Threading.Tasks;

namespace WelriVel
{
    public partial class EnterpriceCheck
    {
        /// <summary>the check to run</summary>
        public Action Do;

        /// <summary>
        /// Runs Do on a worker thread and waits at most timeout. True when it did not finish in time or
        /// failed (the caller then counts the update as needed, as on its own exception), false when it ran.
        /// </summary>
        public bool ExecuteRepeat(TimeSpan timeout)
        {
            if (Do == null)
            {
                return true;
            }
            Task task = Task.Factory.StartNew(Do);
            try
            {
                return !task.Wait(timeout);
            }
            catch (AggregateException)
            {
                return true;
            }
        }
    }
}
