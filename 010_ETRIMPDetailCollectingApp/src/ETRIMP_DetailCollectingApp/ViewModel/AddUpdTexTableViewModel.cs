/*
 * Backs the add and edit form for one period record stored as an nsb_info entity. It loads or
 * creates that entity, recomputes derived amounts whenever a field is edited, validates the whole
 * record, and writes it back. Initial must run before anything else, because every other method
 * reads DataEntity and ErroEntity. Edits arrive through LostFocusCommond, which formats the text
 * into DataEntity and then hands the field name to CheckChangeParam, which picks the recalculation
 * for that field. CheckAllValue reuses the same calculation methods with flags that only report,
 * and Submit inserts or updates depending on whether KeyValue is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ElraDor.WPFWindow;
using System.Windows.Input;
using ElraDor.Helper;

using TorvoNix;
using DetailEntities.SC;
using System.Windows.Controls;
using System.Windows;
using ETRIMP_DetailCollectingApp.Model;
using System.Data;
using System.Globalization;
using ETRIMP_Common;
using DradaZo;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 新增、修改申报数据的类（派生结构父类）
    /// </summary>
    public class AddUpdTexTableViewModel : AddUpdBaseVM
    {
        #region     Fileds

        /// <summary>
        /// 数据表对应的列名，新增提交时会使用
        /// </summary>
        List<string> _tableColNames;

        /// <summary>
        /// 调用对应的BizLogic类
        /// </summary>
        DetailCollectionBizLogic _detailBizLogic;

        /// <summary>
        /// 已采集对应DataBizLogic类
        /// </summary>
        DataBizLogic _dataBizLogic;

        /// <summary>
        /// 数据对应实体
        /// </summary>
        private nsb_info _dataEntity;

        /// <summary>
        /// 报错信息实体
        /// </summary>
        private SCNsbInfoIsErrorEntity _erroEntity;

        /// <summary>
        /// 初始化Tab标志位
        /// </summary>
        private bool _isInitalFlag;

        /// <summary>
        /// 区分提交时是否设置申报标志的标志位
        /// </summary>
        private bool _isDeclare;

        #endregion  Fileds

        #region     Propertys

        /// <summary>
        /// 初始化Tab标志位
        /// </summary>
        public bool _isInital
        {
            // Reads the flag that is true only while Initial is building or loading the entity.
            get { return _isInitalFlag; }
            set { _isInitalFlag = value; }
        }

        /// <summary>
        /// 区分提交时是否设置申报标志的标志位
        /// </summary>
        public bool isDeclare
        {
            get { return _isDeclare; }
            set { _isDeclare = value; }
        }

        /// <summary>
        /// 被修改数据的实体
        /// </summary>
        public nsb_info DataEntity
        {
            // Replacing the whole entity raises DataEntity so bindings rebind to the new object.
            // Assigning its individual properties does not pass through this setter.
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// 错误判断实体类对象
        /// </summary>
        public SCNsbInfoIsErrorEntity ErroEntity
        {
            get { return _erroEntity; }
            set
            {
                // Each Initial creates a fresh error entity, so error marks left from an earlier
                // record do not carry over.
                _erroEntity = value;
                RaisePropertyChanged("ErroEntity");
            }
        }

        #endregion Propertys

        #region     Constructor

        /// <summary>
        /// 构造
        /// </summary>
        public AddUpdTexTableViewModel()
        {
            // Table name, entity name and key column all come from shared constants, so Submit and
            // the queries below hit the same table.
            TableName = BizDefinePlugins.TEXTAB_DBTABLENAME;
            EntityName = BizDefinePlugins.TEXTAB_ENTITYNAME;
            KeyFiled = BizDefinePlugins.TEXTAB_PRIMARYKEY;

            _detailBizLogic = new DetailCollectionBizLogic();
            _dataBizLogic = new DataBizLogic();

            // Column names are read once here and reused by Submit to build the value dictionary.
            _tableColNames = _dataBizLogic.GetTableColNames(TableName);

            // Per-field metadata is keyed by control name; LostFocusCommond looks it up by
            // TextBox.Name when formatting input.
            _filedsInfo = _detailBizLogic.LoadEntitiesDictionary(EntityName, KeyFiled);
        }

        #endregion  Constructor

        #region     Methods

        /// <summary>
        /// 初始化数据实体类和报错实体类
        /// </summary>
        public override void Initial()
        {
            // The flag is raised for the duration of the load and cleared at the end of this
            // method.
            _isInital = true;
            IsAllEnabled = true;

            //报错实体类
            ErroEntity = new SCNsbInfoIsErrorEntity();

            //初始化详细信息实体表，如果KeyValue不为空的话说明是修改需要查询数据；
            //反之，说明是新建直接声明一个新的实体，并且赋初值
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity = new DetailEntities.SC.nsb_info();
                DataEntity.nsb_ID = Guid.NewGuid().ToString();
                DataEntity.sb_ym = DateTime.Now.ToString(BizDefinePlugins.NSBINFO_FULLYM_FORMAT);
            }
            else
            {
                // Edit mode loads the row whose key column equals KeyValue and takes the first
                // match.
                DataEntity = _dataBizLogic.QueryEntityByColum<nsb_info>(TableName, KeyFiled, KeyValue)[0];
            }

            _isInital = false;
        }

        /// <summary>
        /// 字段值变化后的联动操作
        /// </summary>
        /// <param name="propertyName">检测的字段名</param>
        /// <param name="value">变化后值</param>
        private void CheckChangeParam(string propertyName, string value)
        {
            // Maps each edited field to the recalculation it drives. The three fields sent to
            // CheckUnion_sb_ydkse, and the two sent to CheckUnion_sb_bmzdkse, share a handler.
            // Unlisted fields trigger nothing. All calls pass isSetValue true, so values are
            // rewritten, and isOutErro false, so nothing is reported while typing.
            switch (propertyName)
            {
                case BizDefinePlugins.TEXTAB_ZCMC_CONST:
                    CheckUnion_sb_ydkse(true, false);
                    break;
                case BizDefinePlugins.TEXTAB_ZCBH_CONST:
                    CheckUnion_sb_ydkse(true, false);
                    break;
                case BizDefinePlugins.TEXTAB_ZCLX_CONST:
                    CheckUnion_sb_ydkse(true, false);
                    break;
                case BizDefinePlugins.TEXTAB_SXJE_CONST:
                    Union_sb_se();
                    break;
                case BizDefinePlugins.TEXTAB_PZRQ_CONST:
                    CheckUnion_sdkse(true, false);
                    break;
                case BizDefinePlugins.TEXTAB_PZRQ_INVOICE_CONST:
                    Calculate_rmb_amt_lj();
                    break;
                case BizDefinePlugins.TEXTAB_ICCP_CODE_CONST:
                    CheckUnion_sb_bmzdkse(true, false);
                    break;
                case BizDefinePlugins.TEXTAB_SXQSRQ_CONST:
                    CheckUnion_sb_bmzdkse(true, false);
                    break;
                // A period change runs the full lookup of prior-period balances, including the
                // year-end copy step in tshz_sjz_add.
                case BizDefinePlugins.TEXTAB_SBYM_CONST:
                    Calculate_sb_se(true, false);
                    break;
            }
        }

        /// <summary>
        /// 检测所有结果集是否合法
        /// </summary>
        protected override void CheckAllValue()
        {
            // Generic per-field checks run first. The period-specific checks below then add their
            // own messages to the same lists.
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity);

            //如果该月份已经存在数据则报错
            if (string.IsNullOrWhiteSpace(KeyValue) && IsYearMonthText(DataEntity.sb_ym))
            {
                // The count uses a fixed where-clause on the period, so it runs only for new
                // records; edits rely on Check_sb_ym_repeat, which passes KeyValue.
                int iCount = _dataBizLogic.Get_tab_count(BizDefinePlugins.TEXTAB_TABLENAME, string.Format(BizDefinePlugins.TEXTAB_WHERE_PZRQ_YM, DataEntity.sb_ym));

                if (iCount > 0)
                {
                    // Errors that block the record go to DataGridOneItemsSource and set a flag on
                    // ErroEntity. Consistency mismatches go to DataGridTwoItemsSource without a
                    // flag.
                    DataGridOneItemsSource.Add("该月份已存在申报数据！");
                    ErroEntity.sb_ym = true;
                }
            }

            //验证收据年月
            Check_sb_ym();

            //验证是否存在重复
            Check_sb_ym_repeat();

            //验证月份
            Calculate_sb_se(false, true);

            //验证金额
            CheckUnion_sb_bmzdkse(false, true);

            //验证期末留抵金额
            Check_sb_qmldse();

            //验证应抵扣金额
            CheckUnion_sb_ydkse(false, true);
        }

        /// <summary>
        /// 验证收据年月  规则： 长度为6、格式为yyyyMM 且在允许的年度范围内
        /// </summary>
        private void Check_sb_ym()
        {
            DateTime dt;

            // All three rules can report on the same value: a six-digit period outside the 2000 to
            // next-year range adds a message for each failed bound.
            if (DataEntity.sb_ym.Length != 6)
            {
                DataGridOneItemsSource.Add("收据年月 格式错误！ 格式：yyyyMM");
                ErroEntity.sb_ym = true;
                return;
            }

            //收据年月规则验证
            if (!DateTime.TryParseExact(DataEntity.sb_ym, BizDefinePlugins.NSBINFO_FULLYM_FORMAT, null, DateTimeStyles.None, out dt))
            {
                DataGridOneItemsSource.Add("收据年月 格式错误！ 格式：yyyyMM");
                ErroEntity.sb_ym = true;
                return;
            }

            // Example: in 2024, a period of 202512 passes and 202601 is rejected. The upper bound
            // follows the clock, not a fixed year.
            if (dt.Year > DateTime.Now.Year + 1)
            {
                DataGridOneItemsSource.Add(string.Format("收据年月 不能超过{0}年的下一年！", DateTime.Now.ToString("yyyy")));
                ErroEntity.sb_ym = true;
            }

            if (dt.Year < 2000)
            {
                DataGridOneItemsSource.Add("收据年月 格式错误！ 格式：yyyyMM");
                ErroEntity.sb_ym = true;
            }
        }

        /// <summary>
        /// 验证是否存在重复
        /// </summary>
        private void Check_sb_ym_repeat()
        {
            if (!IsYearMonthText(DataEntity.sb_ym))
            {
                return;
            }

            // KeyValue is passed along with the period so the count can involve the record being
            // edited; any positive count is treated as a duplicate.
            if (_dataBizLogic.nsb_ed_jud_k(DataEntity.sb_ym, KeyValue) > 0)
            {
                DataGridOneItemsSource.Add("该月份数据已经存在！");
                ErroEntity.sb_ym = true;
            }
        }

        /// <summary>
        /// 判断年月文本是否为6位数字
        /// </summary>
        private static bool IsYearMonthText(string value)
        {
            // Accepts only ASCII digits, so strings such as "2024-3" or full-width digits fail
            // before any integer conversion elsewhere.
            return value != null && value.Length == 6 && value.All(c => c >= '0' && c <= '9');
        }

        /// <summary>
        /// 验证实抵扣金额是否统一，并重新计算应纳和期末留抵金额
        /// </summary>
        public void CheckUnion_sdkse(bool isSetValue, bool isOutErro)
        {
            // Real deduction is expected to equal the smaller of output tax and deductible amount.
            // A mismatch is listed among the consistency messages.
            if (DataEntity.sdkse != Math.Min(DataEntity.xxse, DataEntity.ydkse))
            {
                DataGridTwoItemsSource.Add("数据月份与上报月份不符！");
            }

            // When isOutErro is true, the payable and closing carry-forward are rederived from the
            // current sdkse.
            if (isOutErro)
            {
                DataEntity.ynse = DataEntity.xxse - DataEntity.sdkse;
                DataEntity.qmldse = DataEntity.ydkse - DataEntity.sdkse;
            }
        }

        /// <summary>
        /// 根据上一年度的数据更新明细数据
        /// </summary>
        public void tshz_sjz_add(string m_sb_ym)
        {
            DataSet dv_sjz, dv_sb;
            string m_tb_ym;
            bool sfgx = false;

            if (!IsYearMonthText(m_sb_ym))
            {
                return;
            }

            // The baseline is always the previous year's December: for 202403, n_yy is 2023 and
            // m_tb_ym is "202312".
            int n_yy = BizFunction.ToInt(m_sb_ym.Substring(0, 4)) - 1;
            m_tb_ym = n_yy.ToString() + "12";

            // Periods before 200501 get no year-end baseline and leave the table untouched.
            if (BizFunction.ToInt(m_sb_ym) < 200501)
            {
                return;
            }

            dv_sjz = (DataSet)_dataBizLogic.Get_tshz_sjz(m_tb_ym);
            // A missing December snapshot means it must be created. An existing one is replaced
            // only when its sb_flag is empty and its own sb_ym is at or after the current period;
            // otherwise it is kept as is.
            if (dv_sjz == null || dv_sjz.Tables.Count == 0 || dv_sjz.Tables[0].Rows.Count == 0)
            {
                sfgx = true;
            }
            else if (dv_sjz.Tables[0].Rows[0]["sb_flag"].ToString() == "")
            {
                if (BizFunction.ToInt(dv_sjz.Tables[0].Rows[0]["sb_ym"].ToString()) >= BizFunction.ToInt(m_sb_ym))
                {
                    // The stale snapshot is deleted before the insert below so that only one
                    // baseline row exists for that December.
                    _dataBizLogic.Del_tshz_sjz(dv_sjz.Tables[0].Rows[0]["tshz_sjz_ID"].ToString());
                    sfgx = true;
                }
            }

            if (sfgx)
            {
                // The new snapshot is copied from the submitted December data. If none exists,
                // nothing is inserted even after a delete above.
                dv_sb = (DataSet)_dataBizLogic.Get_tshz_sb(m_tb_ym);
                if (dv_sb != null && dv_sb.Tables.Count > 0 && dv_sb.Tables[0].Rows.Count > 0)
                {
                    _dataBizLogic.Insert_tshz_sjz(dv_sb, m_sb_ym, m_tb_ym);
                }
            }
        }

        /// <summary>
        /// 根据上期数据统一计算各种金额
        /// </summary>
        private void Calculate_sb_se(bool isSetValue, bool isOutErro)
        {
            string cb_ym;
            string m_tb_ym;
            decimal sqldse = 0;
            decimal ytse = 0;
            DataSet dv_bm;

            cb_ym = DataEntity.sb_ym;

            // Text that is not six characters skips all calculation silently; Check_sb_ym reports
            // the format error instead.
            if (cb_ym.Length != 6)
            {
                return;
            }

            m_tb_ym = string.Empty;
            // The prior period follows a fixed rule: "202400" maps to "202312", and any other
            // month subtracts one from the number, so "202403" gives "202402" and "202401" gives
            // "202400".
            if (cb_ym.Substring(4, 2) == "00")
            {
                m_tb_ym = (BizFunction.ToInt(cb_ym.Substring(0, 4)) - 1).ToString() + "12";
            }
            else
            {
                m_tb_ym = (BizFunction.ToInt(cb_ym) - 1).ToString();
            }

            //月份大于12则报错
            if (BizFunction.ToInt(cb_ym.Substring(4, 2)) > 12)
            {
                // During validation the month check reports; during editing an out-of-range month
                // just stops the calculation.
                if (isOutErro)
                {
                    DataGridOneItemsSource.Add("收据年月 月份不能大于12！");
                    ErroEntity.sb_ym = true;
                }
                return;
            }

            if (!isSetValue)
            {
                return;
            }

            // Makes sure the previous year-end snapshot exists before the lookups below read it.
            tshz_sjz_add(cb_ym);

            // A "00" period takes both the opening carry-forward and ytse from the year-end
            // snapshot only.
            if (cb_ym.Substring(4, 2) == "00")
            {
                dv_bm = (DataSet)_dataBizLogic.Get_tshzsjz_sbym(m_tb_ym);
                if (dv_bm != null && dv_bm.Tables.Count > 0 && dv_bm.Tables[0].Rows.Count > 0)
                {
                    sqldse = BizFunction.ToDecimal(dv_bm.Tables[0].Rows[0]["qmldse"].ToString());
                    ytse = BizFunction.ToDecimal(dv_bm.Tables[0].Rows[0]["ytse"].ToString());
                }
            }
            else
            {
                //上期留抵金额：先取上报数据，没有则取明细数据
                dv_bm = (DataSet)_dataBizLogic.Get_nsbsb_sbym(m_tb_ym);
                if (dv_bm != null && dv_bm.Tables.Count > 0 && dv_bm.Tables[0].Rows.Count > 0)
                {
                    sqldse = BizFunction.ToDecimal(dv_bm.Tables[0].Rows[0]["qmldse"].ToString());
                }
                else
                {
                    dv_bm = (DataSet)_dataBizLogic.Get_tshzsjz_sbym(m_tb_ym);
                    if (dv_bm != null && dv_bm.Tables.Count > 0 && dv_bm.Tables[0].Rows.Count > 0)
                    {
                        sqldse = BizFunction.ToDecimal(dv_bm.Tables[0].Rows[0]["qmldse"].ToString());
                    }
                }

                dv_bm = (DataSet)_dataBizLogic.Get_tshzsb_sbym(m_tb_ym);
                if (dv_bm != null && dv_bm.Tables.Count > 0 && dv_bm.Tables[0].Rows.Count > 0)
                {
                    ytse = BizFunction.ToDecimal(dv_bm.Tables[0].Rows[0]["ytse"].ToString());
                }
                else
                {
                    dv_bm = (DataSet)_dataBizLogic.Get_tshzsjz_sbym(m_tb_ym);
                    if (dv_bm != null && dv_bm.Tables.Count > 0 && dv_bm.Tables[0].Rows.Count > 0)
                    {
                        ytse = BizFunction.ToDecimal(dv_bm.Tables[0].Rows[0]["ytse"].ToString());
                    }
                }
            }

            DataEntity.sqldse = sqldse;
            DataEntity.ytse = ytse;

            // Example: jxse 100, sqldse 20, jxsezc 10, ytse 5 and cbse 0 give ydkse 105. With xxse
            // 80, sdkse is 80, ynse 0 and qmldse 25.
            DataEntity.ydkse = DataEntity.jxse + sqldse - DataEntity.jxsezc - ytse + DataEntity.cbse;
            DataEntity.sdkse = Math.Min(DataEntity.xxse, DataEntity.ydkse);
            DataEntity.ynse = DataEntity.xxse - DataEntity.sdkse;
            DataEntity.qmldse = DataEntity.ydkse - DataEntity.sdkse;
        }

        /// <summary>
        /// 统一计算各种金额
        /// </summary>
        public void Union_sb_se()
        {
            // Uses the sqldse and ytse already on the entity, so no database lookup happens; only
            // amounts typed on the form feed the formula.
            decimal jxse = DataEntity.jxse;
            decimal sqldse = DataEntity.sqldse;
            decimal jxsezc = DataEntity.jxsezc;
            decimal ytse = DataEntity.ytse;
            decimal cbse = DataEntity.cbse;
            decimal xxse = DataEntity.xxse;

            DataEntity.ydkse = jxse + sqldse - jxsezc - ytse + cbse;
            DataEntity.sdkse = Math.Min(xxse, DataEntity.ydkse);
            DataEntity.ynse = xxse - DataEntity.sdkse;
            DataEntity.qmldse = DataEntity.ydkse - DataEntity.sdkse;
        }

        /// <summary>
        /// 验证应抵扣金额是否统一，并重新计算实抵扣、应纳和期末留抵金额
        /// </summary>
        public void CheckUnion_sb_ydkse(bool isSetValue, bool isOutErro)
        {
            // Unlike Union_sb_se, this takes the entered ydkse as given. It derives the other
            // three amounts from it rather than recomputing it from its parts.
            decimal ydkse = DataEntity.ydkse;
            decimal jxse = DataEntity.jxse;
            decimal sqldse = DataEntity.sqldse;
            decimal jxsezc = DataEntity.jxsezc;
            decimal ytse = DataEntity.ytse;
            decimal cbse = DataEntity.cbse;
            decimal xxse = DataEntity.xxse;

            //如果提示则 显示错误信息
            if (isOutErro)
            {
                // The formula check is a consistency message only, so the record is not flagged in
                // ErroEntity.
                if (ydkse != jxse + sqldse - jxsezc - ytse + cbse)
                {
                    DataGridTwoItemsSource.Add("应抵扣金额与计算值不符！");
                }
            }

            if (isSetValue)
            {
                DataEntity.sdkse = Math.Min(xxse, ydkse);
                DataEntity.ynse = xxse - DataEntity.sdkse;
                DataEntity.qmldse = ydkse - DataEntity.sdkse;
            }
        }

        /// <summary>
        /// 计算累计金额，并验证金额不能为负数
        /// </summary>
        /// <param name="isOutErro"></param>
        public void CheckUnion_sb_bmzdkse(bool isSetValue, bool isOutErro)
        {
            String cb_ym;
            String m_tb_ym;
            DataSet dv_09;
            decimal ydkse1 = 0;

            cb_ym = DataEntity.sb_ym;
            m_tb_ym = string.Empty;

            if (cb_ym.Length != 6) //长度为6进行操作。
            {
                return;
            }

            // Same prior-period rule as Calculate_sb_se: 202403 reads 202402, and 202400 reads
            // 202312.
            if (cb_ym.Substring(4, 2) != "00")
            {
                m_tb_ym = (BizFunction.ToInt(cb_ym) - 1).ToString();
            }
            else
            {
                m_tb_ym = (BizFunction.ToInt(cb_ym.Substring(0, 4)) - 1).ToString() + "12";
            }

            // The prior total is read from the submitted record for that period. No row leaves
            // ydkse1 at 0.
            dv_09 = (DataSet)_dataBizLogic.Get_nsbsb_sbym(m_tb_ym);
            if (dv_09 != null && dv_09.Tables.Count > 0 && dv_09.Tables[0].Rows.Count > 0)
            {
                ydkse1 = BizFunction.ToDecimal(dv_09.Tables[0].Rows[0]["bmzdkse_lj"].ToString());
            }

            if (isSetValue)
            {
                //添加上月累计金额
                DataEntity.bmzdkse_lj = (cb_ym.Substring(4, 2) == "00" ? 0 : ydkse1) + DataEntity.bmzdkse;
            }

            // The sign check runs only during validation, and it runs even when the running total
            // was not recalculated.
            if (DataEntity.bmzdkse < 0 && isOutErro)
            {
                DataGridOneItemsSource.Add("金额不能为负数！");
                ErroEntity.bmzdkse = true;
            }
        }

        /// <summary>
        /// 验证期末留抵金额是否等于应抵扣金额减实抵扣金额
        /// </summary>
        public void Check_sb_qmldse()
        {
            // Exact decimal comparison, so any rounding difference in the entered values produces
            // a message.
            if (DataEntity.qmldse != DataEntity.ydkse - DataEntity.sdkse)
            {
                DataGridTwoItemsSource.Add("期末留抵金额与计算值不符！");
            }
        }

        /// <summary>
        /// 根据上期数据计算累计金额
        /// </summary>
        private void Calculate_rmb_amt_lj()
        {
            String lv_pmym;
            String m_tb_ym;
            decimal z = 0;
            DataSet dv_bm;

            lv_pmym = DataEntity.sb_ym;
            m_tb_ym = string.Empty;

            if (lv_pmym.Length != 6)
            {
                return;
            }

            // Uses the same prior-period rule as the other calculations, and the same restart to
            // zero for a "00" period.
            if (lv_pmym.Substring(4, 2) == "00")
            {
                m_tb_ym = (BizFunction.ToInt(lv_pmym.Substring(0, 4)) - 1).ToString() + "12";
            }
            else
            {
                m_tb_ym = (BizFunction.ToInt(lv_pmym) - 1).ToString();
            }

            dv_bm = (DataSet)_dataBizLogic.Get_nsbsb_sbym(m_tb_ym);
            if (dv_bm != null && dv_bm.Tables.Count > 0 && dv_bm.Tables[0].Rows.Count > 0)
            {
                z = BizFunction.ToDecimal(dv_bm.Tables[0].Rows[0]["rmb_amt_lj"].ToString());
            }

            // Example: a prior rmb_amt_lj of 1,000 and an rmb_amt of 200 give 1,200 for a normal
            // month, and 200 for a "00" period.
            DataEntity.rmb_amt_lj = (lv_pmym.Substring(4, 2) == "00" ? 0 : z) + DataEntity.rmb_amt;
        }
        #endregion  Methods


        #region     Command
        /// <summary>
        /// 失去焦点时的触发的命令
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // A new command object is built on every get. Senders other than TextBox are
                // ignored.
                return new RelayCommand<ExCommandParameter>(p =>
                {
                    try
                    {
                        if (p.Sender is TextBox)
                        {
                            TextBox item = p.Sender as TextBox;

                            // Only an exact TextChangedEventArgs triggers formatting, which writes
                            // the normalized text into DataEntity by using the field metadata for
                            // this control's name.
                            if (p.EventArgs.GetType() == typeof(TextChangedEventArgs))
                            {
                                base.SetFormatValue(DataEntity, item, _filedsInfo[item.Name]);
                            }

                            //这些字段在做变化后的处理时是需要获得值的，如果自动格式化的像日期，金额等，那
                            //就需要重新获取值，因为设置的时候可能修正了值的格式。
                            if (CheckValue(item.Name, item.Text))
                            {
                                CheckChangeParam(item.Name, item.Text);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including a control name missing from the metadata
                        // dictionary, is logged and swallowed so the UI event does not fail.
                        CommonFunctions.WriteExceptionLog(ex, "失去焦点处理失败。");
                    }
                });
            }
        }
        #endregion  Command

        #region     Persistence


        /// <summary>
        /// 提交更新后的数据，在这里可以更新到数据库
        /// </summary>
        protected override void Submit()
        {
            try
            {
                //存储更新结果的bool类标量
                bool result;
                //拼凑成Value的字典集合
                Dictionary<string, object> dataCol;

                // When isDeclare is false the record is marked with sb_flag "1" before its values
                // are collected, so the flag is saved with it.
                if (!isDeclare)
                {
                    DataEntity.sb_flag = "1";
                }

                #region     新增和修改都要写

                //传入实体的属性和一个对应列名的集合来返回一个字典
                dataCol = base.GetDataDic(DataEntity, _tableColNames);
                result = false;

                //通过KeyValue判断当前是新增还是修改
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    dataCol.Add(KeyFiled, DataEntity.nsb_ID);
                    result = _dataBizLogic.InsertData(dataCol, TableName) > 0;
                }
                else
                {
                    dataCol[KeyFiled] = KeyValue;
                    result = _dataBizLogic.UpdateData(dataCol, TableName, KeyFiled);
                }

                #endregion

                #region     刷新详细信息列表数据集合
                // The detail list is refreshed only after a successful write. KeyValue lets the
                // list tell a new record apart from an edited one.
                if (result)
                {
                    DetailCollectingViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Errors are both logged and shown to the user with the exception message, and
                // nothing is rethrown.
                CommonFunctions.WriteExceptionLog(ex, "添加更新信息失败。");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }
        #endregion  Persistence
    }
}
