/*
 * Rebuilds the list of declaration or inspection periods shown in the view. GetDacalreList first
 * sets three column and panel visibilities, then empties the list and refills it from
 * _dataBizLogic according to the edition in GlobalSystemParam. When not declaring, it tags each
 * entry with its filing state. Finally it either restores the earlier selection or calls QueryData
 * when nothing was loaded.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using Entities;
using TorvoNix;
using ElraDor.Helper;
using ETRIMP_Common;
using System.Windows.Controls;
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        #region
        /// <summary>
        /// 查询当前类型报关单或报检单所有列表
        /// </summary>
        /// <param name="isDec">是否是报关单</param>
        public void GetDacalreList(bool isDec)
        {
            // The state column shows only for inspection lists under the BadzmlWay declaration
            // way, and every other case hides it.
            if (!isDec && ETRIMP_Common.GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.BadzmlWay)
            {
                ColumnStateVisibility = Visibility.Visible;
            }
            else
            {
                ColumnStateVisibility = Visibility.Collapsed;
            }

            if (bizXmlLogic.GetBySqlVer)
            {
                BadzmlTableVisibility = Visibility.Visible;
            }
            else
            {
                BadzmlTableVisibility = Visibility.Collapsed;
            }

            if (!IsDeclare && AsEntity != null && AsEntity.GetType().ToString() == "Entities.IPA_Main") // guard: the constructor reads the list before a table is chosen
            {
                DebuctVisibility = Visibility.Visible;
            }
            else
            {
                DebuctVisibility = Visibility.Collapsed;
            }

            // The selection is saved before the clear, because emptying and replacing the bound
            // list can reset the selected item and index.
            ColumnTemp selectedItem = ImportanceCommanCollectionItem;
            int selectedIndex = ImportanceCommanCollectionIndex;
            // Clearing also covers editions other than the two handled below: no new list is
            // assigned for them, so the list stays empty and QueryData runs at the end.
            ColumnsDecalre.Clear();
            SelectedDCLeftShow.Clear();

            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.报关)
            {
                if (isDec)
                {
                    LoadDeclareList(isDec);
                }
                else
                {
                    LoadInspectList(isDec);
                }
            }
            else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.普通报关)
            {
                ColumnsDecalre = new ObservableCollection<ColumnTemp>(_dataBizLogic.GetDeclare_WM<ColumnTemp>(isDec));
            }
            // each period's filing state, as .RefreshAndCommands sets it on the online-filing edition's periods (the revoke reads it)
            if (!_isDeclare)
                foreach (ColumnTemp colTemp in ColumnsDecalre)
                    colTemp.ColumnState = _dataBizLogic.GetDeclareStatus(colTemp.ColumnDate, colTemp.ColumnInt);

            if (ColumnsDecalre.Count > 0)
            {
                // BeginInvoke queues the restore on the UI dispatcher, so the old item and index
                // are set after this method returns and the view has taken up the new list.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ImportanceCommanCollectionItem = selectedItem;
                    ImportanceCommanCollectionIndex = selectedIndex;
                }), new object[0]);
            }
            else if (ColumnsDecalre.Count == 0 && ColumnsDecalre != null)
            {
                // With nothing loaded there is no period to reselect, so QueryData runs instead.
                QueryData();
            }
        }

        private void LoadInspectList(bool isDec)
        {
            ColumnsDecalre = new ObservableCollection<ColumnTemp>(_dataBizLogic.GetDeclare_SC<ColumnTemp>(isDec));
        }

        private void LoadDeclareList(bool isDec)
        {
            ColumnsDecalre = new ObservableCollection<ColumnTemp>(_dataBizLogic.GetDeclare_SC<ColumnTemp>(isDec));
        }
        #endregion

    }
}
