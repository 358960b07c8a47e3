/*
 * Bindable view state of the checking page: each property setter stores into its backing field and
 * raises PropertyChanged with its own name so that WPF bindings refresh, and BallActionStop stops
 * the ball's checking action.
 */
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
            // Set by the finally block of ExportInvoiceCheck from the ball's final color.
            get { return captions; }
            set
            {
                captions = value;
                // The string passed must equal the property name exactly; if a property is renamed
                // without it, the binding quietly stops updating.
                RaisePropertyChanged("Captions");
            }
        }

        /// <summary>
        /// 汇总表数据
        /// </summary>
        public ObservableCollection<DeclareOverviewModel> ListShowHZ
        {
            // Only replacing the whole collection goes through this setter; adding to or removing
            // from the current collection relies on ObservableCollection's own change events.
            get { return listShowHZ; }
            set
            {
                listShowHZ = value;
                RaisePropertyChanged("ListShowHZ");
            }
        }

        /// <summary>
        /// 当前选中的汇总表数据
        /// </summary>
        public DeclareOverviewModel CurrentListShowHZ
        {
            get { return currentListShowHZ; }
            set
            {
                // No equality check is made, so every assignment raises the event, even one of the
                // same value.
                currentListShowHZ = value;
                RaisePropertyChanged("CurrentListShowHZ");
            }
        }

        #region 获取生产用电零申报率

        public bool IsHaveZeroTaxRate
        {
            // This is a plain flag; nothing in this partial sets or reads it.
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
            // ListHzVisibility and DeclareOverviewVisibility are separate values; setting one
            // never changes the other.
            get { return listHzVisibility; }
            set
            {
                listHzVisibility = value;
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
            get { return declareOverviewVisibility; }
            set
            {
                declareOverviewVisibility = value;
                RaisePropertyChanged("DeclareOverviewVisibility");
            }
        }
        #endregion


        public ObservableCollection<DetailsModel> DetailsCollection
        {
            get { return detailsCollection; }
            set
            {
                detailsCollection = value;
                RaisePropertyChanged("DetailsCollection");
            }
        }



        #region 生产用电申报各表格导出按钮隐藏显示

        /// <summary>
        /// 生产用电申报详表导出按钮隐藏显示
        /// </summary>
        public Visibility DeclareTheDetailsExportVisibility
        {
            get { return declareTheDetailsExportVisibility; }
            set
            {
                declareTheDetailsExportVisibility = value;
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
            get { return declareTheDetailExportVisibility; }
            set
            {
                declareTheDetailExportVisibility = value;
                RaisePropertyChanged("DeclareTheDetailExportVisibility");
            }
        }

        #endregion

        #region 对分割线的设置

        public Thickness TheThickness
        {
            // Thickness is a struct, so a binding only sees a new value when the whole Thickness
            // is assigned.
            get { return theThickness; }
            set
            {
                theThickness = value;
                RaisePropertyChanged("TheThickness");
            }
        }

        #endregion



        /// <summary>
        /// 球-终止校验动作
        /// </summary>
        public void BallActionStop()
        {
            // All of the stop logic lives in ResetBallAction.
            ResetBallAction();
        }

    }
}
