/*
 * Backs a WPF enterprise information view with child view models for basic, identify and
 * filing-change information and a collection of extend-info controls, each exposed as a property
 * that raises a change notification when set. The constructor creates the logic object, then the
 * child view models, and fills the extend-info list from EnterpriseLogic.QueryEnterpriseKZ. Two
 * commands switch between the basic and identify panels by setting both Visibility properties
 * together, so after either command exactly one of the two is Visible. The filing-change view
 * model is created here, but no method here changes it afterwards.
 */
using Entities.PlatFormEntities;
using ElraDor.Helper;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class EnterpriseInfoViewModel : ObservableObject
    {
        #region 业务逻辑层
        /// <summary>
        /// 企业查询业务逻辑层
        /// </summary>
        private readonly EnterpriseLogic enterpriseLogic;
        #endregion
        #region 相关属性
        //基本信息显示
        /// <summary>
        /// 基本信息显示状态
        /// </summary>
        private Visibility eIBasicInfoVisibility;
        /// <summary>
        /// 基本信息显示状态订阅
        /// </summary>
        public Visibility EIBasicInfoVisibility
        {
            get { return this.eIBasicInfoVisibility; }
            set
            {
                // No equality check: every assignment raises the notification, even with an
                // unchanged value, and each setter here works the same way.
                this.eIBasicInfoVisibility = value;
                // The string must match the property name exactly, or bindings to
                // EIBasicInfoVisibility will not refresh.
                RaisePropertyChanged("EIBasicInfoVisibility");
            }
        }
        /// <summary>
        /// 企业基本信息视图模型
        /// </summary>
        private EIBasicInfoViewModel eIBasicInfoViewModel;
        /// <summary>
        /// 企业基本信息视图模型订阅
        /// </summary>
        public EIBasicInfoViewModel EIBasicInfoViewModel
        {
            get { return this.eIBasicInfoViewModel; }
            set
            {
                this.eIBasicInfoViewModel = value;
                RaisePropertyChanged("EIBasicInfoViewModel");
            }
        }
        /// <summary>
        /// 企业扩展信息显示集合
        /// </summary>
        private ObservableCollection<UserCtrlEIExtendInfoUnit> extendInfoList;
        /// <summary>
        /// 企业扩展信息显示集合订阅
        /// </summary>
        public ObservableCollection<UserCtrlEIExtendInfoUnit> ExtendInfoList
        {
            get { return this.extendInfoList; }
            set
            {
                this.extendInfoList = value;
                RaisePropertyChanged("ExtendInfoList");
            }
        }
        /// <summary>
        /// 企业认定信息显示
        /// </summary>
        private Visibility eIIdentifyInfoVisibility;
        /// <summary>
        /// 企业认定信息显示订阅
        /// </summary>
        public Visibility EIIdentifyInfoVisibility
        {
            get { return this.eIIdentifyInfoVisibility; }
            set
            {
                this.eIIdentifyInfoVisibility = value;
                RaisePropertyChanged("EIIdentifyInfoVisibility");
            }
        }
        /// <summary>
        /// 企业认定信息视图模型
        /// </summary>
        private EIIdentifyInfoViewModel eIIdentifyInfoViewModel;
        /// <summary>
        /// 企业认定信息视图模型订阅
        /// </summary>
        public EIIdentifyInfoViewModel EIIdentifyInfoViewModel
        {
            get { return this.eIIdentifyInfoViewModel; }
            set
            {
                this.eIIdentifyInfoViewModel = value;
                RaisePropertyChanged("EIIdentifyInfoViewModel");
            }
        }
        /// <summary>
        /// 备案变更视图模型显示
        /// </summary>
        private EIFilingChangeViewModel eIFilingChangeViewModel;
        /// <summary>
        /// 备案变更视图模型订阅
        /// </summary>
        public EIFilingChangeViewModel EIFilingChangeViewModel
        {
            get { return this.eIFilingChangeViewModel; }
            set
            {
                this.eIFilingChangeViewModel = value;
                RaisePropertyChanged("EIFilingChangeViewModel");
            }
        }
        #endregion
        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public EnterpriseInfoViewModel()
        {
            // Created first because InitExtendInfoData, called a few steps later, queries through
            // this field and would throw if it were still null.
            this.enterpriseLogic = new EnterpriseLogic();
            //企业基本信息显示
            this.EIBasicInfoViewModel = new EIBasicInfoViewModel();
            // The starting state matches ShowBasicInfo: basic panel Visible, identify panel
            // Hidden.
            this.EIBasicInfoVisibility = Visibility.Visible;
            //企业变更情况记录
            this.ExtendInfoList = new ObservableCollection<UserCtrlEIExtendInfoUnit>();
            this.InitExtendInfoData();
            //认定信息
            this.EIIdentifyInfoVisibility = Visibility.Hidden;
            this.EIIdentifyInfoViewModel = new EIIdentifyInfoViewModel();
            //备案变更
            this.EIFilingChangeViewModel = new EIFilingChangeViewModel();
        }
        #endregion
        #region 命令
        /// <summary>
        /// 企业基本信息命令
        /// </summary>
        public RelayCommand EIBasicInfoCommand
        {
            get
            {
                // A new RelayCommand is built on every read of the property; each instance calls
                // the same method, so behaviour does not depend on which instance a binding holds.
                return new RelayCommand(() => ShowBasicInfo());
            }
        }
        /// <summary>
        /// 企业认定信息命令
        /// </summary>
        public RelayCommand EIIdentifyInfoCommand
        {
            get
            {
                return new RelayCommand(() => ShowIdentifyInfo());
            }
        }
        #endregion
        #region 操作方法
        /// <summary>
        /// 初始化企业扩展信息
        /// </summary>
        private void InitExtendInfoData()
        {
            // The query runs inside the constructor, so creating this view model waits until it
            // returns.
            IList<EnterpriseKZEntity> entityList = this.enterpriseLogic.QueryEnterpriseKZ();
            // A null result leaves ExtendInfoList empty rather than failing.
            if (entityList != null)
            {
                foreach (EnterpriseKZEntity entity in entityList)
                {
                    // Null or empty dates become ""; other values are parsed with
                    // Convert.ToDateTime under the current culture and rewritten as a four-digit
                    // year, two-digit month and two-digit day, each followed by 年, 月 or 日. Text
                    // that cannot be parsed throws FormatException out of the constructor, and
                    // because the entity is changed in place its date fields hold display text
                    // afterwards.
                    entity.st_date = string.IsNullOrEmpty(entity.st_date) ? "" : Convert.ToDateTime(entity.st_date).ToString("yyyy年MM月dd日");
                    entity.end_date = string.IsNullOrEmpty(entity.end_date) ? "" : Convert.ToDateTime(entity.end_date).ToString("yyyy年MM月dd日");
                    UserCtrlEIExtendInfoUnit unit = new UserCtrlEIExtendInfoUnit();
                    // Each entity becomes the DataContext of its own control, so that control's
                    // bindings read that entity's fields.
                    unit.DataContext = entity;
                    this.ExtendInfoList.Add(unit);
                }
            }
        }
        /// <summary>
        /// 显示基本信息操作
        /// </summary>
        private void ShowBasicInfo()
        {
            // Both visibilities are set as a pair so only one panel shows; Hidden keeps the other
            // panel's layout space, unlike Collapsed.
            this.EIBasicInfoVisibility = Visibility.Visible;
            this.EIIdentifyInfoVisibility = Visibility.Hidden;
        }
        /// <summary>
        /// 显示认定信息操作
        /// </summary>
        private void ShowIdentifyInfo()
        {
            this.EIBasicInfoVisibility = Visibility.Hidden;
            this.EIIdentifyInfoVisibility = Visibility.Visible;
        }
        #endregion
    }
}
