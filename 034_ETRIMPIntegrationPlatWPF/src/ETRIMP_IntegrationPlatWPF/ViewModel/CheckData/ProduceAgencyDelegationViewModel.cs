/*
 * Keeps one shared instance of this check-data view model and, on StartChecking, schedules a chain
 * of six tasks in which each one starts after the previous one finishes.
 */
using System;
using System.Threading.Tasks;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public class ProduceAgencyDelegationViewModel : Model.CheckDataBase
    {
        #region
        /// <summary>
        /// Created once by the static constructor before first use, so every caller shares this one
        /// object.
        /// </summary>
        public static readonly ProduceAgencyDelegationViewModel instance;
        static ProduceAgencyDelegationViewModel()
        {
            instance = new ProduceAgencyDelegationViewModel();
        }
        #endregion

        /// <summary>
        /// 开始校验
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void StartChecking()
        {
            // StartChecking returns right away; nothing waits on any task in the chain.
            Task task, task2, task3, task4, task5;
            try
            {
                task = System.Threading.Tasks.Task.Factory.StartNew(delegate ()
                {
                });
                // ContinueWith with no options runs whether the prior task completed, faulted or
                // was cancelled.
                task2 = task.ContinueWith(delegate (Task b)
                {
                });
                task3 = task2.ContinueWith(delegate (Task b)
                {
                });
                task4 = task3.ContinueWith(delegate (Task b)
                {
                });
                task5 = task4.ContinueWith(delegate (Task b)
                {
                });
                task5.ContinueWith(delegate (Task b)
                {
                });
            }
            catch (Exception ex)
            {
                // Only errors raised while the chain is being scheduled land here; an exception
                // thrown inside a task stays on that task.
                System.Console.WriteLine(ex);
            }
        }
    }
}
