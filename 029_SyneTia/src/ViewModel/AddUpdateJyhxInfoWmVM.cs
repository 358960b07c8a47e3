/*
 * Backs the add and edit form for one scjyhx_info_wm record. Initial loads the row named by
 * KeyValue, or starts a new record that is either blank or copied from the row named by
 * LastKeyValue, then hands the entity and error entity to CheckBizLogic. Bound properties write
 * the date picker and the commodity choice straight into DataEntity, and the lost-focus command
 * pads, checks and formats each field as it is left. CheckAllValue reruns the checks into a fresh
 * error entity. Submit turns DataEntity into a column dictionary, updates or inserts the row, and
 * refreshes the list in CertificationCollectingViewModel. The other members read DataEntity, so
 * they depend on Initial having run first.
 */
using ElraDor.Interactivity;
using CertificationEntities.WM;

using ETRIMP_BusinessLogic;
using SyneTia.Model;
using SyneTiaBizLogic;
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using ElraDor.WPFWindow;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 《追溯串烟委托第三方代理出口企业退（免）税备案单》新增、修改界面
    /// </summary>
    public class AddUpdateJyhxInfoWmVM : AddUpdBaseVM
    {
        #region 定义私有变量

        /// <summary>
        /// 申报表的列
        /// </summary>
        private List<string> tableColNamesSb = null;

        /// <summary>
        /// 查询操作类
        /// </summary>
        private CertificationCollectingQuery queryOperation = new CertificationCollectingQuery();

        /// <summary>
        /// 实体记录
        /// </summary>
        private DeclarationOfTaxExemptionForExportCigarettesEntity dataEntity;

        /// <summary>
        /// 错误实体
        /// </summary>
        private SCJyhxInfoErrorEntity errorEntity;

        /// <summary>
        /// 检查的业务类
        /// </summary>
        private CheckBizLogic CheckOperation = new CheckBizLogic();

        /// <summary>
        /// 加载实体字典的业务类
        /// </summary>
        private CertificationCollectingBizLogic bizOperation = new CertificationCollectingBizLogic();

        #endregion 定义私有变量
        #region 定义属性

        /// <summary>
        /// 是否正在初始化数据
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// 《追溯串烟委托第三方代理出口企业退（免）税备案单》实体记录
        /// </summary>
        public DeclarationOfTaxExemptionForExportCigarettesEntity DataEntity
        {
            get { return dataEntity; }
            set
            {
                dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// 错误实体,使用这个实体标示页面可能存在的错误信息
        /// </summary>
        public SCJyhxInfoErrorEntity ErrorEntity
        {
            get { return errorEntity; }
            set
            {
                errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        /// <summary>
        /// 是否为申报录入
        /// </summary>
        public bool isDeclare { get; set; }

        /// <summary>
        /// ui获取日期的textbox，用于解决格式化问题
        /// </summary>
        private DateTime? textLjDate = null;

        public DateTime? TextLjDate
        {
            get
            {
                return textLjDate;
            }
            set
            {
                // A value whose year is 1900 or earlier is blanked in the view but still copied
                // into lj_date. A null value stores 1900-01-01, the same year the check above
                // treats as no date.
                textLjDate = value;
                if (value != null)
                {
                    if (value.Value.Year <= 1900)
                    {
                        textLjDate = null;
                    }

                    DataEntity.lj_date = value.Value;
                }
                else
                    DataEntity.lj_date = new DateTime(1900, 01, 01);
                RaisePropertyChanged("TextLjDate");
            }
        }

        /// <summary>
        /// 商品编号下拉框的数据源（按所属期筛选）
        /// </summary>
        private ObservableCollection<Entities.CommodityCode> dataSourceCmcode;
        public ObservableCollection<Entities.CommodityCode> DataSourceCmcode
        {
            get
            {
                return dataSourceCmcode;
            }
            set
            {
                dataSourceCmcode = value;
                RaisePropertyChanged("DataSourceCmcode");
            }
        }

        /// <summary>
        /// 商品编号下拉框的选中项
        /// </summary>
        private Entities.CommodityCode selectedItemItemCmcode = null;

        public Entities.CommodityCode SelectedItemItemCmcode
        {
            get { return selectedItemItemCmcode; }
            set
            {
                // Clearing the selection to null blanks cmname and cmunit but leaves the last
                // cmcode in the entity.
                selectedItemItemCmcode = value;

                //选中后存储商品名称
                if (value != null)
                {
                    DataEntity.cmcode = value.cmcode;
                }
                DataEntity.cmname = value != null ? value.cmname : string.Empty;
                DataEntity.cmunit = value != null ? value.cmunit : string.Empty;
                RaisePropertyChanged("SelectedItemItemCmcode");
            }
        }

        #endregion 定义属性
        #region 定义构造函数

        /// <summary>
        /// 《追溯串烟委托第三方代理出口企业退（免）税备案单》新增、修改界面构造方法
        /// </summary>
        public AddUpdateJyhxInfoWmVM()
        {
            TableName = "scjyhx_info_wm";//追溯加委贸易备案
            EntityName = "DeclarationOfTaxExemptionForExportCigarettesEntity";
            KeyFiled = "jyhx_ID";
            // continueFields is passed with a copied record to ResetDataEntiyValue when Initial
            // starts a new record from the last one.
            continueFields = new string[]{"ss_ym","sb_no","jyhx_no","lj_date","bgd_no","dclarn_unit_code","dclarn_unit_name","cmcode","cmname","cmunit","amount","a_cis_pri","supvis_metric","tax_paid_gds_tot_pri"};
            // The column list is read once here, and Submit later passes it to GetDataDic to build
            // the data to save.
            tableColNamesSb = queryOperation.GetTableColNames(TableName);

            //加载实体字典
            _filedsInfo = bizOperation.LoadEntitiesDictionary(EntityName, "DeclarationOfTaxExemptionForExportCigarettesEntity");
        }
        #endregion 定义构造函数
        #region 初始化方法

        /// <summary>
        /// 界面初始化方法，获取各项默认值，进行界面初始化
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            ErrorEntity = new SCJyhxInfoErrorEntity();

            // A non-empty KeyValue means edit mode: the first row returned for that key is loaded,
            // and its date is pushed into the picker.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity = queryOperation.QueryEntityByColum<DeclarationOfTaxExemptionForExportCigarettesEntity>(TableName, KeyFiled, KeyValue)[0];
                TextLjDate = (DateTime?)DataEntity.lj_date;
                JHLBPropertyOpt("ss_ym");
            }
            else {
                // For a new record, an entity still held from an earlier Initial is kept.
                // Otherwise the row named by LastKeyValue, if any, is loaded as a template.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = queryOperation.QueryEntityByColum<DeclarationOfTaxExemptionForExportCigarettesEntity>(TableName, KeyFiled, LastKeyValue)[0];
                }

                if (DataEntity == null)
                {
                    DataEntity = new DeclarationOfTaxExemptionForExportCigarettesEntity();
                    TextLjDate = null;
                    // A blank record defaults its month to the current year and month as six
                    // digits in yyyyMM form.
                    DataEntity.ss_ym = DateTime.Now.ToString("yyyyMM");
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                    TextLjDate = (DateTime?)DataEntity.lj_date;
                }

                // Every new record, blank or copied, gets a fresh 32-character hex id in format N,
                // with no hyphens. Submit inserts this id as the key.
                DataEntity.JyhxId = Guid.NewGuid().ToString("N");
                // The commodity list depends on ss_ym, so it is rebuilt only after ss_ym has its
                // final value in both branches.
                JHLBPropertyOpt("ss_ym");
            }

            //设置检查业务类的属性
            CheckOperation.SetProperty(dataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErrorEntity,
                TableName, KeyFiled, KeyValue, EntityName, _filedsInfo);
            // _isInital is true only while the entity, the date and the checker above are being
            // set up.
            _isInital = false;
        }

        /// <summary>
        /// 根据字段加载商品编号下拉框的数据源或检查报关单号
        /// </summary>
        /// <param name="jhlb"></param>
        private void JHLBPropertyOpt(string jhlb)
        {
            switch (jhlb)
            {
                case "ss_ym":
                    //开始加载商品编号的combox的数据源
                    DateTime ssym;
                    // ss_ym must be in "yyyyMM" format; if it can't be parsed, today's date is
                    // used, so the list still fills.
                    if (!DateTime.TryParseExact(DataEntity.ss_ym, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out ssym))
                    {
                        ssym = DateTime.Now.Date;
                    }
                    // Keeps the commodity codes valid on the parsed date, with both ends
                    // inclusive. A parsed ss_ym gives the first day of its month, so a code whose
                    // st_date falls later in that month is left out.
                    DataSourceCmcode = new ObservableCollection<Entities.CommodityCode>(GlobalSystemParam.CollectionCmcodeInfo.Where(x => x.st_date <= ssym && x.end_date >= ssym));

                    break;
                case "bgd_no":
                    // On lost focus the customs number check runs with flags (true, false); the
                    // full check in CheckAllValue uses (false, true).
                    CheckOperation.bgd_no_fv("bgd_no", true, false);
                    break;
            }
        }

        #endregion 初始化方法
        #region 重写基类方法

        /// <summary>
        /// 检查填写的值是否满足条件
        /// </summary>
        /// <returns></returns>
        protected override void CheckAllValue()
        {
            // Each run gets a new error entity and shares it with CheckOperation, so the checks
            // write into the object the view binds to and errors from earlier runs do not carry
            // over.
            ErrorEntity = new SCJyhxInfoErrorEntity();
            CheckOperation.errorEntity = ErrorEntity;

            // The remaining checks run only when CheckSh returns true.
            if (CheckOperation.CheckSh())
            {
                // The generic per-field check runs first, then the month, declaration-number and
                // customs-number rules.
                BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

                CheckOperation.CheckSbym("ss_ym");

                CheckOperation.msck_sb_dlzm_no_fv();//检查申报单后4位是否和实际获取的四位是否不同

                CheckOperation.CheckBgdAndDlzm();

                CheckOperation.bgd_no_fv("bgd_no", false, true);

                CheckOperation.CheckBgdAndDlzm();
            }
        }

        /// <summary>
        /// 提交并保存
        /// </summary>
        protected override void Submit()
        {
            bool saved = false;
            try
            {
                // Only the entity values named in tableColNamesSb go into the dictionary.
                Dictionary<string, object> submitData = GetDataDic(DataEntity, tableColNamesSb);
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    // In edit mode the key column is set to KeyValue and that row is updated.
                    submitData[KeyFiled] = KeyValue;
                    queryOperation.UpdateData(submitData, TableName, KeyFiled);
                }
                else
                {
                    // A new row is inserted under the JyhxId that Initial generated.
                    submitData.Add(KeyFiled, DataEntity.JyhxId);
                    queryOperation.InsertData(submitData, TableName);
                }

                saved = true;
                // KeyValue is empty here for a newly inserted record.
                CertificationCollectingViewModel.instance.RefreshCollection(DataEntity, KeyValue);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "《追溯加委贸易备案》提交并保存");
                // Only a failed write is passed on; once the record is written, a failed list
                // refresh is only logged, so the dialog does not offer to save it a second time.
                if (!saved) throw;
            }
        }
        #endregion
        #region 定义中继命令属性

        /// <summary>
        /// Lostfocus的命令
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // Each read of the property builds a new RelayCommand around the same handler.
                return new RelayCommand<ExCommandParameter>(LostFocusCommondExecute);
            }
        }

        /// <summary>
        /// Lostfocus命令执行的方法
        /// </summary>
        /// <param name="ecp"></param>
        private void LostFocusCommondExecute(ExCommandParameter ecp)
        {
            try
            {
                if (ecp.Sender is TextBox)
                {
                    TextBox textbox = (TextBox)ecp.Sender;
                    //申报序号补足4位
                    if (textbox.Name == "sb_no" && !string.IsNullOrWhiteSpace(textbox.Text))
                    {
                        // Pads the typed number to four digits, so "12" becomes "0012". Text of
                        // four or more characters is unchanged, and CheckValue below still
                        // receives the unpadded text.
                        DataEntity.sb_no = textbox.Text.PadLeft(4, '0');
                    }

                    //检查信息录入的值是否合法
                    if (CheckValue(textbox.Name, textbox.Text, false, null, false))
                    {
                        // Follow-up runs only when CheckValue accepts the field. For ss_ym it
                        // reloads the commodity list, for bgd_no it runs the customs number check,
                        // and for other names it does nothing.
                        JHLBPropertyOpt(textbox.Name);
                    }

                    // Formatting is skipped when the command is raised by a TextChanged event.
                    // textbox.Name serves as the key into _filedsInfo, so the box names must match
                    // field names.
                    if (ecp.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        SetFormatValue(DataEntity, textbox, _filedsInfo[textbox.Name]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged and not rethrown, so a failing lost-focus step does not
                // reach the view.
                CommonFunctions.WriteExceptionLog(ex, "冻结进出口货物退（免）税备案单LostFocus命令");
            }
        }
        #endregion

    }
}
