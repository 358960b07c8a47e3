// The year-end data download's constructor, which no file of the first commit holds: the class's
// readonly logic objects (middleLogic, caLogic) are never assigned and its list of download items
// (CheckModels, which StartCheckDL runs) is never filled elsewhere. Written from the class's own
// check methods: the feedback download, the customs declarations (production or foreign-trade
// check), the agency certificates and the invoices, each over last year up to today.
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using Entities;
using ETRIMP_Common;
using ElraDor.ResourceDic.Helper;
using DradaZo;
using DradaZo.YearEndSettlement;
using ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class OutsideDataDownloadViewModel
    {
        public OutsideDataDownloadViewModel()
        {
            middleLogic = new YearEndSettleMiddleLogic();
            caLogic = new IntelligentBussinessInformationCheckScore();
            str = new StringBuilder();
            resultList = new List<InterfaceResultEntity>();
            IsEnable = true;
            ResultPic = Visibility.Collapsed;
            KakErrorShow = Visibility.Collapsed;

            string beginDate = new DateTime(DateTime.Now.Year - 1, 1, 1).ToString("yyyy-MM-dd");
            string endDate = DateTime.Now.ToString("yyyy-MM-dd");
            CommonEnum.EnterpriseExportType type = GlobalSystemParam.TheEnterpriseExportType;
            bool foreignTrade = type == CommonEnum.EnterpriseExportType.ForeignTrade
                || type == CommonEnum.EnterpriseExportType.ForeignTradeAutotrophy
                || type == CommonEnum.EnterpriseExportType.ForeignTradeAgency;

            AddDownloadItem("反馈数据下载", FeedBackDownLoadCheck);
            if (foreignTrade)
            {
                AddDownloadItem("报关单下载", (m, ms) => DownloadBgdWM(beginDate, endDate, m, ms));
            }
            else
            {
                AddDownloadItem("报关单下载", (m, ms) => DownloadBgdSC(beginDate, endDate, m, ms));
            }
            AddDownloadItem("代理证明下载", (m, ms) => DownloadDlzm(beginDate, endDate, m, ms));
            AddDownloadItem("发票下载", (m, ms) => DownloadFp(beginDate, endDate, m, ms));
        }

        private void AddDownloadItem(string title, Func<CheckYearEndSettlementModelBase, IEnumerable<CheckYearEndSettlementModelBase>, ItemState> check)
        {
            CheckYearEndSettlementSubModel item = new CheckYearEndSettlementSubModel(title);
            item.IsSelected = true;
            item.CheckMethod = check;
            CheckModels.Add(item);
        }
    }
}
