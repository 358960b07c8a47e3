/*
 * Loads one invoice notification record and its related records for a view. Initial uses the keys
 * already on DataEntity to run a series of lookups: the notification row by its number, the ghs
 * row, the gxht row with its xmht row and country name, a page of kp_tzd_glxx rows and a scalar
 * sum. Each lookup appends a filter to a shared query string after SqlText doubles any single
 * quotes. Submit adds a copy from GetCopyObject to ChangedDatas and raises the change event with
 * KeyValue as its type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using System.Windows.Controls;
using DradaZo;
using Entities;
using Entities.PlatFormEntities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    public partial class ModifyOrAddInvoiceNotificationInfoVM : RCAddUpdBaseViewModel
    {
        /// <summary>
        /// Supplies the kp_tzd_no, ghs_id, gxht_id and kp_tzd_id keys that every query in Initial
        /// filters on, so it must be set before Initial runs.
        /// </summary>
        private Entities.WM.RiskControlEntities.kp_tzd _dataEntity;

        public Entities.WM.RiskControlEntities.kp_tzd DataEntity
        {
            get { return _dataEntity; }
            set { _dataEntity = value; }
        }

        /// <summary>
        /// Holds the first row returned by the number lookup, not DataEntity itself, so changes
        /// made to it here are not part of what Submit sends.
        /// </summary>
        private Entities.WM.RiskControlEntities.kp_tzd _gf_DataEntity;

        public Entities.WM.RiskControlEntities.kp_tzd gf_DataEntity
        {
            get { return _gf_DataEntity; }
            set
            {
                _gf_DataEntity = value;
                RaisePropertyChanged("gf_DataEntity");
            }
        }

        private Entities.WM.RiskControlEntities.ghs _ghs_DataEntity;

        public Entities.WM.RiskControlEntities.ghs ghs_DataEntity
        {
            get { return _ghs_DataEntity; }
            set
            {
                _ghs_DataEntity = value;
                RaisePropertyChanged("ghs_DataEntity");
            }
        }

        private Entities.WM.RiskControlEntities.xmht _xmht_DataEntity;

        public Entities.WM.RiskControlEntities.xmht xmht_DataEntity
        {
            get { return _xmht_DataEntity; }
            set
            {
                _xmht_DataEntity = value;
                RaisePropertyChanged("xmht_DataEntity");
            }
        }

        private Entities.WM.RiskControlEntities.gxht _cght_DataEntity;

        public Entities.WM.RiskControlEntities.gxht cght_DataEntity
        {
            get { return _cght_DataEntity; }
            set
            {
                _cght_DataEntity = value;
                RaisePropertyChanged("cght_DataEntity");
            }
        }

        /// <summary>
        /// 是否是开票通知书查询
        /// </summary>
        private bool _isKptzscx = false;

        /// <summary>
        /// When true, Initial overwrites the party fields of gf_DataEntity with enterprise data; it
        /// raises no change notification, so it must be set before Initial.
        /// </summary>
        public bool IsKptzscx
        {
            get { return _isKptzscx; }
            set { _isKptzscx = value; }
        }

        private decimal _sum_ykhjje = 0;

        public decimal Sum_ykhjje
        {
            get { return _sum_ykhjje; }
            set { _sum_ykhjje = value; RaisePropertyChanged("Sum_ykhjje"); }
        }

        private bool _isInitalValue = false;

        /// <summary>
        /// 是否初始化
        /// </summary>
        public bool _isInital
        {
            get { return _isInitalValue; }
            set { _isInitalValue = value; }
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
        public override void Initial()
        {
            try
            {
                #region 数据初始化
                IList<Entities.WM.RiskControlEntities.kp_tzd> lstKp_tzd
                    = _bizLogic.QueryData<Entities.WM.RiskControlEntities.kp_tzd>
                    (RiskControlQuerySQLCommon.KpTzdQuery + "  and A.kp_tzd_no='" + SqlText(DataEntity.kp_tzd_no) + "'");
                if (lstKp_tzd != null && lstKp_tzd.Count > 0)
                {
                    // If the lookup returns several rows, only the first is used.
                    gf_DataEntity = lstKp_tzd[0];
                    // The date is kptzdrq plus KpRevortDeadLine days, so day 1 with a deadline of
                    // 15 gives day 16; a null kptzdrq makes .Value throw, which skips the rest of
                    // Initial.
                    gf_DataEntity.hzjz_date = gf_DataEntity.kptzdrq.Value.AddDays((double)GlobalSystemParam.KpRevortDeadLine);
                    if (IsKptzscx)
                    {
                        // The query has no filter added, and only the first enterprise row is
                        // used.
                        IList<Entities.PlatFormEntities.EnterpriceRDXXEntity> result =
                            _bizLogic.QueryData<Entities.PlatFormEntities.EnterpriceRDXXEntity>(PlatFormEntityQueryCommon.EnterpriceRDXXQuery);
                        if (result != null && result.Count > 0)
                        {
                            gf_DataEntity.gf_mc = result[0].name;
                            gf_DataEntity.gf_nsrsbh = result[0].nsrdj_no;
                            gf_DataEntity.scjydz = result[0].address;
                            gf_DataEntity.lxdh = result[0].tel;
                            gf_DataEntity.khh = result[0].bkname;
                            gf_DataEntity.acc_no = result[0].acc_no;
                        }
                    }
                }

                // The id column is cast to VARCHAR so it can be compared with the quoted string
                // key.
                IList<Entities.WM.RiskControlEntities.ghs> lstGhs = _bizLogic.QueryData<Entities.WM.RiskControlEntities.ghs>
                   (RiskControlQuerySQLCommon.GhsQuery
                   + "  and cast(A.ghs_id as VARCHAR)='" + SqlText(DataEntity.ghs_id) + "'");
                if (lstGhs != null && lstGhs.Count > 0)
                {
                    ghs_DataEntity = lstGhs[0];
                }

                IList<Entities.WM.RiskControlEntities.gxht> lst = _bizLogic.QueryData<Entities.WM.RiskControlEntities.gxht>
                    (RiskControlQuerySQLCommon.GxhtQuery
                    + "  and cast(A.gxht_id as VARCHAR)='" + SqlText(DataEntity.gxht_id) + "'");
                // The lookups are chained: xmht is queried only when a gxht row is found, and the
                // country only when an xmht row is found. Any step that finds nothing leaves the
                // later entities at their previous values.
                if (lst != null && lst.Count > 0)
                {
                    cght_DataEntity = lst[0];
                    IList<Entities.WM.RiskControlEntities.xmht> xmhtList
                        = _bizLogic.QueryData<Entities.WM.RiskControlEntities.xmht>
                        (RiskControlQuerySQLCommon.XmhtQuery
                        + "  and cast(A.xmht_id as VARCHAR)='" + SqlText(cght_DataEntity.xmht_id) + "'");
                    if (xmhtList != null && xmhtList.Count > 0)
                    {
                        xmht_DataEntity = xmhtList[0];
                        IList<Entities.Countries> country = _bizLogic.QueryData<Entities.Countries>(CommonQueryCommon.CountryQuery
                            + "  and cast(Id as VARCHAR)='" + SqlText(xmht_DataEntity.gbcode) + "'");
                        if (country != null && country.Count > 0)
                        {
                            xmht_DataEntity.gbname = country[0].name;
                        }
                    }
                }

                int totalRowCount = 0;
                // Loads only the current page (PageSize, PageCurrent) of rows that are not flagged
                // deleted, while totalRowCount receives the count across all pages for NMax.
                DeclarationsCollection = new ObservableCollection<ParentClass>(
                    _bizLogic.QueryAndPagingGroupBy<Entities.WM.RiskControlEntities.kp_tzd_glxx>(RiskControlQuerySQLCommon.KpTzdGlxxQuery, "  and cast(A.kp_tzd_id as VARCHAR)='" + SqlText(DataEntity.kp_tzd_id) + "' and A.deleteflag='0'",
                        null, PageSize, PageCurrent, out totalRowCount, null));
                NMax = totalRowCount;

                string param = " and kp_tzd_id='" + SqlText(DataEntity.kp_tzd_id) + "'";
                // Convert.ToDecimal turns a null scalar result into 0.
                Sum_ykhjje = Convert.ToDecimal(_bizLogic.GetSclareData(param));
                #endregion

                // Both save buttons are hidden, but only when every query before this point
                // succeeded.
                this.SaveAndContinueVisibility = Visibility.Collapsed;
                this.SaveVisibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so fields set before the failure keep
                // their loaded values.
                CommonFunctions.WriteExceptionLog(ex, "Initial");
            }
        }

        /// <summary>
        /// 提交
        /// </summary>
        protected override void Submit()
        {
            // The cast throws if KeyValue is a non-string value; a null KeyValue is passed on as
            // null.
            string type = (string)this.KeyValue;
            base.Submit();
            Entities.WM.RiskControlEntities.kp_tzd data = CommonFunctions.GetCopyObject(this.DataEntity);
            // The object from GetCopyObject, not DataEntity itself, goes into ChangedDatas and the
            // event.
            this.ChangedDatas.Add(data);
            RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(data, type));
        }

        private static string SqlText(string value)
        {
            // Doubles each single quote, so O'Neil becomes O''Neil and stays inside the quoted
            // literal; null stays null and concatenates as empty, so the filter becomes =''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
