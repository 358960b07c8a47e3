/*
 * Backs a WPF form that adds or edits one tlhy_info row. The constructor fixes the table, entity
 * type and key column, and loads the column names, field metadata and the yslb code table. Initial
 * loads the row by KeyValue, or reuses the current or LastKeyValue row, or creates a blank one,
 * and gives each new row a fresh GUID key. While the user types, LostFocusCommond formats and
 * checks each TextBox and OnFieldChanged recomputes the dependent amounts and the yslb name.
 * CheckAllValue rebuilds ErroEntity from a full pass of checks, and Submit inserts or updates the
 * row, then refreshes the TaxableServicesViewModel list.
 */
using DetailEntities;
using DetailEntities.SC;
using ETRIMP_DetailCollectingApp.Model;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using DradaZo;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class AddUpdTlhyInfoViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Database column names of TableName, passed to GetDataDic in Submit.
        /// </summary>
        List<string> tableColNames = null;

        TorvoNix.DataBizLogic dataBiz = null;
        DradaZo.DetailCollectionBizLogic detailBiz = null;
        SpecialCodeTable _LDxzqhTable;

        //声明顶部的数据库实体，要与这里声明的类型要一致
        DetailEntities.SC.tlhy_info _DataEntity;
        //顶部数据错误验证实体，和顶部数据实体属性一一对应
        SCthly_infoIsErroEntity _ErroEntity;
        private DataTable jmsCodingTable;
        /// <summary>
        /// yslb code table whose "mbbm" column holds the codes and "mbmc" column the display names;
        /// SetYslbName and CheckCode both read it.
        /// </summary>
        private System.Data.DataTable tb_yslb;
        ObservableCollection<Entities.ExemptionMode> _BottomCollectionYslb;
        Entities.ExemptionMode _BottomCollectionSelectedItemYslb;
        DradaZo.DetailCollectionBizLogic T_Dal;
        /// <summary>
        /// 是否正在初始化
        /// </summary>
        public bool _isInital { get; set; } = false;

        /// <summary>
        /// 是否申报
        /// </summary>
        public bool isDeclare { get; set; } = false;

        //顶部的数据库实体
        public DetailEntities.SC.tlhy_info DataEntity
        {
            get { return _DataEntity; }
            set { _DataEntity = value; RaisePropertyChanged("DataEntity"); }
        }
        //顶部数据错误验证实体
        public SCthly_infoIsErroEntity ErroEntity
        {
            get { return _ErroEntity; }
            set { _ErroEntity = value; RaisePropertyChanged("ErroEntity"); }
        }

        //声明底部有效则类别数据集
        public ObservableCollection<Entities.ExemptionMode> BottomCollectionYslb
        {
            get { return _BottomCollectionYslb; }
            set { _BottomCollectionYslb = value; RaisePropertyChanged("BottomCollection_YSLB"); }
        }
        //底部有效则类别选择的某一行
        public Entities.ExemptionMode BottomCollectionSelectedItemYslb
        {
            get { return _BottomCollectionSelectedItemYslb; }
            // Choosing an item writes its code into yslb and looks its name up again. Clearing the
            // choice only blanks yslb_name and leaves the stored code as it is.
            set
            {
                _BottomCollectionSelectedItemYslb = value;
                if (BottomCollectionSelectedItemYslb != null)
                {
                    DataEntity.yslb = BottomCollectionSelectedItemYslb.code;
                    SetYslbName();
                }
                else
                {
                    DataEntity.yslb_name = string.Empty;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemYslb");
            }
        }

        

        public AddUpdTlhyInfoViewModel()
        {
            dataBiz = new TorvoNix.DataBizLogic();
            detailBiz = new DradaZo.DetailCollectionBizLogic();
            _LDxzqhTable = new SpecialCodeTable();
            T_Dal = new DradaZo.DetailCollectionBizLogic();

            // TableName, EntityName and KeyFiled are base-class settings that the column lookup,
            // the query in Initial and the insert or update in Submit all use.
            this.TableName = SCInfoConfigInfo.TD_SC_TLHY_INFO_TABLENAME;
            this.EntityName = "DetailEntities.SC.tlhy_info";
            this.KeyFiled = "tlhy_ID";

            tableColNames = dataBiz.GetTableColNames(TableName);
            DradaZo.DetailCollectionBizLogic fieldsBiz = new DradaZo.DetailCollectionBizLogic();
            // _filedsInfo is indexed by field name; the input handler looks fields up by
            // TextBox.Name.
            _filedsInfo = fieldsBiz.LoadEntitiesDictionary(EntityName, SCInfoConfigInfo.TNTlhyCodingtbl);
            jmsCodingTable =
                (DataTable)dataBiz.SelectFromTableName(SCInfoConfigInfo.TNJmsCodingtbl, "", "");

            tb_yslb = _LDxzqhTable.Get_yslb_mb().Tables[0];
            // The same yslb rows are converted into ExemptionMode items for the bottom selection
            // list.
            BottomCollectionYslb = new ObservableCollection<Entities.ExemptionMode>(dataBiz.DataTableToList<Entities.ExemptionMode>(tb_yslb));

            // These field names are handed to ResetDataEntiyValue when a new entry starts from an
            // existing row in Initial.
            continueFields = new string[] { "sbym", "swjgzzjgdm", "lxdh", "yslb", "sb_sj" };
        }

        public override void Initial()
        {
            // _isInital stays true for the whole load and is set back to false only at the end of
            // Initial.
            _isInital = true;
            ErroEntity = new ETRIMP_DetailCollectingApp.Model.SCthly_infoIsErroEntity();
            // With a KeyValue an existing row is edited. Without one, a new row is prepared: the
            // current DataEntity is reused if present, otherwise the row for LastKeyValue,
            // otherwise a blank entity.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity =
                    dataBiz.QueryEntityByColum<DetailEntities.SC.tlhy_info>(TableName, KeyFiled, KeyValue)[0];
            }
            else
            {
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity =
                        dataBiz.QueryEntityByColum<DetailEntities.SC.tlhy_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
                }
                if (DataEntity == null)
                {
                    DataEntity = new DetailEntities.SC.tlhy_info();
                    // A blank entity gets the current year and two-digit month as sb_ym, in yyyyMM
                    // form.
                    DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                // Every new row gets its own 32-digit hex GUID without hyphens, even when it was
                // seeded from an earlier row. Submit uses it as the key when inserting.
                DataEntity.tlhy_ID = Guid.NewGuid().ToString("N");
            }
            // The yslb name is recalculated on every load so that it matches the loaded or copied
            // code.
            SetYslbName();
            _isInital = false;
        }

        private void SetYslbName()
        {
            // The row's "mbbm" value is compared to yslb with object Equals. A null yslb or a code
            // that is not in the table matches no row, so the name is cleared below.
            EnumerableRowCollection<DataRow> rows = tb_yslb.AsEnumerable().Where(p => p["mbbm"].Equals(this.DataEntity.yslb));
            if (rows.Count() > 0)
            {
                // The display name is read from "mbmc", the name column of the matched code row,
                // the same name column that CheckCode is given.
                DataEntity.yslb_name = rows.First()["mbmc"].ToString();
                return;
            }
            DataEntity.yslb_name = string.Empty;
        }

        /// <summary>
        /// 校验方法
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh ErroEntity is made before the checks, so errors from an earlier pass are
            // dropped. The checks that follow all write into this one instance.
            ErroEntity = new ETRIMP_DetailCollectingApp.Model.SCthly_infoIsErroEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity, true, null);

            // The same CheckSbym routine runs once for "sbym" and once for "swjgzzjgdm", with the
            // field name as the only difference.
            detailBiz.CheckSbym("sbym", DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity,
                this._filedsInfo);
            detailBiz.CheckScShFlag(DataEntity, DataGridOneItemsSource, ErroEntity);
            detailBiz.CheckSbym("swjgzzjgdm", DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource,
                ErroEntity, this._filedsInfo);

            // Both amount groups are checked again here with the flag pair false, true. Field
            // edits in OnFieldChanged use true, false.
            detailBiz.CheckAndUnionTlhyqttlamt(SCInfoConfigInfo.TTotalMt, DataEntity, DataGridTwoItemsSource, false, true);
            detailBiz.CheckAndUnionTlhyykcamt(SCInfoConfigInfo.TSCOMt, DataEntity, DataGridTwoItemsSource, false, true);

            detailBiz.CheckCode(tb_yslb, "mbbm", "mbmc", DataEntity.yslb, "yslb", DataGridOneItemsSource, ErroEntity);
        }

        protected override void Submit()
        {
            Dictionary<string, object> data = null;
            try
            {
                // When isDeclare is false, sb_flag is forced to "0". When it is true, the entity's
                // existing sb_flag is saved unchanged.
                if (!isDeclare)
                {
                    DataEntity.sb_flag = "0";
                }
                data = base.GetDataDic(DataEntity, tableColNames);
                bool result = false;
                //提交新数据
                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    // Insert path: the key is added from the GUID that Initial generated, and
                    // success means InsertData reported more than zero rows.
                    data.Add(this.KeyFiled, this.DataEntity.tlhy_ID);
                    result = dataBiz.InsertData(data, this.TableName) > 0;
                }
                else
                {
                    // Update path: the key column is overwritten with KeyValue, so the update
                    // targets the row that was loaded even if the entity's own key differs.
                    data[this.KeyFiled] = this.KeyValue;
                    result = dataBiz.UpdateData(data, this.TableName, this.KeyFiled);
                }
                if (result)
                {
                    // The list is refreshed only after a successful save; an exception is logged
                    // and shown.
                    TaxableServicesViewModel.instance.RefreshCollection(DataEntity, this.KeyValue);
                }

            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "提交数据时出错!");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }

        #region onVerifyCommond和Commond公共实例
        public System.Windows.Input.ICommand LostFocusCommond
        {
            get
            {
                // Each read of the property builds a new RelayCommand. Any exception in the
                // handler is logged and not rethrown.
                return new RelayCommand<ExCommandParameter>(args =>
                    {
                        try
                        {
                            if (args.Sender is TextBox)
                            {
                                TextBox textBox = (TextBox)args.Sender;
                                System.Windows.Input.KeyEventArgs keyArgs = args.EventArgs as System.Windows.Input.KeyEventArgs;
                                // For the yslb box, key events other than Return are ignored, so
                                // that field is processed only on Enter or on a non-key event.
                                if (keyArgs != null && keyArgs.Key != System.Windows.Input.Key.Return && textBox.Name.Equals("yslb"))
                                {
                                    return;
                                }
                                // Text-change events skip formatting; other events format the
                                // value through the field's metadata before it is checked.
                                if (args.EventArgs.GetType() != typeof(TextChangedEventArgs))
                                {
                                    base.SetFormatValue(DataEntity, textBox, _filedsInfo[textBox.Name]);
                                }
                                if (textBox.Name.Equals("lxdh") && !string.IsNullOrWhiteSpace(textBox.Text))
                                {
                                    // A non-blank lxdh is copied into sb_no, left-padded with
                                    // zeros to four characters: "7" becomes "0007", while "12345"
                                    // stays as it is because PadLeft never truncates.
                                    DataEntity.sb_no = textBox.Text.PadLeft(4, '0');
                                }
                                // Dependent values are recalculated only when CheckValue accepts
                                // the field.
                                if (CheckValue(textBox.Name, textBox.Text, false, null, false))
                                {
                                    OnFieldChanged(textBox.Name, textBox.Text);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "处理输入数据时出错!");
                        }
                    });
            }
        }
        #endregion



        private void OnFieldChanged(string filedKey, string filedValue)
        {
            // A six-character sb_ym is copied into yf after an sbym edit.
            if (filedKey.Equals("sbym") && DataEntity.sb_ym.Length == 6)
            {
                DataEntity.yf = this.DataEntity.sb_ym;
            }

            // Each amount field triggers the recalculation of the group it belongs to. TTotalMt
            // belongs to both groups, so both are recalculated, while the other amount keys each
            // trigger one.
            if (filedKey == SCInfoConfigInfo.TLSMt)
            {
                detailBiz.CheckAndUnionTlhyqttlamt(SCInfoConfigInfo.TLSMt, DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (filedKey == SCInfoConfigInfo.TLCMt)
            {
                detailBiz.CheckAndUnionTlhyqttlamt(SCInfoConfigInfo.TLCMt, DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (filedKey == SCInfoConfigInfo.TTotalMt)
            {
                detailBiz.CheckAndUnionTlhyqttlamt(SCInfoConfigInfo.TTotalMt, DataEntity, DataGridTwoItemsSource, true, false);
                detailBiz.CheckAndUnionTlhyykcamt(SCInfoConfigInfo.TTotalMt, DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (filedKey == SCInfoConfigInfo.TCEMt)
            {
                detailBiz.CheckAndUnionTlhyykcamt(SCInfoConfigInfo.TCEMt, DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (filedKey == SCInfoConfigInfo.TSCOMt)
            {
                detailBiz.CheckAndUnionTlhyykcamt(SCInfoConfigInfo.TSCOMt, DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (filedKey == "yslb")
            {
                // Editing yslb directly refreshes its display name from the code table.
                SetYslbName();
            }
        }
    }
}
