using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using ETRIMP_IntegrationPlatWPF.Model;
using ElraDor.WPFWindow;
using System.Threading;
using ElraDor.Resources;
using System.Data;
using DradaZo;
using System.Windows;
using System.ServiceModel;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// 表题
        /// </summary>
        public string Captions
        {
            get { return S2064UMnt1p; }
            set
            {
                S2064UMnt1p = value;
                RaisePropertyChanged("Captions");
            }
        }

        /// <summary>
        /// 汇总表数据
        /// </summary>
        public ObservableCollection<DeclareOverviewModel> ListShowHZ
        {
            get { return WSX64D0Ar9I; }
            set
            {
                WSX64D0Ar9I = value;
                RaisePropertyChanged("ListShowHZ");
            }
        }

        /// <summary>
        /// 当前选中的汇总表数据
        /// </summary>
        public DeclareOverviewModel CurrentListShowHZ
        {
            get { return tlF64EBbgQn; }
            set
            {
                tlF64EBbgQn = value;
                RaisePropertyChanged("CurrentListShowHZ");
            }
        }

        #region 获取生产用电零申报率

        public bool IsHaveZeroTaxRate
        {
            get => isHaveZeroTaxRate;
            set
            {
                isHaveZeroTaxRate = value;
                RaisePropertyChanged("IsHaveZeroTaxRate");
            }

        }
        #endregion

        #region 汇总表列表显示、隐藏

        /// <summary>
        /// 汇总表列表显示、隐藏
        /// </summary>
        public Visibility ListHzVisibility
        {
            get { return gWE64k3GGGb; }
            set
            {
                gWE64k3GGGb = value;
                RaisePropertyChanged("ListHzVisibility");
            }
        }
        #endregion
        #region 概览列表显示、隐藏

        /// <summary>
        /// 概览列表显示、隐藏
        /// </summary>
        public Visibility DeclareOverviewVisibility
        {
            get { return oXA64vAjHgj; }
            set
            {
                oXA64vAjHgj = value;
                RaisePropertyChanged("DeclareOverviewVisibility");
            }
        }
        #endregion


        public ObservableCollection<DetailsModel> DetailsCollection
        {
            get { return bts64gp7ndA; }
            set
            {
                bts64gp7ndA = value;
                RaisePropertyChanged("DetailsCollection");
            }
        }



        #region 生产用电申报各表格导出按钮隐藏显示

        /// <summary>
        /// 生产用电申报详表导出按钮隐藏显示
        /// </summary>
        public Visibility DeclareTheDetailsExportVisibility
        {
            get { return JDT64R7QKXW; }
            set
            {
                JDT64R7QKXW = value;
                RaisePropertyChanged("DeclareTheDetailsExportVisibility");
            }
        }

        #endregion

        #region 申报概览各表格导出按钮隐藏显示

        /// <summary>
        /// 申报详表导出按钮隐藏显示
        /// </summary>
        public Visibility DeclareTheDetailExportVisibility
        {
            get { return RqN64tgIaJE; }
            set
            {
                RqN64tgIaJE = value;
                RaisePropertyChanged("DeclareTheDetailExportVisibility");
            }
        }

        #endregion

        #region 对分割线的设置

        public Thickness TheThickness
        {
            get { return epf64LxxgNC; }
            set
            {
                epf64LxxgNC = value;
                RaisePropertyChanged("TheThickness");
            }
        }

        #endregion



        /// <summary>
        /// 球-终止校验动作
        /// </summary>
        public void BallActionStop()
        {
            ResetBallAction();
        }

    }
}
