/*
 * Backs a WPF dialog where the user picks a declaration period and a batch number, then checks
 * whether declaration data already exists for that choice. The OK command calls CheckSbTssb with
 * the dialog window. Depending on the global export type, it queries counts through one shared
 * data-check logic object, and then either raises one of two flags and leaves the window open, or
 * sets DialogResult to true. Two further commands set a status on the export type's view model
 * singleton before closing with false or true, and cancel closes with false. Bindable properties
 * hold the allowed date and batch ranges.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using System;

using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class DateOfDeclarationViewModel : ObservableObject
    {
        /// <summary>
        /// A single logic instance serves every count query made by CheckSbTssb.
        /// </summary>
        readonly IntelligentReportDataCheckLogic _IReportDataCheckLogic = new IntelligentReportDataCheckLogic();


        #region 申报时段选择范围
        /// <summary>
        /// Lower bound of the selectable declaration period; each range setter raises change
        /// notification so bound pickers update.
        /// </summary>
        DateTime _MinDateTime = new DateTime(2000, 1, 1);
        public DateTime MinDateTime
        {
            get { return this._MinDateTime; }
            set
            {
                _MinDateTime = value;
                this.RaisePropertyChanged("MinDateTime");
            }
        }

        /// <summary>
        /// The upper bound starts from the current year's four-digit text converted by the helper,
        /// then moves two years forward and one month back.
        /// </summary>
        DateTime _MaxDateTime = DateTime.Now.Year.ToString().PadLeft(4, '0').Convert<DateTime>().AddYears(2).AddMonths(-1);
        public DateTime MaxDateTime
        {
            get { return this._MaxDateTime; }
            set
            {
                _MaxDateTime = value;
                this.RaisePropertyChanged("MaxDateTime");
            }
        }

        #endregion
        #region 申报时段
        /// <summary>
        /// The selected period as text; it is passed unchanged as the first argument of every count
        /// query.
        /// </summary>
        string _NowDateTime = string.Empty;
        public string NowDateTime
        {
            get { return this._NowDateTime; }
            set
            {
                _NowDateTime = value;
                this.RaisePropertyChanged("NowDateTime");
            }
        }
        #endregion
        #region 申报批次
        /// <summary>
        /// The allowed batch number range defaults to 1 through 11.
        /// </summary>
        double _MaxNum = 11;
        public double MaxNum
        {
            get { return this._MaxNum; }
            set
            {
                _MaxNum = value;
                this.RaisePropertyChanged("MaxNum");
            }
        }

        double _MinNum = 1;
        public double MinNum
        {
            get { return this._MinNum; }
            set
            {
                _MinNum = value;
                this.RaisePropertyChanged("MinNum");
            }
        }

        /// <summary>
        /// The selected batch as text; the queries left-pad it to two digits, so "5" becomes "05"
        /// and an empty value becomes "00".
        /// </summary>
        string _NowNum = string.Empty;
        public string NowNum
        {
            get { return this._NowNum; }
            set
            {
                _NowNum = value;
                this.RaisePropertyChanged("NowNum");
            }
        }
        #endregion
        #region 红色注释是否显示
        bool _IsOver = false;
        public bool IsOver
        {
            get { return this._IsOver; }
            set
            {
                _IsOver = value;
                this.RaisePropertyChanged("IsOver");
            }
        }
        #endregion

        #region 校核实体申报相关业务数据项变量
        /// <summary>
        /// Set to true by CheckSbTssb when a Ysh count for the chosen period and batch is positive,
        /// which leaves the dialog open.
        /// </summary>
        bool _SbymYshBool = false;
        public bool SbymYshBool
        {
            get { return this._SbymYshBool; }
            set
            {
                _SbymYshBool = value;
                this.RaisePropertyChanged("SbymYshBool");
            }
        }
        #endregion
        #region 校核实体业务清单申报相关业务数据项变量
        /// <summary>
        /// Set to true only after every Ysh count is zero and at least one Ysb count is positive.
        /// </summary>
        bool _SbymYsb = false;
        public bool SbymYsb
        {
            get { return this._SbymYsb; }
            set
            {
                _SbymYsb = value;
                this.RaisePropertyChanged("SbymYsb");
            }
        }
        #endregion

        #region 申报前的数据是否要转移存储
        /// <summary>
        /// Copied to the export type's view model singleton as IsNoReport at the start of
        /// CheckSbTssb.
        /// </summary>
        bool _IsConver = false;
        public bool IsConver
        {
            get { return this._IsConver; }
            set
            {
                _IsConver = value;
                this.RaisePropertyChanged("IsConver");
            }
        }
        #endregion
        #region
        /// <summary>
        /// 校核实体申报相关业务数据
        /// </summary>
        /// <param name="thiswin"></param>
        public void CheckSbTssb(Window thiswin)
        {
            // Export types other than the two cases skip every query and go straight to the
            // DialogResult line.
            var _CommonEnum = GlobalSystemParam.TheEnterpriseExportType;
            switch (_CommonEnum)
            {
                case CommonEnum.EnterpriseExportType.Autotrophy:
                    // Written before any query, so the singleton holds the choice even when an
                    // early return leaves the dialog open.
                    ForeignTradeAutotrophyViewModel.instance.IsNoReport = IsConver;

                    var _Count = _IReportDataCheckLogic.QueryTssbYshListCount(NowDateTime, NowNum.PadLeft(2, '0'));

                    var _Count1 = _IReportDataCheckLogic.QueryLsckYshListCount(NowDateTime, NowNum.PadLeft(2, '0'));

                    // Ysh counts are checked before Ysb counts, so a positive Ysh result wins and
                    // the Ysb queries never run.
                    if (_Count + _Count1 > 0)
                    {
                        SbymYshBool = true;
                        return;
                    }

                    var _Count2 = _IReportDataCheckLogic.QueryTssbYsbListCount(NowDateTime, NowNum.PadLeft(2, '0'));

                    var _Count3 = _IReportDataCheckLogic.QueryLsckYsbListCount(NowDateTime, NowNum.PadLeft(2, '0'));

                    // This count uses a hand-built filter, and both values pass through EscapeSql
                    // so quotes stay inside the SQL literals; for batch "7" and period P the
                    // filter reads YSH_YEAR='P' AND YSH_PCH='07'.
                    var _Count4 = _IReportDataCheckLogic.GetTableCountWhere("ETRIMP_JKD_DYSBYSHDATA", string.Format("YSH_YEAR='{0}' AND YSH_PCH='{1}'", EscapeSql(NowDateTime), EscapeSql(NowNum.PadLeft(2, '0'))));

                    if (_Count2 + _Count3 + _Count4 > 0)
                    {
                        SbymYsb = true;
                        return;
                    }
                    break;
                case CommonEnum.EnterpriseExportType.ForeignTrade:
                    ForeignTradeAgencyViewModel.instance.IsNoReport = IsConver;

                    // The ForeignTrade branch checks one Ysh count and one Ysb count, with the
                    // same precedence as the Autotrophy branch.
                    var _Count5 = _IReportDataCheckLogic.QueryDbtsYshListCount(NowDateTime, NowNum.PadLeft(2, '0'));

                    if (_Count5 > 0)
                    {
                        SbymYshBool = true;
                        return;
                    }

                    var _Count6 = _IReportDataCheckLogic.QueryDbtsYsbListCount(NowDateTime, NowNum.PadLeft(2, '0'));

                    if (_Count6 > 0)
                    {
                        SbymYsb = true;
                        return;
                    }
                    break;
            }

            // Reached only when no count is positive or the export type matched neither case;
            // setting DialogResult closes a window shown with ShowDialog.
            thiswin.DialogResult = true; //跳过当前本不交易
        }

        /// <summary>
        /// Doubles each single quote, so a'b becomes a''b and the value cannot end the quoted
        /// literal; null passes through as null.
        /// </summary>
        static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
        #region 提交命令及取消关闭命令
        /// <summary>
        /// 提交
        /// </summary>
        public ICommand BtnOK
        {
            get
            {
                // Each read of the property builds a new command, and the bound command parameter
                // is the dialog window passed to CheckSbTssb.
                return new RelayCommand<Window>(b => { this.CheckSbTssb(b); });
            }
        }
        /// <summary>
        /// 关闭取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // CloseCancel casts the parameter to Window, so the binding must supply the dialog
                // window.
                return new RelayCommand<Window>(CloseCancel);
            }
        }
        #endregion
        #region 校核申报实体是否转移关闭
        public ICommand SuccessFlyoutYsh
        {
            get
            {
                return new RelayCommand<Window>(CloseYshFlyout);
            }
        }
        #endregion
        #region 校核申报实体业务清单关闭
        public ICommand SuccessFlyoutYsb
        {
            get
            {
                return new RelayCommand<Window>(CloseYsbFlyout);
            }
        }
        #endregion
        #region 关闭方法
        /// <summary>
        /// 取消时关闭窗体并返回false
        /// </summary>
        /// <param name="p"></param>
        private static void CloseCancel(object p)
        {
            ((Window)p).DialogResult = false;
        }
        #endregion
        #region 关闭方法
        /// <summary>
        /// 取消时关闭窗体并返回false
        /// </summary>
        /// <param name="p"></param>
        private static void CloseYshFlyout(object p)
        {
            // The status goes to the view model that matches the export type before the dialog
            // closes with false.
            SetDeclarationStatus(DataBeforeDeclarationStatus.YshDeclare);

            ((Window)p).DialogResult = false;
        }
        #endregion
        #region 关闭方法
        /// <summary>
        /// 关闭窗体并返回true
        /// </summary>
        /// <param name="p"></param>
        private static void CloseYsbFlyout(object p)
        {
            // Unlike the Ysh path, which closes with false, this path records YsbDeclare and
            // closes with true, the same result the caller gets when every count is zero.
            SetDeclarationStatus(DataBeforeDeclarationStatus.YsbDeclare);

            ((Window)p).DialogResult = true;
        }

        /// <summary>
        /// Sets the status on the view model that matches the export type.
        /// </summary>
        private static void SetDeclarationStatus(DataBeforeDeclarationStatus status)
        {
            // For any other export type, neither singleton is changed.
            switch (GlobalSystemParam.TheEnterpriseExportType)
            {
                case CommonEnum.EnterpriseExportType.Autotrophy:
                    ForeignTradeAutotrophyViewModel.instance.dataBeforeDeclarationStatus = status;
                    break;
                case CommonEnum.EnterpriseExportType.ForeignTrade:
                    ForeignTradeAgencyViewModel.instance.dataBeforeDeclarationStatus = status;
                    break;
            }
        }
        #endregion
    }
}
