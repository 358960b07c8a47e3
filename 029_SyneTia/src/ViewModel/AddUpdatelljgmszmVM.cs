/*
 * Adds or edits one record of the ckts_sb_wmqyjljgmymszmsqb table from a WPF form. The constructor
 * loads the table's column names and the mapping from entity fields to database fields. Initial
 * then loads or creates DataEntity and hands it, both grids, the error entity and that mapping to
 * one CheckBizLogic instance. The record-wide and per-field checks then act on that shared state.
 * Submit turns the entity into a column dictionary, inserts or updates it, and asks
 * CertificationCollectingViewModel to refresh its list.
 */
using ElraDor.Interactivity;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Controls;
using SyneTiaBizLogic;
using CertificationEntities.SC;
using ETRIMP_BusinessLogic;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_Common;
using SyneTia.Model;

namespace SyneTia.ViewModel
{
    public class AddUpdatelljgmszmVM : AddUpdBaseVM
    {
        /// <summary>
        /// Filled once in the constructor and passed to GetDataDic on every Submit.
        /// </summary>
        private List<string> listColNames;

        private CertificationCollectingQuery certificationQueryBizLogic = new CertificationCollectingQuery();
        private ckts_sb_wmqyjljgmymszmsqb ent;

        /// <summary>
        /// Each run of Initial or CheckAllValue assigns a new instance, so errors from an earlier
        /// pass are not kept.
        /// </summary>
        private SCLljgmszmsqErrorEntiy errorEntity;

        /// <summary>
        /// One checker serves the whole form. Its checks take only field names, so SetProperty in
        /// Initial must run before any of them.
        /// </summary>
        CheckBizLogic clCheckBiz = new CheckBizLogic();
        CertificationCollectingBizLogic Biz = new CertificationCollectingBizLogic();

        //是否数据初始化
        public bool _isInital { get; set; }

        public bool isDeclare { get; set; }

        public ckts_sb_wmqyjljgmymszmsqb DataEntity
        {
            get { return ent; }
            set { ent = value; RaisePropertyChanged("DataEntity"); }
        }

        public SCLljgmszmsqErrorEntiy ErrorEntity
        {
            get { return errorEntity; }
            set { errorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }

        /// <summary>
        /// continueFields lists the fields that ResetDataEntiyValue receives when Initial reuses
        /// the previous record as the template for a new one.
        /// </summary>
        public AddUpdatelljgmszmVM()
        {
            this.TableName = "ckts_sb_wmqyjljgmymszmsqb";
            this.EntityName = "ckts_sb_wmqyjljgmymszmsqb";
            this.KeyFiled = "SB_ITEM_NO";

            //所有字段
            this.continueFields = new string[]
           {
               "ss_ym",
               "ss_no",
               "SBYM",
               "SB_YM","appr_time","sb_no",
               "lljg_cbdw_no","hgdjc_no","DATE_CREATED",
               "USER_NAME","DATE_UPDATED","LAST_MODIFY_USER_NAME",
               "DOUBLE_CHECK_TYPE","DOUBLE_CHECK_RESULT","DOUBLE_CHECK_REASON",
               "DONE_CODE",
               "DIC_CODE_QLJGLXA","DIC_CODE_TXLBA",
           };

            //获取表对应的列信息
            listColNames = certificationQueryBizLogic.GetTableColNames(this.TableName);

            ////获取实体对应字段和数据库对应字段的字典
            _filedsInfo = Biz.LoadEntitiesDictionary(this.EntityName, "CKTS_SB_WMQYJLJGMYMSZMSQB");
        }

        /// <summary>
        /// There are three paths. If KeyValue is set, that record is loaded for editing. If
        /// KeyValue is blank and LastKeyValue is set, the last record is loaded, the continueFields
        /// are reset and a new GUID is given. If both are blank, a new entity gets the current year
        /// and month as six digits in ss_ym and a new GUID.
        /// </summary>
        public override void Initial()
        {
            // Stays true from here until the checker is set up at the end of this method, which
            // marks the load window for any code that reads it.
            _isInital = true;
            this.ErrorEntity = new SCLljgmszmsqErrorEntiy();

            if (string.IsNullOrWhiteSpace(this.KeyValue))
            {
                if (this.DataEntity == null && !string.IsNullOrEmpty(this.LastKeyValue))
                {
                    // Only the first row of the query result is used. An empty result makes the
                    // list indexer throw.
                    this.DataEntity = certificationQueryBizLogic.QueryEntityByColum<ckts_sb_wmqyjljgmymszmsqb>(TableName, KeyFiled, this.LastKeyValue)[0];
                }

                if (this.DataEntity == null)
                {
                    this.DataEntity = new ckts_sb_wmqyjljgmymszmsqb();
                    this.DataEntity.ss_ym = DateTime.Now.ToString("yyyyMM");
                }
                else
                {
                    this.ResetDataEntiyValue(DataEntity, continueFields);
                }

                // This GUID becomes the key column value when Submit inserts the record.
                this.DataEntity.GUID = System.Guid.NewGuid().ToString();
            }
            else
            {
                //数据时修改状态
                this.DataEntity = certificationQueryBizLogic.QueryEntityByColum<ckts_sb_wmqyjljgmymszmsqb>(TableName, KeyFiled, KeyValue)[0];
            }

            //设置属性信息
            this.clCheckBiz.SetProperty(this.DataEntity, this.DataGridOneItemsSource, this.DataGridTwoItemsSource, ErrorEntity, this.TableName, this.KeyFiled, this.KeyValue, this.EntityName, _filedsInfo);

            _isInital = false;
        }

        protected override void CheckAllValue()
        {
            // The checker's errorEntity is pointed at the new instance so that its errors land in
            // the object the view binds to.
            this.ErrorEntity = new SCLljgmszmsqErrorEntiy();

            this.clCheckBiz.errorEntity = this.ErrorEntity;

            // If CheckSh returns false, none of the checks below run.
            if (!this.clCheckBiz.CheckSh())
            {
                return;
            }

            // The generic checks from the base class run before the field-specific checks below.
            this.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true);

            this.clCheckBiz.CheckSbym("ss_ym");
            this.clCheckBiz.CheckNo();
            this.clCheckBiz.dz_bh_fv("SBYM", false, true);
            this.clCheckBiz.lljg_hgdjc_no_no_fv("SBYM");
            this.clCheckBiz.lljg_hgdjc_no_no_fv("hgdjc_no");
            this.clCheckBiz.CheckUniqueByNo("hgdjc_no", false);
            this.clCheckBiz.CheckUniqueByNo("appr_time", true);
            this.clCheckBiz.lljg_hgdjc_no_no_fv("sb_no");
            this.clCheckBiz.CheckUniqueByNo("sb_no", false);
            //检测呈报单位
            this.clCheckBiz.CheckUniqueByNo("lljg_cbdw_no", false);
            this.clCheckBiz.dz_sb_item_no_fv("TRACE_CODE", false, true);

            // A barcode is created only when the first grid has no rows.
            if (this.DataGridOneItemsSource.Count == 0)
            {
                //创建条码
                this.clCheckBiz.qycode_save();
            }
        }

        /// <summary>
        /// 字段检测
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        private void FieldCheck(String fieldName, String fieldValue)
        {
            // Names not listed here do nothing. lljglx_code and hgdjc_ys_fs both trigger the same
            // lljg_jk_pri_fv check.
            switch (fieldName)
            {
                case "ss_no":
                    {
                        //检测唯一性
                        this.clCheckBiz.UnionSbNo();

                        break;
                    }
                case "SBYM":
                    {
                        //检测唯一性
                        this.clCheckBiz.dz_bh_fv("SBYM", true, false);

                        break;
                    }
                case "sb_no":
                    {
                        this.clCheckBiz.qycode_get();
                        break;
                    }
                case "TRACE_CODE":
                    {
                        this.clCheckBiz.dz_sb_item_no_fv("TRACE_CODE", true, false);
                        break;
                    }
                case "lljglx_code":
                    {
                        this.clCheckBiz.lljg_jk_pri_fv();
                        break;
                    }
                case "hgdjc_ys_fs":
                    {
                        this.clCheckBiz.lljg_jk_pri_fv();
                        break;
                    }
                case "DIC_CODE_JGLXA":
                    {
                        // ShowMessage is passed as a callback so that the checker can show a
                        // prompt to the user.
                        this.clCheckBiz.lljg_pre_amt(ShowMessage);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        private void ShowMessage(string message)
        {
            // A prompt box with only an OK button; null is passed as the owner.
            ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.提示, ETRIMP_MessageBoxButtons.确定);
        }

        /// <summary>
        /// 检测
        /// </summary>
        /// <param name="p"></param>
        private void OnTextBoxLostFocus(ExCommandParameter p)
        {
            try
            {
                // The text box's Name is used as the field name for every check and format lookup
                // below.
                TextBox tb = p.Sender as TextBox;
                if (tb != null)
                {
                    string ps = tb.Name;
                    string pt = tb.Text;

                    //不足4位时左补0
                    if (tb.Name.Equals("ss_no") && !string.IsNullOrWhiteSpace(tb.Text))
                    {
                        // The ss_no text is padded to four digits and written into sb_no. For
                        // example "12" becomes "0012", and text of four or more characters is left
                        // unchanged.
                        String str = tb.Text.PadLeft(4, '0');
                        DataEntity.sb_no = str;
                    }

                    //检测唯一性
                    if (this.CheckValue(ps, pt, false, null, false))
                    {
                        FieldCheck(tb.Name, tb.Text);
                    }

                    // Formatting runs only for TextChanged events. Other events that reach this
                    // command skip it.
                    if (p.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        //设置格式化数据
                        this.SetFormatValue(this.DataEntity, tb, _filedsInfo[tb.Name]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged here and not rethrown, so a failing check does not leave
                // the event handler.
                CommonFunctions.WriteExceptionLog(ex, "AddUpdatelljgmszmVM.OnTextBoxLostFocus");
            }
        }

        /// <summary>
        /// 数据保存
        /// </summary>
        protected override void Submit()
        {
            bool saved = false;
            try
            {
                // The column dictionary is built from DataEntity and the table's column list.
                Dictionary<string, object> dic = base.GetDataDic(this.DataEntity, listColNames);

                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    // On insert the key column takes the GUID made in Initial. Dictionary.Add
                    // throws if GetDataDic already returned the key column, and the catch below
                    // would then log it and pass it on.
                    dic.Add(this.KeyFiled, this.DataEntity.GUID);

                    certificationQueryBizLogic.InsertData(dic, this.TableName);
                }
                else
                {
                    // On update the indexer sets the key column to KeyValue whether or not
                    // GetDataDic already included it.
                    dic[this.KeyFiled] = this.KeyValue;

                    certificationQueryBizLogic.UpdateData(dic, this.TableName, this.KeyFiled);
                }

                saved = true;
                // The list view refreshes only after the insert or update returns without
                // throwing. On failure the exception is logged and passed on to the caller, and the
                // list is left as it was.
                CertificationCollectingViewModel.instance.RefreshCollection(this.DataEntity, this.KeyValue);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "AddUpdatelljgmszmVM.Submit");
                // Only a failed write is passed on; once the record is written, a failed list
                // refresh is only logged, so the dialog does not offer to save it a second time.
                if (!saved) throw;
            }
        }

        public ICommand LostFocusCommond
        {
            // Each read of this property returns a new RelayCommand bound to OnTextBoxLostFocus.
            get { return new RelayCommand<ExCommandParameter>(OnTextBoxLostFocus); }
        }
    }
}
