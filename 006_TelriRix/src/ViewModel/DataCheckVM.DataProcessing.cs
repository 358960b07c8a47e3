/*
 * Removes pending export records whose composed number already appears in DuplicateData, then
 * writes the rest. If nothing remains, it refreshes the UI on the dispatcher and reports success.
 * Otherwise it runs a declare-system-specific step and sets success or error from InsertData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TelriRix.Model;
using ETRIMP_Common;
using ElraDor.Helper;
using System.Collections;
using System.Windows.Threading;
using ElraDor.ResourceDic.Helper;
using System.Windows.Controls;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {

        public void DataProcessing()
        {
            // Looping over this copy lets items be removed from confirmExports without breaking
            // the enumeration.
            confirmFilteredExports = confirmExports.ToList();
            if (DuplicateData.Count() > 0 && !isBusy)
            {
                foreach (var item in confirmFilteredExports)
                {
                    // The sequence part is left-padded to two digits, so "3" becomes "03" and "12"
                    // stays unchanged.
                    string bgdNo = (string)ConcatThree(GetBgdNo(item), GetResourceString(2278), PadLeftText(GetSpxh(item), 2, '0'));
                    if (DuplicateData.Where(t => t.bgdbh_s == bgdNo).Count() > 0)
                    {
                        var datarepeat = DuplicateData.Where(t => t.bgdbh_s == bgdNo).ToList()[0];
                        if (datarepeat != null)
                        {
                            confirmExports.Remove(item);
                        }
                    }
                }
            }

            // This also covers a list that was empty before filtering, which still counts as
            // success.
            if (confirmExports.Count <= 0)
            {
                Action handle = UpdateUIOperation;
                newDispatcher.Invoke(handle);
                this.SetItemState(ItemState.Succeed);
                CheckBgdStatus = CheckBgdStatus.Succeed;
                IsOpen_FlyOperationAchieve = true;
                return;
            }

            if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.单一窗口)
                dtbgddatetohwckadd_wm();
            else
                dtbgddatetohwckadd_sc();

            // Status follows only the result of InsertData.
            if (InsertData())
            {
                CheckBgdStatus = CheckBgdStatus.Succeed;
                IsOpen_FlyOperationAchieve = true;
                this.SetItemState(ItemState.Succeed);
            }
            else
            {
                // The flyout opens only on success.
                CheckBgdStatus = CheckBgdStatus.Error;
                this.SetItemState(ItemState.Error);
            }
        }
    }
}
