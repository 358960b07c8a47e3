/*
 * Opens three modal dialogs owned by the main window, each set up by casting the dialog's
 * DataContext to its view model and assigning properties before showing it. The summary and
 * completion dialogs receive this view model's declaration month and batch. The price comparison
 * dialog receives both purchase explanation lists sorted by ldlp_no. The completion dialog's
 * result sets the overall ball colour and the colours of four ball entries.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.Model;
using DetailEntities.WM;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {
        #region 汇总表查看
        /// <summary>
        /// 汇总表查看
        /// </summary>
        protected void ChckSummary()
        {
            // The view model comes from the view's DataContext, so the window must create it
            // before these casts. SelectData runs before display, and the dialog opens only if
            // that call leaves DataEntity non-null.
            WinSummaryTable view = new WinSummaryTable();
            view.Owner = Application.Current.MainWindow;

            (view.DataContext as WinSummaryTableViemModel).sb_ym = this.DateOfIssue;//申报月份
            (view.DataContext as WinSummaryTableViemModel).sb_pc = this.Batch;//申报批次
            (view.DataContext as WinSummaryTableViemModel).SelectData(this.isHaveMx);

            if ((view.DataContext as WinSummaryTableViemModel).DataEntity != null)
            {
                view.ShowDialog();
            }
        }
        #endregion

        #region  备案单价
        /// <summary>
        /// 海关申报价格与备案价格进项对比
        /// </summary>
        protected void Pricecompare()
        {
            // Both lists are sorted by ldlp_no and materialised with ToList before assignment.
            // Inital is called after the lists and Source are set, so it sees them.
            WinFXXXExplain view = new WinFXXXExplain();
            view.Owner = Application.Current.MainWindow;

            (view.DataContext as WinFXXXExplainViewModel).CffxxxCollections = this.PurchaseExplainCollections.OrderBy(y => y.ldlp_no).ToList();
            (view.DataContext as WinFXXXExplainViewModel).WxcffxxxCollections = this.PurchaseExplainCollectionsNo.OrderBy(y => y.ldlp_no).ToList();
            (view.DataContext as WinFXXXExplainViewModel).Source = "Pricecompare";
            (view.DataContext as WinFXXXExplainViewModel).Inital();
            view.ShowDialog();
        }
        #endregion

        #region 完成情况表
        /// <summary>
        /// 完成情况表
        /// </summary>
        protected void FinishingTheForm(int firstCount, int secondCount)
        {
            WinCauseDescription view = new WinCauseDescription();
            view.Owner = Application.Current.MainWindow;

            (view.DataContext as WinCauseDescriptionViewModel).WinCauseDescriptionList = new ObservableCollection<ExportDetailDeclarationEntity>(WinCauseDescriptionList); ;
            (view.DataContext as WinCauseDescriptionViewModel).sb_ym = this.DateOfIssue;//申报月份
            (view.DataContext as WinCauseDescriptionViewModel).sb_pc = this.Batch;//申报批次
            // ShowDialog returns true only when the dialog sets DialogResult to true. Closing it
            // any other way gives false or null, which takes the orange branch.
            bool? result = view.ShowDialog();
            if (result == true)
            {
                // On confirmation, ball information is refreshed unless the area code is "xm".
                if (!ETRIMP_Common.GlobalSystemParam.TheAreaCode.Equals("xm"))
                    RefreshBallInformation();
                this._ballColorEnum = BallColorEnum.Green;
                this.BallEntity7.Visibility = Visibility.Collapsed;
                // CheckResultLists must hold at least two lists, because indexes 0 and 1 are read
                // in both branches.
                BallInformationCollection.Add(CreateBallInformation("完成情况表", this.CheckResultLists[0].Count.ToString(), BallColorEnum.Green, null));
                BallInformationCollection.Add(CreateBallInformation("", this.CheckResultLists[1].Count.ToString(), BallColorEnum.Green, null));
                BallInformationCollection.Add(CreateBallInformation("", firstCount + " 条记录", BallColorEnum.Green, null));
                BallInformationCollection.Add(CreateBallInformation("", secondCount + " 条记录", BallColorEnum.Green, null));
            }
            else
            {
                this._ballColorEnum = BallColorEnum.Orange;
                BallInformationCollection.Add(CreateBallInformation("完成情况表", this.CheckResultLists[0].Count.ToString(), BallColorEnum.Green, null));
                BallInformationCollection.Add(CreateBallInformation("", this.CheckResultLists[1].Count.ToString(), BallColorEnum.Green, null));
                // Only the firstCount entry turns orange here. For example, firstCount 3 shows "3
                // 条记录" in orange while the other three entries stay green.
                BallInformationCollection.Add(CreateBallInformation("", firstCount + " 条记录", BallColorEnum.Orange, null));
                BallInformationCollection.Add(CreateBallInformation("", secondCount + " 条记录", BallColorEnum.Green, null));
            }
        }
        #endregion

    }
}
