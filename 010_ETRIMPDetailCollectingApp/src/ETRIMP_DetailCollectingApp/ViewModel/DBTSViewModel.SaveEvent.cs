using ElraDor.Helper;
using System.Windows;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 납세 신고 
    /// </summary>
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// Progress 이미지 표시 
        /// </summary>
        private void CallWiatePrg()
        {
            WaitImg = true;
        }

        /// <summary>
        /// Progress 이미지 숨김 
        /// </summary>
        private void CallWiatePrgStop()
        {
            WaitImg = false;
        }

        /// <summary>
        /// Progress 이미지 숨김 
        /// </summary>
        private void CallProgFail()
        {
            // Hides the indicator on failure too, so it never stays visible after an error.
            WaitImg = false;
        }

        /// <summary>
        /// 삭제 후 목록 재조회
        /// </summary>
        private void SaveEvent()
        {
            DeleteData();
            ClearCheckBox();
            // BeginInvoke queues the reload on the UI dispatcher instead of running it now, so it
            // runs after this method returns, once the delete and checkbox reset are done.
            Application.Current.Dispatcher.BeginInvoke(new System.Action(RefreshDeclarations), new object[0]);
        }

        /// <summary>
        /// 신고서 목록 재조회
        /// </summary>
        private void RefreshDeclarations()
        {
            // Clearing first keeps rows from the previous query from staying next to the reloaded
            // list.
            DeclarationsCollection.Clear();
            GetDacalreList(IsDeclare);
        }
    }
}
