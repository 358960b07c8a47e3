/*
 * Shows a wait indicator while data is found and hides it again on success or failure, checks a
 * "co_no" entry in a string dictionary, and discards edits by deleting data, clearing check boxes
 * and reloading the declaration list.
 */
using DetailEntities;
using ElraDor.Helper;
using ETRIMP_DetailCollectingApp.Model;
using CylaVio;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Threading;
using ThoughtWorks.QRCode.Codec;
#region DetailCollecting

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        #region Binding Method
        
        /// <summary>
        /// Turns the wait indicator on; the completed and failed handlers both turn it off.
        /// </summary>
        private void onFindDataCommand()
        {
            WaitImg = true;
        }

        private void onFindDataCompleted()
        {
            WaitImg = false;
        }

        private void onFindDataFaild()
        {
            WaitImg = false;
        }

        #endregion


       
        #region privateFuntion



        private bool ContainsCompany(Dictionary<string, string> d)
        {
            return d.ContainsKey("co_no");
        }

        private bool IsCompanyInfoComplete(Dictionary<string, string> d)
        {
            // The indexer throws KeyNotFoundException if "co_no" is absent, so ContainsCompany
            // must return true first.
            return d["co_no"].Equals("38587283");
        }
        #endregion     

        #region Command Binding

        private void DiscardEditingExecute()
        {
            DeleteData();
            ClearCheckBox();

            // BeginInvoke queues the clear and reload on the UI dispatcher, so they run after this
            // method returns.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                DeclarationsCollection.Clear();
                GetDacalreList(IsDeclare);
            }));
        }

        #endregion
    }
}
#endregion
