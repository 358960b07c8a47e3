/*
 * Backs the WPF form that adds or edits one lsjh_info record, choosing its table by the isDeclare
 * flag and loading either a new entity, a saved one, or the last saved one as a template. The
 * Cmcode and Fp_no text properties write into DataEntity and, when the user types, filter popup
 * lists that the selection commands and LostFocus read back. LostFocus formats each edited box,
 * derives sb_no and sb_pc, then lets CheckBoxUnion fill related fields. Before saving,
 * CheckAllValue runs the DetailCollectionBizLogic checks in a fixed order, and Submit inserts or
 * updates and then refreshes the TaxableServicesViewModel grid. Initial must run before any text
 * property is set, because the setters write into DataEntity.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Linq;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using ETRIMP_Common;
using DetailEntities;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 落实减免税信息的新增修改界面
    /// </summary>
    public class AddUpdLsjhInfoViewModel : ElraDor.WPFWindow.AddUpdBaseVM
    {

        #region  业务逻辑

        //表的列名集合
        private List<string> strList;

        //数据库操作类
        private DataBizLogic DatabizLogic = new DataBizLogic();
        //收集业务类
        private DetailCollectionBizLogic CollectBizLogic = new DetailCollectionBizLogic();
        //减免性质下拉业务类
        private DetailCollectionBizLogic CmcodeBizLogic = new DetailCollectionBizLogic();
        //校验业务类
        private DetailCollectionBizLogic DetailBizLogic = new DetailCollectionBizLogic();
        //减免性质校验返回的数据行
        private DataRow JmsdConfigSelectRow;
        //减免性质代码信息
        private DataTable _CmcodeInfo;
        //实体
        private DetailEntities.WM.lsjh_info _Entity;
        //落实减免税信息的是否数据有误标记
        private WmLsjhInfoIsErrorEntiy _ErroEntiy;
        //发票信息列表
        private DataTable FillBpListDataTable;
        //社保系统信息
        private DataTable SBXTDetail;
        #endregion

        #region 属性和界面绑定

        /// <summary>
        /// 是否为初始化
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// 是否为申报状态
        /// </summary>
        public bool isDeclare { get; set; }

        /// <summary>
        /// 实体
        /// </summary>
        public DetailEntities.WM.lsjh_info DataEntity
        {
            get
            {
                return _Entity;
            }
            set
            {
                _Entity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// 落实减免税信息界面错误标记
        /// </summary>
        public WmLsjhInfoIsErrorEntiy ErroEntity
        {
            get
            {
                return _ErroEntiy;
            }
            set
            {
                // Initial and CheckAllValue replace this with a fresh instance, so raising the
                // change here is what lets bindings see the new error flags.
                _ErroEntiy = value;
                this.RaisePropertyChanged("ErroEntity");
            }
        }

        /// <summary>
        /// 是否由下拉选择取值_Cmcode
        /// </summary>
        public bool _isGetPopValueCmcode;

        /// <summary>
        /// 是否打开下方列表_Cmcode
        /// </summary>
        private bool _IsBottomListOpenCmcode = false;
        /// <summary>
        /// 是否打开下方列表_Cmcode
        /// </summary>
        public bool IsBottomListOpenCmcode
        {
            get { return _IsBottomListOpenCmcode; }
            set
            {
                _IsBottomListOpenCmcode = value;
                this.RaisePropertyChanged("IsBottomListOpenCmcode");
            }
        }

        /// <summary>
        /// 申报其他附加表_Cmcode
        /// </summary>
        private DataTable _BottomCollectionCmcode;
        /// <summary>
        /// 申报其他附加表_Cmcode
        /// </summary>
        public DataTable BottomCollectionCmcode
        {
            get { return _BottomCollectionCmcode; }
            set
            {
                _BottomCollectionCmcode = value;
                this.RaisePropertyChanged("BottomCollectionCmcode");
            }
        }


        private DataRowView _BottomCollectionSelectedItemCmcode;
        /// <summary>
        /// 申报其他附加表选中_Cmcode
        /// </summary>
        public DataRowView BottomCollectionSelectedItemCmcode
        {
            get { return _BottomCollectionSelectedItemCmcode; }
            set
            {
                _BottomCollectionSelectedItemCmcode = value;
                this.RaisePropertyChanged("BottomCollectionSelectedItemCmcode");
            }
        }

        /// <summary>
        /// Backing text for the cmcode box; the setter also writes the value into
        /// DataEntity.cmcode.
        /// </summary>
        private string _CmcodeText;
        /// <summary>
        /// 减免税备案
        /// </summary>
        public string CmcodeText
        {
            get { return _CmcodeText; }
            set
            {
                _CmcodeText = value;
                DataEntity.cmcode = value;
                // Popup filtering runs only for user typing; during Initial or a popup selection
                // the value is stored without reopening the list, so an initial null cmcode never
                // reaches the Length check.
                if (!_isInital && !_isGetPopValueCmcode)
                {
                    // A code needs at least four characters before the list is filtered: "1234"
                    // opens the popup, while "123" closes it.
                    if (value.Length >= 4)
                    {
                        FillCollectionCmcode("cmcode", value);
                    }
                    else
                    {
                        IsBottomListOpenCmcode = false;
                    }
                    // Any typed change clears the code's name, so a stale name never sits beside a
                    // new code until a lookup fills it again.
                    DataEntity.cmname = string.Empty;
                }
                RaisePropertyChanged("CmcodeText");
            }
        }

        /// <summary>
        /// 是否由下拉选择取值_Fp_no
        /// </summary>
        public bool _isGetPopValueFp_no;

        private bool _IsBottomListOpenFp_no = false;
        /// <summary>
        /// 是否打开下方列表_Fp_no
        /// </summary>
        public bool IsBottomListOpenFp_no
        {
            get { return _IsBottomListOpenFp_no; }
            set
            {
                _IsBottomListOpenFp_no = value;
                this.RaisePropertyChanged("IsBottomListOpenFp_no");
            }
        }

        private DataTable _BottomCollectionFp_no;
        /// <summary>
        /// 申报其他附加表_Fp_no
        /// </summary>
        public DataTable BottomCollectionFp_no
        {
            get { return _BottomCollectionFp_no; }
            set
            {
                _BottomCollectionFp_no = value;
                this.RaisePropertyChanged("BottomCollectionFp_no");
            }
        }

        private DataRowView _BottomCollectionSelectedItemFp_no;
        /// <summary>
        /// 申报其他附加表选中_Fp_no
        /// </summary>
        public DataRowView BottomCollectionSelectedItemFp_no
        {
            get { return _BottomCollectionSelectedItemFp_no; }
            set
            {
                _BottomCollectionSelectedItemFp_no = value;
                this.RaisePropertyChanged("BottomCollectionSelectedItemFp_no");
            }
        }

        /// <summary>
        /// Backing text for the invoice number box.
        /// </summary>
        private string _Fp_noText;
        /// <summary>
        /// 发票号码
        /// </summary>
        public string Fp_noText
        {
            get { return _Fp_noText; }
            set
            {
                _Fp_noText = value;
                // This write survives only for Initial and popup selection; for typed text the
                // branch below clears fp_no again.
                DataEntity.fp_no = value;
                if (!_isInital && !_isGetPopValueFp_no)
                {
                    if (value.Length >= 1)
                    {
                        // Typing any character filters the invoice list loaded in the constructor
                        // on its BP_NO column and opens the popup; an empty box closes it.
                        this.BottomCollectionFp_no = (DataTable)base.FilterComboxDataSource(value, this.FillBpListDataTable, "BP_NO");
                        IsBottomListOpenFp_no = true;
                    }
                    else
                    {
                        IsBottomListOpenFp_no = false;
                    }
                    DataEntity.fp_no = string.Empty;
                }
                RaisePropertyChanged("Fp_noText");
            }
        }


        /// <summary>
        /// 回车下拉菜单_Fp_no
        /// </summary>
        public ICommand IsBottomClickCommandFp_no
        {
            get
            {
                // Each read of the property builds a new RelayCommand wrapping the same handler.
                return new RelayCommand<ExCommandParameter>(BottomListOpenFp_no);
            }
        }

        #endregion

        #region 命令

        /// <summary>
        /// 初始化
        /// </summary>
        public AddUpdLsjhInfoViewModel()
        {
            // Both lookup tables are read once here, so the invoice popup and UnionFpcode see the
            // rows as they were when the form was created.
            SBXTDetail = DatabizLogic.SelectFromTableName("wSBXT_sbtemp_dtl", "", "") as DataTable;
            #region 初始化  
            //发票信息列表
            FillBpListDataTable = this.DatabizLogic.SelectFromTableName("D_fpxx_nsrlx", "", "") as DataTable;
            // The cmcode table comes from the process-wide GlobalSystemParam, so this form shares
            // it with other users of that value.
            _CmcodeInfo = GlobalSystemParam.DTCmcodeInfo;
            // These are the fields passed to ResetDataEntiyValue when a previous record serves as
            // the template for a new one.
            continueFields = new string[] { "clause_sort", "sb_ym", "hsdk_fs", "ldlp_no", "fpcode_ID", 
            "fp_no", "jmlx", "zfbl", "cmcode", "ghfmc", "ghfnsno", "bz" };       

            #endregion
        }


        /// <summary>
        /// 实体赋值和界面控件赋值
        /// </summary>
        public override void Initial()
        {
            // While this flag is set, the CmcodeText and Fp_noText setters skip their popup logic;
            // it is cleared only at the end of this method.
            _isInital = true;

            this.EntityName = "lsjh_info";
            this.KeyFiled = "lsjh_ID";
            // Declare mode works against the _sb table; the table picked here decides the columns
            // GetDataDic reads in Submit and the table Submit writes to.
            if (!isDeclare)
            {
                this.TableName = "wm_lsjh_info";
            }
            else
            {
                this.TableName = "wm_lsjh_info_sb";
            }
            //获得表的列名
            strList = this.DatabizLogic.GetTableColNames(this.TableName);

            // The field dictionary loaded here is what LostFocus indexes by text box name and what
            // CheckSbym receives, so each formatted box needs an entry in it.
            DetailCollectionBizLogic dcBiz = new DetailCollectionBizLogic();
            //获得实体对应数据库表的列表字段信息
            this._filedsInfo = dcBiz.LoadEntitiesDictionary(this.EntityName, "WM_WMCP_LSJH_INFO");

            ErroEntity = new WmLsjhInfoIsErrorEntiy();

            // An empty or whitespace key means add mode; any other key means edit mode.
            if (string.IsNullOrWhiteSpace(this.KeyValue))
            {
                #region 新增界面初始化
                // For a new record that follows a saved one, the last saved row is loaded as a
                // template; a key that no longer exists gives a new record.
                if (this.DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    this.DataEntity = this.DatabizLogic.QueryEntityByColum<DetailEntities.WM.lsjh_info>
                        (this.TableName, this.KeyFiled, LastKeyValue).FirstOrDefault();
                }
                // Without a template, a blank entity gets the current month as two digits, so
                // March gives "03".
                if (this.DataEntity == null)
                {
                    this.DataEntity = new DetailEntities.WM.lsjh_info();
                    this.DataEntity.sb_ym = DateTime.Now.ToString("MM");
                }
                else
                {
                    //复制上一条数据
                    this.ResetDataEntiyValue(this.DataEntity, continueFields);
                }
                // Each new record gets a fresh 32-character hex GUID with no hyphens, so a copied
                // template never reuses the saved row's key.
                this.DataEntity.lsjh_ID = Guid.NewGuid().ToString("N");
                #endregion
            }
            else
            {
                #region 修改界面初始化
                // Edit mode looks in the current table first and falls back to the history table
                // below.
                var list = this.DatabizLogic.QueryEntityByColum<DetailEntities.WM.lsjh_info>
                    (this.TableName, this.KeyFiled, this.KeyValue);
                if (list != null && list.Count > 0)
                {
                    this.DataEntity = list[0];
                }
                else
                {
                    // Switching TableName here means later checks and Submit work against the
                    // history table for the rest of this form's life; indexing [0] there throws
                    // when the key is absent too.
                    this.TableName = "wm_lsjh_info_his";
                    this.DataEntity = this.DatabizLogic.QueryEntityByColum<DetailEntities.WM.lsjh_info>
                        (this.TableName, this.KeyFiled, this.KeyValue)[0];
                }
                #endregion
            }

            // Pushing the entity values through the text properties while _isInital is still true
            // fills the boxes without opening either popup.
            this.CmcodeText = this.DataEntity.cmcode;
            this.Fp_noText = this.DataEntity.fp_no;
            // From here on, typing in the cmcode and invoice boxes drives the popups.
            _isInital = false;
        }

        /// <summary>
        /// 验证数据
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh error entity clears flags from an earlier check run before the field checks
            // below set new ones.
            ErroEntity = new WmLsjhInfoIsErrorEntiy();
            // The generic per-field check runs first; the business checks that follow add their
            // own flags to the same ErroEntity.
            base.BaseAllFiledCheck(this.DataEntity, true, this.ErroEntity, true, null);
            //科目代码
            DetailBizLogic.CheckLdlp_no_lsjh(DataEntity, base.DataGridOneItemsSource, ErroEntity, isDeclare);
            //所属期
            DetailBizLogic.CheckSbym("sb_ym", DataEntity, base.DataGridOneItemsSource, base.DataGridTwoItemsSource, ErroEntity, _filedsInfo);
            //社保系统是否有记录
            DetailBizLogic.CheckWmShFlag(DataEntity, base.DataGridOneItemsSource, ErroEntity, false);
            //社保申报所属期
            DetailBizLogic.CheckShSbYm(this.TableName, DataEntity, base.DataGridTwoItemsSource, ErroEntity, false, true);
            // This call and the next two pass sb_ym against the two grid sources; only the first
            // and third also receive ErroEntity.
            DetailBizLogic.Checkfqls_sb_ym_fv("sb_ym", DataEntity.sb_ym, base.DataGridOneItemsSource, ErroEntity);
            DetailBizLogic.Checklsjh_sb_ym_fv(base.DataGridTwoItemsSource);
            DetailBizLogic.Checkfqtms_sb_ym_fv("sb_ym", DataEntity.sb_ym, base.DataGridOneItemsSource, ErroEntity);
            //社保申报比对管理状态是否一致
            DetailBizLogic.CheckLdlpnoSbym(this.TableName, DataEntity, this.KeyFiled, this.KeyValue, base.DataGridTwoItemsSource);
            //社保记数不允许为零或空
            DetailBizLogic.CheckLdlpnoSbpc(this.TableName, DataEntity, this.KeyFiled, this.KeyValue, base.DataGridOneItemsSource, ErroEntity);
            //规划费免税户数
            DetailBizLogic.CheckGhfnsno(DataEntity, base.DataGridOneItemsSource, this.ErroEntity);
            //减免性质
            DetailBizLogic.CheckAndUnionCmcode(_CmcodeInfo, DataEntity, base.DataGridOneItemsSource, base.DataGridTwoItemsSource, ErroEntity, false, true, ref JmsdConfigSelectRow);
            //金额
            DetailBizLogic.ChecklsjhAmt(DataEntity, base.DataGridOneItemsSource, ErroEntity);
            //税率
            DetailBizLogic.CheckScdjsbTsl(JmsdConfigSelectRow, DataEntity, base.DataGridTwoItemsSource);
            // This check and the one above read the row CheckAndUnionCmcode stored through ref in
            // JmsdConfigSelectRow, so both must stay after that call.
            DetailBizLogic.CheckScdjsbZssl(JmsdConfigSelectRow, DataEntity, base.DataGridTwoItemsSource, base.DataGridOneItemsSource, ErroEntity);
            //申报金额计算
            DetailBizLogic.CheckSeTsamt("se", DataEntity, base.DataGridTwoItemsSource);
            // The same routine runs once for the se field and once for t_bs.
            DetailBizLogic.CheckSeTsamt("t_bs", DataEntity, base.DataGridTwoItemsSource);
            // The record lookup runs last, after all field checks have updated ErroEntity.
            SaveCheck();
        }

        /// <summary>
        /// 检查系统中是否有对应的减免税备案记录
        /// </summary>
        private void SaveCheck()
        {
            // Counts rows that share this entity's ldlp_no and cmcode, with both values escaped
            // for the SQL condition.
            int count = 0;
            // Declare mode adds the counts from two tables; otherwise a single table is counted.
            if (isDeclare)
            {
                count = DatabizLogic.Get_tab_count("wSBXT_sbtemp_hdr", string.Format("ldlp_no='{0}' and cmcode='{1}'", ToSqlValue(DataEntity.ldlp_no), ToSqlValue(DataEntity.cmcode)));
                count += DatabizLogic.Get_tab_count("wjzxt_cm_pcfp", string.Format("ldlp_no='{0}' and cmcode='{1}'", ToSqlValue(DataEntity.ldlp_no), ToSqlValue(DataEntity.cmcode)));
            }
            else
            {
                count = DatabizLogic.Get_tab_count("wm_wmcp_lsjh_info", string.Format("ldlp_no='{0}' and cmcode='{1}'", ToSqlValue(DataEntity.ldlp_no), ToSqlValue(DataEntity.cmcode)));
            }
            // A total of zero shows an information box; the method sets no error flag and returns
            // nothing, so the message is the only effect of the check.
            if (count == 0)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "系统中已存在次落实减免税信息，请检查减免流水编号！", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Information, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Information, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 条件值中的单引号转义
        /// </summary>
        private static string ToSqlValue(object value)
        {
            // Convert.ToString turns null into an empty string, and each single quote is doubled,
            // so "O'1" becomes "O''1" inside the quoted condition.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// 实体保存或修改
        /// </summary>
        protected override void Submit()
        {
            // Failures while building or saving are caught below, so a failed save leaves the form
            // open with the user's data intact.
            try
            {
                Dictionary<string, object> dicData;
                var isSucc = false;

                // Outside declare mode, every saved record has sb_flag reset to "0" before the
                // column values are collected.
                if (!isDeclare)
                {
                    this.DataEntity.sb_flag = "0";
                }
                // Only the entity fields that match a column name in strList, loaded in Initial,
                // go into the dictionary.
                dicData = GetDataDic(this.DataEntity, this.strList);               //获得页面数据
                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    // Insert adds the key with Add, which throws if the dictionary already holds
                    // that column; the catch below reports that as a save failure.
                    dicData.Add(this.KeyFiled, this.DataEntity.lsjh_ID);        //插入时的实体主键
                    isSucc = DatabizLogic.InsertData(dicData, this.TableName) > 0;
                }
                else
                {
                    // Update sets the key through the indexer, so a key value already in the
                    // dictionary is overwritten with KeyValue.
                    dicData[this.KeyFiled] = this.KeyValue;                    //修改时的实体主键
                    isSucc = DatabizLogic.UpdateData(dicData, this.TableName, this.KeyFiled);
                }
                if (isSucc)
                {
                    // The grid refreshes only when the insert or update reports success.
                    // Exceptions are logged and shown to the user.
                    TaxableServicesViewModel.instance.RefreshCollection(DataEntity, this.KeyValue);
                }
            }
            catch (Exception e)
            {
                // The exception is written to the log before the message box, so the log entry
                // exists even if the dialog is closed without reading it.
                CommonFunctions.WriteExceptionLog(e, "AddUpdSclInfoViewModel.SaveOrUpdateLd");
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + e.Message, ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Information, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Information, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 根据发票信息带出落实减免税信息
        /// </summary>
        public void UnionFpcode()
        {
            // zyfp_no must hold at least 18 characters: characters 0 to 9 are matched against
            // FP_DM and characters 10 to 17 against BP_NO, and anything after is ignored.
            string fpdm = DataEntity.zyfp_no.Substring(0, 10);
            string fphm = DataEntity.zyfp_no.Substring(10, 8);
            // The match compares the cell objects with the strings, so it finds a row only where
            // both columns hold string values equal to the two parts.
            var rows = FillBpListDataTable.AsEnumerable()
                .Where(r => r["BP_NO"].Equals(fphm) && r["FP_DM"].Equals(fpdm));
            if (!rows.Any())
            {
                return;
            }
            // When several invoice rows match, only the first is used.
            DataRow row = rows.First();
            // An invoice already linked through lsjh_used_ID is skipped, and the entity keeps its
            // current values.
            if (!string.IsNullOrEmpty(row["lsjh_used_ID"].ToString()))
            {
                return;
            }
            DataEntity.fp_no = row["BP_NO"].ToString();
            DataEntity.fp_dm = row["FP_DM"].ToString();
            DataEntity.fpcode_ID = row["FPCODE_ID"].ToString();
            DataEntity.sl = CommonFunctions.ToDecimal(row["sl"].ToString());
            DataEntity.ghfns_no = row["ghfns_no"].ToString();
            // The amount is the invoice amount minus the deduction: je 1000 and kcje 200 give amt
            // 800.
            DataEntity.amt = CommonFunctions.ToDecimal(row["je"].ToString()) - CommonFunctions.ToDecimal(row["kcje"].ToString());
            DataEntity.se = CommonFunctions.ToDecimal(row["se"].ToString());
        }
        #endregion





        #region 选择值后
        /// <summary>
        /// 回车下拉菜单_Cmcode
        /// </summary>
        public ICommand IsBottomClickCommandCmcode
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(BottomListOpenCmcode);
            }
        }


        /// <summary>
        /// 失去焦点命令集合
        /// </summary>
        public ICommand LostFocusCommond
        {
            // A single handler serves every text box; LostFocus decides per box name and event
            // type what to do.
            get { return new RelayCommand<ExCommandParameter>(LostFocus); }
        }
        #endregion

        #region 方法

        /// <summary>
        /// 选中下拉Fp_no
        /// </summary>
        /// <param name="command"></param>
        private void BottomListOpenFp_no(ExCommandParameter command)
        {
            // Without a highlighted row there is nothing to apply, so the popup stays as it is.
            if (BottomCollectionSelectedItemFp_no == null)
            {
                return;
            }
            // Key events act only on Return; mouse and other events fall through and apply the
            // selection directly.
            if (command.EventArgs is KeyEventArgs)
            {
                var eve = command.EventArgs as KeyEventArgs;
                if (eve.Key != Key.Return)
                {
                    return;
                }
                // Marking Enter as handled keeps the key from reaching other handlers after the
                // selection is applied.
                eve.Handled = true;
            }
            // The flag makes the Fp_noText setter keep fp_no and skip refiltering while the chosen
            // number is written.
            _isGetPopValueFp_no = true;
            Fp_noText = BottomCollectionSelectedItemFp_no["BP_NO"].ToString();
            // UnionFpcode looks up the invoice by zyfp_no, not by the number just selected, and
            // may overwrite fp_no from the matching row.
            UnionFpcode();
            this.IsBottomListOpenFp_no = false;
            // Clearing the flag last lets later typing filter the list again.
            _isGetPopValueFp_no = false;
        }


        /// <summary>
        /// 选中下拉Cmcode
        /// </summary>
        /// <param name="command"></param>
        private void BottomListOpenCmcode(ExCommandParameter command)
        {
            // Mirrors the invoice selection: a highlighted row is required, and only Return or a
            // non-key event applies it.
            if (BottomCollectionSelectedItemCmcode == null)
            {
                return;
            }
            if (command.EventArgs is KeyEventArgs)
            {
                var eve = command.EventArgs as KeyEventArgs;
                if (eve.Key != Key.Return)
                {
                    return;
                }
                eve.Handled = true;
            }
            // The flag keeps the CmcodeText setter from refiltering or clearing cmname while the
            // chosen code is written.
            _isGetPopValueCmcode = true;
            CmcodeText = BottomCollectionSelectedItemCmcode["cmcode"].ToString();
            // These are the same arguments CheckBoxUnion passes for cmcode, while CheckAllValue
            // passes the two booleans the other way round.
            DetailBizLogic.CheckAndUnionCmcode(_CmcodeInfo, DataEntity, base.DataGridOneItemsSource, base.DataGridTwoItemsSource, ErroEntity, true, false, ref JmsdConfigSelectRow);
            IsBottomListOpenCmcode = false;
            // The flag is cleared only after the lookup, so nothing during CheckAndUnionCmcode
            // triggers a new filter.
            _isGetPopValueCmcode = false;
        }

        /// <summary>
        /// 填充附加备案表下拉信息_Cmcode
        /// </summary>
        /// <param name="str"></param>
        private void FillCollectionCmcode(string str, string str2)
        {
            // No clause_sort is applied; the list is narrowed by the entity's sb_ym and the typed
            // text.
            string clause_sort = string.Empty;
            string sd_bc_dm = DataEntity.sb_ym;

            var data = CmcodeBizLogic.FilterCmcodeInfo(_CmcodeInfo, clause_sort, sd_bc_dm, str2);
            // Only the "cmcode" key updates and opens the popup; for any other key the filtered
            // table is discarded.
            if (str.Equals("cmcode"))
            {
                this.BottomCollectionCmcode = data;
                IsBottomListOpenCmcode = true;
            }
        }

        #endregion

        #region 封装部分业务(侯示)
        /// <summary>
        /// 根据修改的字段带出相关信息
        /// </summary>
        /// <param name="key">字段名</param>
        /// <param name="value">字段值</param>
        private void CheckBoxUnion(string key, string value)
        {
            // Dispatches on the field name passed in from LostFocus; a name with no branch does
            // nothing.
            if (key.Equals("sb_ym"))
            {
                DetailBizLogic.CheckShSbYm(this.TableName, DataEntity, base.DataGridTwoItemsSource, ErroEntity, true, false);
            }
            else if (key.Equals("cmcode"))
            {
                DetailBizLogic.CheckAndUnionCmcode(_CmcodeInfo, DataEntity, base.DataGridOneItemsSource, base.DataGridTwoItemsSource, ErroEntity, true, false, ref JmsdConfigSelectRow);
            }
            else if (key.Equals("fpcode_ID"))
            {
                // Changing fpcode_ID reloads the invoice fields from zyfp_no.
                UnionFpcode();
            }
            else if (key.Equals("amt") || key.Equals("sl") || key.Equals("zfbl"))
            {
                // Changes to amt, sl or zfbl all go to one routine, which receives the changed
                // field name.
                DetailBizLogic.UnionLsjhAmtSl(key, DataEntity);
            }
        }

        /// <summary>
        /// 失去焦点控制
        /// </summary>
        /// <param name="command"></param>
        private void LostFocus(ExCommandParameter command)
        {
            try
            {
                // Only text boxes are handled; other senders return at once.
                TextBox txt = command.Sender as TextBox;
                if (txt == null)
                    return;
                // For key events other than Return, the three popup-backed boxes return early, so
                // typing in them does not trigger formatting; other boxes carry on.
                if (command.EventArgs is KeyEventArgs)
                {
                    var eve = command.EventArgs as KeyEventArgs;
                    if (eve.Key != Key.Return)
                    {
                        if (txt.Name.Equals("cmname") || txt.Name.Equals("cmcode") || txt.Name.Equals("BP_NO"))
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // For non-key events, a box whose popup is still open is left alone, so
                    // leaving the box to click a popup row does not format it first.
                    if (txt.Name.Equals("cmcode") && IsBottomListOpenCmcode)
                    {
                        return;
                    }
                    if (txt.Name.Equals("BP_NO") && IsBottomListOpenFp_no)
                    {
                        return;
                    }
                }
                // Text-changed events skip formatting; any other event formats the value, and a
                // box name missing from _filedsInfo throws into the catch below.
                if (command.EventArgs.GetType() != typeof(TextChangedEventArgs))
                {
                    base.SetFormatValue(DataEntity, txt, _filedsInfo[txt.Name]);
                }
                if (txt.Name.Equals("ldlp_no") && !string.IsNullOrWhiteSpace(txt.Text))
                {
                    // The account number is left-padded to four characters for sb_no, so "12"
                    // gives "0012" and "12345" stays as it is.
                    DataEntity.sb_no = txt.Text.PadLeft(4, '0');
                }
                else if (txt.Name.Equals("hsdk_fs") && !string.IsNullOrWhiteSpace(txt.Text))
                {
                    // hsdk_fs may contain only digits and uppercase A to Z; any other character
                    // clears sb_pc and returns before validation and before the popups close.
                    string text = txt.Text;
                    for (int r = 0; r < text.Length; r++)
                    {
                        char c = text[r];
                        if (!((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z')))
                        {
                            DataEntity.sb_pc = string.Empty;
                            return;
                        }
                    }
                    // A single letter gets a trailing zero, so "B" gives "B0" in sb_pc.
                    if (text.Length == 1 && !char.IsNumber(text[0]))
                    {
                        DataEntity.sb_pc = text + "0";
                    }
                    else
                    {
                        // Otherwise the existing sb_pc, not the typed text, is left-padded to two
                        // characters: "5" becomes "05" and an empty value becomes "00".
                        while (DataEntity.sb_pc.Length < 2)
                        {
                            DataEntity.sb_pc = "0" + DataEntity.sb_pc;
                        }
                    }
                }
                // Related fields are filled only when the base check accepts the value.
                if (base.CheckValue(txt.Name, txt.Text, false, null, false))
                {
                    CheckBoxUnion(txt.Name, txt.Text);
                }
                // Both popups close after a handled edit, whichever box raised it.
                IsBottomListOpenCmcode = false;
                IsBottomListOpenFp_no = false;
            }
            catch (Exception e)
            {
                // Errors are only logged; the user sees no message, and the form stays as it was
                // at the point of failure.
                CommonFunctions.WriteExceptionLog(e, "出错_AddUpdBpInfoViewModel");
            }
        }
        #endregion
    }
}
