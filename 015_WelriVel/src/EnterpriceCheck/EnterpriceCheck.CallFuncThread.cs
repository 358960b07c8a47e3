// A call with a time limit, as the integration platform's port check calls it
// (IntegrationPlatViewModel.QuickDeclarationAndPorts: CallFuncThread(new Delegate(IsPortConnectable), timeout, null, port),
// then reads ReturnVal). Written from that caller; nothing else in the first commit declares it.
using System;
using System.Threading.Tasks;
using Entities.PlatFormEntities;

namespace WelriVel
{
    public partial class EnterpriceCheck
    {
        /// <summary>the check run under a time limit</summary>
        public delegate bool Delegate(PortDetectingEntity entity);

        /// <summary>what the last call of CallFuncThread answered (null when it did not finish)</summary>
        public static object ReturnVal;

        /// <summary>
        /// Runs func(entity) on a worker thread and waits at most timeout. True when it finished in
        /// time (its answer is then in ReturnVal), false otherwise.
        /// </summary>
        public static bool CallFuncThread(Delegate func, TimeSpan timeout, object state, PortDetectingEntity entity)
        {
            ReturnVal = null;
            Task<bool> task = Task.Factory.StartNew(() => func(entity));
            if (!task.Wait(timeout))
            {
                return false;
            }
            ReturnVal = task.Result;
            return true;
        }
    }
}
