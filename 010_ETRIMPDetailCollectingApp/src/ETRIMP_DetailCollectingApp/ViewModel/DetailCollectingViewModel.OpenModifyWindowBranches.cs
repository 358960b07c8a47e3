// The three branches of OpenModifyWindow moved out of DetailCollectingViewModel.OpenModifyWindow.cs (its first-commit file) so that
// its other branches are built (the modify command runs it); this file stays out of the build (see
// ETRIMP_DetailCollectingApp.csproj). The method around them only holds them.
using DetailEntities;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Helper;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using System;
using System.Linq;
using System.Windows;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// The branches of OpenModifyWindow (DetailCollectingViewModel.OpenModifyWindow.cs) whose dialogs cannot be built, moved aside: the SC tax table
        /// (nsb_info), the WM export and the WM purchase dialogs.
        /// </summary>
        private void OpenModifyWindowBranches(Selected selected)
        {
            if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.SC)
            {
                    if (AsEntity != null && AsEntity.GetType().Name == "nsb_info")
                    {
                        ModifyOrAddSCTaxTable taxTableWin = new ModifyOrAddSCTaxTable();
                        taxTableWin.Visibility = Visibility.Visible;
                        AddUpdTexTableViewModel taxTableVm = (AddUpdTexTableViewModel)taxTableWin.DataContext;
                        if (selected != null)
                        {
                            taxTableVm.LastKeyValue = ((DetailEntities.SC.nsb_info)selected).KeyValue;
                        }
                        taxTableVm.InitData();
                        taxTableVm.CurrentWindow = taxTableWin;
                        // Unlike the other SC branches, this one calls AddUpdSCType after InitData
                        // and after CurrentWindow is set.
                        taxTableVm.AddUpdSCType(this.IsDeclare);
                        taxTableWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        taxTableWin.ShowDialog();
                    }
            }
            else
            {
                if (false) { }
                    else if (AsEntity != null && AsEntity.GetType().Name == "ExportDetailDeclarationEntity")
                    {
                        ModifyOrAddWMExport exportWin = new ModifyOrAddWMExport();
                        exportWin.Visibility = Visibility.Visible;
                        AddUpdExportDetailViewModel exportVm = (AddUpdExportDetailViewModel)exportWin.DataContext;
                        exportVm.CurrentWindow = exportWin;
                        // PlatformInfo is handed over before InitData so the dialog can use it
                        // while loading.
                        exportVm.PlatformInfo = PlatformInfo;
                        if (selected != null)
                        {
                            exportVm.LastKeyValue = ((DetailEntities.WM.ExportDetailDeclarationEntity)selected).KeyValue;
                        }
                        exportVm.InitData();
                        exportWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        exportWin.ShowDialog();
                    }
                    else if (AsEntity != null && AsEntity.GetType().Name == "PurchaseDetailDeclarationEntity")
                    {
                        ModifyOrAddWMImport importWin = new ModifyOrAddWMImport();
                        importWin.Visibility = Visibility.Visible;
                        AddUpdPurchaseDetailViewModel purchaseVm = (AddUpdPurchaseDetailViewModel)importWin.DataContext;
                        purchaseVm.CurrentWindow = importWin;
                        purchaseVm.PlatformInfo = PlatformInfo;
                        if (selected != null)
                        {
                            purchaseVm.LastKeyValue = ((DetailEntities.WM.PurchaseDetailDeclarationEntity)selected).KeyValue;
                        }
                        purchaseVm.InitData();
                        importWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        importWin.ShowDialog();
                    }
            }
        }
    }
}
