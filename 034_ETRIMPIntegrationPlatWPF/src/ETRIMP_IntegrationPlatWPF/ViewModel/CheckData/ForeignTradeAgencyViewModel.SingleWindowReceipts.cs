/*
 * Builds the status "ball" panel for a foreign-trade agency declaration from the customs status
 * array and the sent and receipt XML file lists, then handles the follow-up when the user asks to
 * view it. Inital fills a local list of ball rows, picks a color from the inspection flag, counts
 * sent and returned files and filters receipts by business status. It then runs the sender filing
 * comparison, which can overwrite the shared _ballIndicator. SwitchConstraint reads that indicator
 * later, so Inital must run first, and SwitchConstraint refuses to go on until customs status
 * slots 0 and 1 show approval.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using DetailEntities.WM;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using CylaVio;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {

        #region 数据初始化
        /// <summary>
        /// Rows are collected in a new local collection and published to Ballinformation only at
        /// the end; the local shadows the class member of the same name, so additions here do not
        /// reach that member.
        /// </summary>
        protected override void Inital()
        {
            ObservableCollection<BallInformationDataBase> BallInformationDataBase = new ObservableCollection<BallInformationDataBase>();
            //海关查验
             //根据“查验标志”确认 “查”/“不查”
            if (CustomsStatusArray[12].Equals(CustomsCheckingSign.TwoCheckOne))
            {
                // The color chosen here is reused for the inspection row and the two
                // receipt-dynamics rows below, so changing it affects all three.
                _ballColorEnum = BallColorEnum.Orange;
            }
            else
            {
                _ballColorEnum = BallColorEnum.Green;
            }
            //查验不查验信息
            BallInformationDataBase.Add(GetBallInformationDataBase("查不查验确认", FormatStatus(CustomsStatusArray[12]), _ballColorEnum, WinCauseDescription));


            //单一窗口业务审批状态
            BallInformationDataBase.Add(GetBallInformationDataBase("报关单业务审批状态", FormatStatus(CustomsStatusArray[9]), BallColorEnum.Green, null));

            BallInformationDataBase.Add(GetBallInformationDataBase("报关单审批状态", FormatStatus(CustomsStatusArray[0]), BallColorEnum.Green, null));

            BallInformationDataBase.Add(GetBallInformationDataBase("报关单审核状态", FormatStatus(CustomsStatusArray[1]), BallColorEnum.Green, null));

            //发出时间表 1+N(文件篇数)
            int _sendFileCount = Declare1xmlFiles.Count() + DeclareNxmlFiles.Count() + 1;
            // The sent count is both declaration file lists plus one; for example, 2 files in
            // Declare1xmlFiles and 3 in DeclareNxmlFiles give 6.
            BallInformationDataBase.Add(GetBallInformationDataBase("发出时间表", FormatCount(_sendFileCount), BallColorEnum.Green));


            //企业回执时间表 1

            BallInformationDataBase.Add(GetBallInformationDataBase("企业回执时间表", FormatCount(1), BallColorEnum.Green));


            //回执报文数
            int _returnFileCount = _return_xmlFiles.Count();
            BallInformationDataBase.Add(GetBallInformationDataBase("回执报文数", FormatCount(_returnFileCount), BallColorEnum.Green));

            //回执报文总行数

            long _returnTotalRow = _return_xmlFiles.Sum(itme => itme.RowsSum);
            // Sums RowsSum over every receipt file; an empty receipt list gives 0.
            BallInformationDataBase.Add(GetBallInformationDataBase("回执报文总行数", FormatCount(_returnTotalRow), BallColorEnum.Green));

            // Keeps only receipts whose businessStatus is not among RespCode.RetrunCode; these are
            // the files counted as carrying inspection dynamics and later appended to
            // TheAppXmlDatas.
            var _hadCheckReportXml = _return_xmlFiles.Where(itme => !RespCode.RetrunCode.Contains(itme._Entity.businessStatus)).ToList();
            if (_hadCheckReportXml == null || _hadCheckReportXml.Count() <= 0)
            {
                _hadCheckReportXml = new List<XmlFileEntity>();
            }
            else
            {
                // The indicator is set here only when at least one such receipt exists; otherwise
                // it keeps its earlier value, and the filing comparison below can still overwrite
                // it.
                _ballIndicator = BallIndicator.状态正常;
            }
            int _hadCheckReportXmlCount = _hadCheckReportXml.Count();
            long _hadCheckReportRowTotal = _hadCheckReportXml.Sum(itme => itme.RowsSum);


            // The same spin entity, with its button collapsed, is shared by the two rows added
            // next.
            BallSpinEntity _ballSpinEntity = new BallSpinEntity();
            //回执状态判断，非3、117、118判断
            _ballSpinEntity.btnHlVisibility = Visibility.Collapsed;

            BallInformationDataBase.Add(GetBallInformationDataBase("有查验动态的回执文件数", FormatCount(_hadCheckReportXmlCount), _ballColorEnum, null, _ballSpinEntity));
            BallInformationDataBase.Add(GetBallInformationDataBase("有查验动态的回执文件总行数", FormatCount(_hadCheckReportRowTotal), _ballColorEnum, null, _ballSpinEntity));


            //发送方备案比对
            CustomsReturnValue(CustomsStatusArray, BallInformationDataBase);

            // Copied to the public property only after the filing comparison, so the property
            // receives the final indicator.
            BallIndicator = _ballIndicator;
            TheAppXmlDatas.AddRange(_hadCheckReportXml.ToList());
            BallInformationDataBase = BallInformationDataBase.ToObservableCollection();

            // Wraps a new collection around the built rows, so the bound property is replaced as a
            // whole rather than edited in place.
            Ballinformation = new ObservableCollection<BallInformationDataBase>(BallInformationDataBase);
        }
        #endregion



        /// <summary>
        /// Runs the action for the current indicator; both customs status checks must pass first,
        /// otherwise a message is shown through HomeWindowSwitcher and the method returns.
        /// </summary>
        public override void SwitchConstraint()
        {
            #region 海关审批状态不为审批通过，不允许查看相关数据
            if (CustomsStatusArray[0].ToString().Trim() != SingleWindowFinalState.APPROVE)
            {
                HomeWindowSwitcher.Do(PageOneExcelExportViewModel.DoTableName, string.Format("提示，海关基于申报数据为企业办结的相关状态还未回执，请耐心等待！"));
                return;
            }


            // After trimming, slot 1 must equal the literal "2" for the method to continue.
            if (CustomsStatusArray[1].ToString().Trim() != "2")
            {
                HomeWindowSwitcher.Do(PageOneExcelExportViewModel.DoTableName, string.Format("提示，目前海关还没有对此票单做审批，请耐心等待！"));
                return;
            }
            #endregion

            // Indicator values without a case here, such as 状态正常, lead to no action.
            switch (_ballIndicator)
            {
                case BallIndicator.重大风险八大项一般风险一般指标:
                case BallIndicator.重大风险八大项参数不一致:
                    {
                        // Matches detail rows whose ghfns_no appears among the zyfp_no values of
                        // CffxxxCollections; the result is sorted by zyfp_no before it is handed
                        // to the dialog.
                        var _listCaffxx = CffxxxCollections.Select(djs_no => djs_no.zyfp_no).ToList();
                        var _exportDetailEntity = ExportEntityDetailEntitys.Where(a => _listCaffxx.Contains(a.ghfns_no)).ToList();
                        // The explanation window is modal and owned by the main window; its view
                        // model is filled and initialised before ShowDialog, so the data is in
                        // place when it opens.
                        WinFXXXExplain _winFXXXExplain = new WinFXXXExplain { Owner = (Application.Current).MainWindow };
                        WinFXXXExplainViewModel _CwinFXXXExplainViewModel = (WinFXXXExplainViewModel)_winFXXXExplain.DataContext;
                        _CwinFXXXExplainViewModel.CffxxxCollections = _exportDetailEntity.OrderBy(b => b.zyfp_no).ToList();
                        _CwinFXXXExplainViewModel.Source = StringResources.HiddenStrings.Get(268566);
                        _CwinFXXXExplainViewModel.Inital();
                        _winFXXXExplain.ShowDialog();
                        break;
                    }
                case BallIndicator.发送方备案不匹配警示:
                    {
                        WinCauseDescription _winCauseDescription = new WinCauseDescription { Owner = (Application.Current).MainWindow };
                        bool? result;
                        WinCauseDescriptionViewModel _WinCauseDescriptionViewModel =
                    (WinCauseDescriptionViewModel)_winCauseDescription.DataContext;
                        // Passes a new collection built from WinCauseDescriptionList, together
                        // with the batch and issue date, so the dialog works on its own
                        // collection.
                        _WinCauseDescriptionViewModel.WinCauseDescriptionList = new ObservableCollection<ExportDetailDeclarationEntity>(WinCauseDescriptionList);
                        _WinCauseDescriptionViewModel.sb_pc = Batch;
                        _WinCauseDescriptionViewModel.sb_ym = DateOfIssue;
                        // ShowDialog returns a nullable bool; only true takes the accepted branch,
                        // while false and null both go to the else branch.
                        result = _winCauseDescription.ShowDialog();

                        if (result == true)
                        {
                            // The declaration status update is skipped for one area code; the
                            // color change and the rows below are applied either way.
                            if (!ETRIMP_Common.GlobalSystemParam.TheAreaCode.Equals(StringResources.HiddenStrings.Get(34696)))
                            {
                                UpdateDeclareStatus();
                            }
                            _ballColorEnum = BallColorEnum.Green;
                            BallEntity7.btnHlVisibility = Visibility.Collapsed;

                            // Rows in this switch are added to the class-level
                            // BallInformationDataBase, not to the Ballinformation collection built
                            // in Inital.
                            BallInformationDataBase.Add(GetBallInformationDataBase("报关单状态", BaseFinalStateCode.SubmitManuallFormally, BallColorEnum.Orange));
                            BallInformationDataBase.Add(GetBallInformationDataBase("企业自救状态", _ballColorEnum.ToString(), _ballColorEnum));
                        }
                        else
                        {
                            _ballColorEnum = BallColorEnum.Orange;

                            BallInformationDataBase.Add(GetBallInformationDataBase("报关单状态", CustomsStatusArray[0], BallColorEnum.Green));
                            BallInformationDataBase.Add(GetBallInformationDataBase("企业自救状态", _ballColorEnum.ToString(), _ballColorEnum));
                        }
                        break;
                    }

                // An exception indicator only adds a red failed-status row; no dialog is opened.
                case BallIndicator.发送方备案不匹配异常:
                    {
                        BallInformationDataBase.Add(GetBallInformationDataBase("报关单状态", BaseFinalStateCode.Fail_Status, BallColorEnum.Red));
                        break;
                    }
            }
        }




        /// <summary>
        /// 发送方备案比对
        /// </summary>
        private void CustomsReturnValue(string[] dataArray, ObservableCollection<BallInformationDataBase> BallInformationDataBase)
        {
            //发送方备案比对
            bool isRight= CustomsReturnValue( dataArray,  BallInformationDataBase, BallInformationDataBase7, OrgInformation, PreViewEntities, Module, FileName) && (CustomsFilingCompanyCheck(dataArray,DeclareDataCollection[0].decl_port,   BallInformationDataBase, BallInformationDataBase7, OrgInformation) );

            // Because of the && above, CustomsFilingCompanyCheck runs only when the first
            // comparison succeeds, and it reads DeclareDataCollection[0], so that collection needs
            // at least one item. When both checks pass, the indicator becomes 发送方备案匹配正常 and the
            // self-rescue button on BallEntity7 is hidden.
            if(isRight)
            {
                _ballIndicator = BallIndicator.发送方备案匹配正常;

                //自救按钮隐藏
                BallEntity7.btnHlVisibility = Visibility.Collapsed;
            }
        }
    }
}
