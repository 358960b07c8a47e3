namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// What the invoice form (AddedValueTaxInvoiceVM) asks of the risk-control frame: the flag that shows the
    /// add-invoice form and the way back to the page that opened it.
    /// </summary>
    public partial class RiskControlViewModel
    {
        private bool _IsAddAddedValueTaxInvoice;
        /// <summary>
        /// 是否正在添加增值税发票（显示发票录入页）
        /// </summary>
        public bool IsAddAddedValueTaxInvoice
        {
            get { return _IsAddAddedValueTaxInvoice; }
            set { _IsAddAddedValueTaxInvoice = value; RaisePropertyChanged("IsAddAddedValueTaxInvoice"); }
        }

        /// <summary>
        /// 返回上一页：工作区重新选中打开录入页的页面（BaseViewModel），它已不在工作区时选中最后一页
        /// </summary>
        public void GoToBackPage()
        {
            if (BaseViewModel != null && WorkSpaceItemsSource.Contains(BaseViewModel))
            {
                SelectedWorkSpaceItem = BaseViewModel;
            }
            else if (WorkSpaceItemsSource.Count > 0)
            {
                SelectedWorkSpaceItem = WorkSpaceItemsSource[WorkSpaceItemsSource.Count - 1];
            }
        }

        private bool _WaitImgOpenPlatDetail;
        /// <summary>
        /// 打开平台明细时的等待图标
        /// </summary>
        public bool WaitImgOpenPlatDetail
        {
            get { return _WaitImgOpenPlatDetail; }
            set { _WaitImgOpenPlatDetail = value; RaisePropertyChanged("WaitImgOpenPlatDetail"); }
        }

        /// <summary>
        /// 开票通知页（最近打开的那一页）
        /// </summary>
        public InvoiceNotificationViewModel InvoiceNotificationVM
        {
            get { return InvoiceNotificationViewModel.instince; }
        }
    }
}
