/*
 * Backs the add-and-edit dialog for rows of the tgbs table, bound to a tgbs_info entity. The
 * constructor loads the customs-code and ywlx lookup lists, the table's column names and the field
 * metadata once. Initial then fills DataEntity, either from the row named by KeyValue or as a new
 * row that may be seeded from the row named by LastKeyValue. It hands the entity, both message
 * lists and the error entity to CheckBizLogic, so later field checks and save checks write into
 * the same objects. Text boxes report through LostFocusCommond for per-field formatting and
 * checks; CheckAllValue reruns the full set before Submit inserts or updates the row and refreshes
 * the list view model.
 */
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using CertificationEntities.SC;
using EvmeBex;
using ETRIMP_BusinessLogic;
using SyneTiaBizLogic;
using ETRIMP_Common;
using SyneTia.Model;
using System.Windows.Controls;
using ElraDor.WPFWindow;
using Entities;
using SyneTia.View;
using ElraDor.Helper;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// Description: 实退税增加修改视图模型类。
    /// Date: 2016年10月31日
    /// </summary>
    public class AddUpdSCReturnedCargoTaxVM : AddUpdBaseVM
    {
        /// <summary>
        /// 海关代码集合
        /// </summary>
        private ObservableCollection<hgcode_info> bottomCollectionHgDm;
        public ObservableCollection<hgcode_info> BottomCollectionHgDm
        {
            get
            {
                return bottomCollectionHgDm;
            }
            set
            {
                bottomCollectionHgDm = value;
                RaisePropertyChanged("BottomCollectionHgDm");
            }
        }

        private hgcode_info selectedItemHgDm;
        /// <summary>
        /// Picking an entry in the customs-code list copies its hgname into DataEntity, so
        /// DataEntity must already be set before the list reports a selection.
        /// </summary>
        public hgcode_info BottomCollectionSelectedItemHgDm
        {
            get
            {
                return selectedItemHgDm;
            }
            set
            {
                selectedItemHgDm = value;
                // A null selection, such as when the list is cleared, leaves the hgname already on
                // the entity untouched.
                if (null != selectedItemHgDm)
                {
                    DataEntity.hgname = selectedItemHgDm.hgname;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemHgDm");
            }
        }

        private ObservableCollection<ExemptionMode> bottomCollectionYwlx;
        
        /// <summary>
        /// 业务类型集合
        /// </summary>
        public ObservableCollection<ExemptionMode> BottomCollectionYwlx
        {
            get
            {
                return bottomCollectionYwlx;
            }
            set
            {
                bottomCollectionYwlx = value;
                RaisePropertyChanged("BottomCollectionYwlx");
            }
        }

        /// <summary>
        /// 表列信息
        /// </summary>
        private List<string> tableColNames;


        /// <summary>
        /// 业务逻辑类
        /// </summary>
        private CertificationCollectingQuery collectingQuery = new CertificationCollectingQuery();

        /// <summary>
        /// 是否为初始化
        /// </summary>
        private bool isInital;
        /// <summary>
        /// True only while Initial runs: it is set in Initial's first step and cleared in its last.
        /// </summary>
        public bool _isInital
        {
            get
            {
                return isInital;
            }
            set
            {
                isInital = value;
            }
        }

        /// <summary>
        /// 是否已经录入报关单数据
        /// </summary>
        private bool declared;
        public bool isDeclare
        {
            get { return declared; }
            set { declared = value; }
        }

        /// <summary>
        /// 实体类
        /// </summary>
        private tgbs_info dataEntity;
        public tgbs_info DataEntity
        {
            get { return dataEntity; }
            set
            {
                dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// 错误信息实体类
        /// </summary>
        private SCReturnedCargoTaxErrorEntiy erroEntity;
        public SCReturnedCargoTaxErrorEntiy ErroEntity
        {
            get { return erroEntity; }
            set
            {
                erroEntity = value;
                RaisePropertyChanged("ErroEntity");
            }
        }

        /// <summary>
        /// 比对录入过程业务逻辑类
        /// </summary>
        private CheckBizLogic checkBizLogic = new CheckBizLogic();

        /// <summary>
        /// 保存和查询的业务逻辑类
        /// </summary>
        private CertificationCollectingBizLogic collectingBizLogic = new CertificationCollectingBizLogic();

        /// <summary>
        /// 领证日期
        /// </summary>
        private Nullable<DateTime> ljDate;
        public Nullable<DateTime> TextLjDate
        {
            get { return ljDate; }
            // The entity field is not nullable, so an empty picker is stored as the date
            // 1900-01-01.
            set
            {
                ljDate = value;
                if (value.HasValue)
                {
                    DataEntity.lj_date = value.Value;
                }
                else
                {
                    DataEntity.lj_date = new DateTime(1900, 1, 1);
                }
                RaisePropertyChanged("TextLjDate");
            }
        }

        /// <summary>
        /// 入库日期
        /// </summary>
        private Nullable<DateTime> rkDate;
        public Nullable<DateTime> TextRkDate
        {
            get { return rkDate; }
            set
            {
                rkDate = value;
                if (value.HasValue)
                {
                    // A stored 1900 date is shown as an empty picker but is still written to the
                    // entity. For example, loading rk_date 1900-01-01 leaves rkDate null and
                    // rk_date 1900-01-01, so an empty date round-trips through the database.
                    if (value.Value.Year <= 1900)
                    {
                        rkDate = null;
                    }
                    DataEntity.rk_date = value.Value;
                }
                else
                {
                    DataEntity.rk_date = new DateTime(1900, 1, 1);
                }
                RaisePropertyChanged("TextRkDate");
            }
        }

        /// <summary>
        /// 构造实例方法
        /// </summary>
        public AddUpdSCReturnedCargoTaxVM()
        {
            //初始化公用属性
            TableName = "tgbs";
            EntityName = "SCReturnedCargoTax";
            KeyFiled = "tgbs_ID";
            // Names of the fields passed to ResetDataEntiyValue when a new entry starts from the
            // last saved record.
            continueFields = new string[]
            {
                "cb_ym", "ss_ym", "cmcode", "hgname", "ef_date1", "ywlx",
                "lj_date", "rk_date", "cj_ym", "ef_date2", "contract_num", "hgcode"
            };
            // Rows with an empty hgcode are filtered out in the query, so they never appear in the
            // customs-code list.
            BottomCollectionHgDm = new ObservableCollection<hgcode_info>(collectingQuery.QueryData<hgcode_info>(" where hgcode!=''"));
            BottomCollectionYwlx = new ObservableCollection<ExemptionMode>(checkBizLogic.GetYwlxData());
            tableColNames = collectingQuery.GetTableColNames(TableName);

            // Field metadata keyed by field name; OnLostFocusEventHandler looks it up by text box
            // Name, so each formatted box must be named after a key here.
            _filedsInfo = collectingBizLogic.LoadEntitiesDictionary(EntityName, "ID");
        }

        /// <summary>
        /// 初始化视图上的数据
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            ErroEntity = new SCReturnedCargoTaxErrorEntiy();
            // A blank KeyValue means a new row is being added; otherwise the row with that key is
            // edited.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    // Only the first matching row is used, so LastKeyValue must name a stored row.
                    DataEntity = collectingQuery.
                        QueryEntityByColum<tgbs_info>(TableName, KeyFiled, LastKeyValue)[0];
                }

                if (DataEntity == null)
                {
                    DataEntity = new tgbs_info();
                    // Clearing the dates through the properties also writes the 1900-01-01
                    // placeholder into the new entity.
                    TextLjDate = null;
                    TextRkDate = null;
                    // Seeded with the current year and month as six digits (yyyyMM).
                    DataEntity.ss_ym = DateTime.Now.ToString("yyyyMM");
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                    TextLjDate = DataEntity.lj_date;
                    TextRkDate = DataEntity.rk_date;
                }

                // A new row always gets a fresh key here, even when it was copied from the last
                // record; Submit replaces it once more before inserting.
                DataEntity.tgbs_ID = Guid.NewGuid().ToString();
                // When no ywlx is set, the business type defaults to "2".
                if (string.IsNullOrEmpty(DataEntity.ywlx))
                    DataEntity.ywlx = "2";
            }
            else
            {
                DataEntity = collectingQuery.
                    QueryEntityByColum<tgbs_info>(TableName, KeyFiled, KeyValue)[0];
                TextLjDate = DataEntity.lj_date;
                TextRkDate = DataEntity.rk_date;
            }

            // This must come after DataEntity and ErroEntity are final, because CheckBizLogic
            // keeps these references for the per-field and save checks that follow.
            checkBizLogic.SetProperty(DataEntity, DataGridOneItemsSource,
                DataGridTwoItemsSource, ErroEntity,
                TableName, KeyFiled, KeyValue, EntityName,
                _filedsInfo);
            _isInital = false;
        }

        /// <summary>
        /// 数据验证事件
        /// </summary>
        /// <param name="propertyName">属性名</param>
        /// <param name="propertyValue">属性值</param>
        private void ValueCheck(string propertyName, string propertyValue)
        {
            // Names are compared with an ordinal, case-sensitive match. A name may trigger more
            // than one branch, and names not listed here run no extra check.
            if (propertyName.Equals("cmcode"))
            {
                checkBizLogic.UnionCmcode(DataEntity);
            }
            if (propertyName.Equals("sb_no"))
            {
                checkBizLogic.UnionSbNo();
            }
            if (propertyName.Equals("ef_date1"))
            {
                //允许强制保存
                checkBizLogic.CheckBgd(TableName, DataEntity, DataGridOneItemsSource, 
                    DataGridTwoItemsSource, erroEntity, true, false);
            }
            if (propertyName.Equals("cj_hamt") ||
                propertyName.Equals("or_tsl"))
            {
                checkBizLogic.UnionCkjhamtOrTsl(DataEntity);
            }
        }

        /// <summary>
        /// 保存前校验所有的字段
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh error entity is given to CheckBizLogic before any check runs, so messages
            // from an earlier attempt are dropped.
            ErroEntity = new SCReturnedCargoTaxErrorEntiy();
            checkBizLogic.errorEntity = ErroEntity;
            // When CheckSh fails, every later check is skipped for this save attempt.
            if (!checkBizLogic.CheckSh())
            {
                return;
            }

            BaseAllFiledCheck(DataEntity, true, ErroEntity, true, null);

            // A null cmcode is skipped; a cmcode of 11 or more characters adds a message to the
            // second message list.
            if (DataEntity.cmcode != null &&
                DataEntity.cmcode.Length > 10)
            {
                DataGridTwoItemsSource.Add("合同数量不能超过10位");
            }

            checkBizLogic.CheckSbym("cb_ym");

            checkBizLogic.CheckOnlyOn(TableName, DataEntity, DataGridOneItemsSource, 
                ErroEntity, KeyFiled, KeyValue);

            checkBizLogic.CheckNo(DataEntity, DataGridOneItemsSource, ErroEntity);

            checkBizLogic.CheckShNon(TableName, DataEntity, DataGridOneItemsSource, ErroEntity);

            checkBizLogic.CheckBgd(TableName, DataEntity, DataGridOneItemsSource, 
                DataGridTwoItemsSource, erroEntity, false, true);

            checkBizLogic.CheckBgdAndDlzm();

            if (!string.IsNullOrEmpty(DataEntity.cj_ym))
            {
                DateTime cjDate;
                // The parentheses are literal, so "(2016.10)" passes while "2016.10" fails to
                // parse. "(1999.12)" parses but is still rejected because its year is before 2000.
                // An empty cj_ym is not checked at all.
                if (!DateTime.TryParseExact(DataEntity.cj_ym, "(yyyy.MM)", null,
                    DateTimeStyles.None, out cjDate) || cjDate.Year < 2000)
                {
                    DataGridTwoItemsSource.Add("成交年月格式不正确");
                }
            }

            //检验成交金额和成交月
            checkBizLogic.CheckThjsjeAndCjym(DataEntity,DataGridOneItemsSource,
                ErroEntity);
        }

        /// <summary>
        /// 保存事件方法
        /// </summary>
        protected override void Submit()
        {
            bool saved = false;
            try
            {
                // Only columns that exist in the tgbs table are turned into parameters; the key is
                // then set explicitly below.
                Dictionary<string, object> parametersDic = GetDataDic(DataEntity,
                    tableColNames);
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // The inserted row takes the newly generated key, and DataEntity carries it on
                    // to the list refresh.
                    DataEntity.tgbs_ID = Guid.NewGuid().ToString();
                    
                    parametersDic[KeyFiled] = DataEntity.tgbs_ID;
                    collectingQuery.InsertData(parametersDic, TableName);
                }
                else
                {
                    // On update the key from KeyValue overrides whatever the entity holds.
                    parametersDic[KeyFiled] = KeyValue;
                    collectingQuery.UpdateData(parametersDic, TableName, KeyFiled);
                }
                saved = true;
                //刷新列表
                CertificationCollectingViewModel.instance.
                    RefreshCollection(DataEntity, KeyValue);

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "保存实退税信息抛出异常");
                // Only a failed write is passed on; once the record is written, a failed list
                // refresh is only logged, so the dialog does not offer to save it a second time.
                if (!saved) throw;
            }
        }

        public ICommand LostFocusCommond
        {
            // Each read builds a new RelayCommand that routes to OnLostFocusEventHandler.
            get { return new RelayCommand<ExCommandParameter>(OnLostFocusEventHandler); }
        }
        private void OnLostFocusEventHandler(ExCommandParameter excm)
        {
            try
            {
                if (excm.Sender is TextBox)
                {
                    TextBox cur = (TextBox)excm.Sender;

                    if (excm.EventArgs is KeyEventArgs)
                    {
                        KeyEventArgs keyArg = excm.EventArgs as KeyEventArgs;
                        // For key events, the cmcode box is handled only when Return is pressed;
                        // every other key on that box is ignored.
                        if (keyArg.Key != Key.Return && cur.Name.Equals("cmcode"))
                        {
                            return;
                        }
                    }

                    // The exact type must match, so subclasses of TextChangedEventArgs skip
                    // formatting. A box whose Name is not a key in _filedsInfo throws here, and
                    // the catch below only logs it.
                    if (excm.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        SetFormatValue(DataEntity, cur, _filedsInfo[cur.Name]);
                    }

                    if (cur.Name.Equals("sb_no") && !string.IsNullOrWhiteSpace(cur.Text))
                    {
                        // Short values are left-padded with zeros, so "7" becomes "0007", while
                        // values of four or more characters stay unchanged.
                        DataEntity.sb_no = cur.Text.PadLeft(4, '0');
                    }

                    // The field-specific checks in ValueCheck run only after the general check of
                    // this value passes.
                    if (CheckValue(cur.Name, cur.Text, false, null, false))
                    {
                        ValueCheck(cur.Name, cur.Text);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failing check never breaks the
                // input event.
                CommonFunctions.
                    WriteExceptionLog(ex, "实退税LostFocusCommondEvent抛出异常");
            }
        }
    }
}
