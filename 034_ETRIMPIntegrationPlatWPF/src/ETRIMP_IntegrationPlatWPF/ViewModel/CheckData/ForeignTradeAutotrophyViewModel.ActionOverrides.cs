/*
 * Overrides three toolbar actions of the customs cross-border self-operated check screen, and each
 * opens a modal window owned by the main window after filling that window's view model. Two
 * actions read from the first entry of _detailMainDataList: its declaration ledger collection, or
 * its Cuscd code and declaration date. The quantity check passes _comprareDataList on unchanged.
 * Exceptions inside the try blocks are caught and dropped.
 */
using Entities;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// <summary>
    /// 海关跨境贸易自营
    /// </summary>
    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// 转发报文结果查看
        /// </summary>
        public override void BtnForwardMessageFeedBackAction()
        {
            // Indexing happens before the try, so an empty _detailMainDataList throws out of this
            // method rather than being caught.
            ObservableCollection<Ledger> _dataView = this._detailMainDataList[0].Declarecollections;
            try
            {
                WinInvoiceExplain invoiceExplain = new WinInvoiceExplain();
                invoiceExplain.Owner = Application.Current.MainWindow;
                (invoiceExplain.DataContext as WinInvoiceExplainViewModel).WinCauseDescriptionList = _dataView;
                (invoiceExplain.DataContext as WinInvoiceExplainViewModel).HeaderPageContext = IntegrationPlatLanguage.Tipis(190048);
                // ShowDialog blocks until the window closes, so the list and header must be set on
                // the view model first.
                invoiceExplain.ShowDialog();
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// 业务数量检查差异列表,差异报原因监管环节检查
        /// </summary>
        public override void QuantityAction()
        {
            //生成业务差异数量检查
            try
            {
                var list = _comprareDataList;
                // The window opens only when CancelOrDeclare differs from the text returned by
                // Tipis(186556); otherwise nothing is shown.
                if (IntegrationPlatViewModel.instance.CancelOrDeclare != IntegrationPlatLanguage.Tipis(186556))
                {
                    WinQuantityaAssociationCheck quantity = new WinQuantityaAssociationCheck();
                    quantity.Owner = Application.Current.MainWindow;
                    (quantity.DataContext as WinQuantityaAssociationCheckViewModel).InitData(list);
                    quantity.ShowDialog();
                }
            }
            catch (Exception ex) { }

        }

        public override void BusinessTypeCheckAction()
        {
            //业务类型检查
            var alist = new List<MatchingTemp>();

            // Matching rows come from the first detail entry's Cuscd; no try here, so query or
            // parse errors propagate.
            alist = MatchingTempGoodsCKMXHelper.Instance().QueryForBusinessTypeCheckList(this._detailMainDataList[0].Cuscd);

            string _ckmxDate = this._detailMainDataList[0].FirstBallDesc.I_Dclcusfcd;

            IList<ColumnTemp> columnList = new List<ColumnTemp>();

            foreach (var item in alist)
            {
                ColumnTemp column = new ColumnTemp();

                CommodityCode code = BailianDataListHelper.Instance().CommodityQueryByGoodsNO("00190", item.gds_mtno);

                // A row is skipped when its commodity code exists and is still valid on the
                // declaration date, so only unknown or expired codes are listed; the date is
                // parsed only when a code is found.
                if (code != null && code.end_date >= DateTime.Parse(_ckmxDate))

                    continue;

                column.warine_no = item.bgd_no;

                // Rows start selected in the error grid.
                column.IsSelect = true;

                column.goods_no = item.gds_mtno;



                column.yunying_hg_no = item.yw_no;

                // All three quantity columns start from the same matched quantity.
                column.yw_qty = item.qty;

                column.yaobu_qty = item.qty;


                column.clgc_qty = item.qty;

                columnList.Add(column);
            }

            WinBusinessTypeCheckErrorInfo winBusinessTypeCheckErrorInfo = new WinBusinessTypeCheckErrorInfo();
            winBusinessTypeCheckErrorInfo.Owner = Application.Current.MainWindow;
            ((WinBusinessTypeCheckErrorInfoViewModel)winBusinessTypeCheckErrorInfo.DataContext).SetDataGridColumnsZDY_CkmxCompareJhmx();
            ((WinBusinessTypeCheckErrorInfoViewModel)winBusinessTypeCheckErrorInfo.DataContext).DataCollection = new ObservableCollection<ColumnTemp>(columnList);
            winBusinessTypeCheckErrorInfo.ShowDialog();




        }
    }
}
