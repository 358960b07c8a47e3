/*
 * Opens the clearance-list dialog for a ckbgd record. Its print lines are fetched by bgdno, marked
 * editable or read-only, loaded into a new customs-declaration view model and shown modally, owned
 * by the caller's window. Small helpers set the dialog owner, run the detail conversion on a
 * CustomsDeclarationViewModel, and give AddedValueTaxInvoiceVM a LoadData that runs InitData.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Entities;
using Entities.CustomsDeclaration;
using Entities.WM.RiskControlEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RecordDocumentViewModel
    {
        /// <summary>
        /// 清关清单查看：报关单记录的清单行（按报关单号取打印数据）只读显示
        /// </summary>
        private void ShowClearanceListView(object parentWindow, bool isView, ParentClass record)
        {
            ckbgd bgd = record as ckbgd;
            // Records of any other type are ignored and no window is shown.
            if (bgd == null)
                return;
            var lines = _bizLogic.GetBgdDataByBgdnoPrint(bgd.bgdno);
            // In view mode every line gets IsEditable false; otherwise every line gets true.
            lines.ToList().ForEach(item => item.IsEditable = !isView);
            ModifyOrAddCustomsDeclarationVM vm = new ModifyOrAddCustomsDeclarationVM();
            vm.cdVm.CustomscCollection = new ObservableCollection<CustomsDeclarationForExport>(lines);
            vm.cdVm.InitData();
            ModifyOrAddCustomsDeclaration window = new ModifyOrAddCustomsDeclaration();
            window.DataContext = vm;
            WindowOpenHelper.OpenWindow(window, parentWindow as Window);
            window.ShowDialog();
        }
    }

    /// <summary>对话框以调用窗口为所有者</summary>
    public static class WindowOpenHelper
    {
        public static void OpenWindow(Window window, Window owner)
        {
            // Owner stays unset when the owner is null, which includes a parentWindow that is not
            // a Window, or when the owner is the window itself.
            if (owner != null && !ReferenceEquals(owner, window))
                window.Owner = owner;
        }
    }

    /// <summary>报关单显示模型的初始化（明细转换）</summary>
    public static class CustomsDeclarationViewModelExtensions
    {
        public static void InitData(this ElraDor.ViewModel.CustomsDeclarationViewModel vm)
        {
            vm.CollectionConvertAndSetDetail();
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common
{
    public partial class AddedValueTaxInvoiceVM
    {
        /// <summary>按已设的 KeyValue（发票号）与状态载入：同 InitData</summary>
        public void LoadData()
        {
            InitData();
        }
    }
}
