/*
 * A form view model for adding or editing one gxht_cpqd row, with a supplier product picker whose
 * choice fills in the name and spec fields. Initial loads the field map and column names, then
 * picks the entity to edit: queried by KeyValue, newly created, or reset. It then fills the picker
 * from ghs_cpxx rows for ghs_id. Submit turns the bound entity into a column dictionary and
 * updates or inserts it. It then sends a copy out through ChangedDatas and the change event. The
 * lost-focus command checks each text box and recomputes je whenever pri or qnt changes.
 */
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;   
using System.Windows.Controls;
using System.Windows.Input;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Contract
{
    /// <summary>
    /// 商品资料新增修改简单的Demo介绍
    /// 1.所有的UI上的控件都需要绑定到准备好的ModifyOrAddProductInfoVM上的属性
    /// 2.初始化调用Initial()方法
    /// 3.在Initial方法中需要初始化UI控件是下拉选择框的源
    /// 4.Submit()和CheckAllValue()一般都不需要修改
    /// 5.根据每个界面想要的做出相应的判断逻辑
    /// </summary>
    public class ModifyOrAddProductInfoVM : RCAddUpdBaseViewModel
    {
        //单一数据对象数据源
        private gxht_cpqd _DataEntity;
        //上面对象的错误验证
        private gxht_cpqdIsErrorEntity _ErrorEntity;
        /// <summary>
        /// Backing field for CmnameColumnName; the code shown only stores it and raises its change
        /// notice.
        /// </summary>
        private string _CmnameColumnName;

        //供货商ID
        public string ghs_id;

        //下拉选择數據
        private ObservableCollection<ghs_cpxx> _Ghs_cpxxCollection;

   
        //下拉选中数据
        private ghs_cpxx _Ghs_cpxxSelectedItem;

        //是否是初始化
        public bool _isInital { get; set; }

        public gxht_cpqd DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        public gxht_cpqdIsErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set
            {
                _ErrorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        public string CmnameColumnName
        {
            get { return _CmnameColumnName; }
            set
            {
                _CmnameColumnName = value;
                RaisePropertyChanged("CmnameColumnName");
            }
        }

        public ObservableCollection<ghs_cpxx> Ghs_cpxxCollection
        {
            get { return _Ghs_cpxxCollection; }
            set
            {
                _Ghs_cpxxCollection = value;
                RaisePropertyChanged("Ghs_cpxxCollection");
            }
        }

        /// <summary>
        /// Writes through to DataEntity, so DataEntity must be set before the view assigns a
        /// selection.
        /// </summary>
        public ghs_cpxx Ghs_cpxxSelectedItem
        {
            get { return _Ghs_cpxxSelectedItem; }
            set
            {
                _Ghs_cpxxSelectedItem = value;

                //选中商品后带出名称和规格
                if (_Ghs_cpxxSelectedItem != null)
                {
                    DataEntity.cmname = value.cgname;
                    DataEntity.ggxh = value.ggxh;
                }
                else
                {
                    // Clearing the selection empties only cmname; ggxh keeps the spec of the last
                    // picked product.
                    DataEntity.cmname = string.Empty;
                }

                RaisePropertyChanged("Ghs_cpxxSelectedItem");
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {
            //拿到
            _filedsInfo =_bizLogic.LoadEntitiesDictionary(EntityName,"Name");

            //获取列对应中文
            listColNames =  _bizLogic.GetTableColNames(TableName);

            // Stays true from here until InitialCombox has finished.
            _isInital = true;

            //所有错误验证类都都没有数据 RCGoodsInfoIsErrorEntity里的属性都是验证字段
            ErrorEntity = new gxht_cpqdIsErrorEntity();

            //如果KeyValue有数据说明是修改，修改的话需要查询出数据
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                //查询出一条单一数据
                DataEntity = _bizLogic.QueryEntityByColum<gxht_cpqd>(TableName, KeyFiled, KeyValue)[0];
            }
            else if (DataEntity == null)
            {
                // Reached only when there is no key and no entity yet; an entity kept from earlier
                // use goes to the reset branch instead, which keeps the continueFields values.
                DataEntity = new gxht_cpqd();
            }
            else
            {
                //添加默认值
                ResetDataEntiyValue(DataEntity, continueFields);
            }

            //初始化项目级联
            InitialCombox();

            _isInital = false;
        }


        /// <summary>
        /// 初始化级联数据源
        /// </summary>
        public void InitialCombox()
        {
            // With no supplier id the picker is left as it was, and no query is run.
            if (string.IsNullOrWhiteSpace(ghs_id))
                return;

            // The id is pasted into the SQL text, so any character other than a letter, digit or
            // hyphen stops the load: "a1-b2" passes, "a1'b" returns.
            if (ghs_id.Any(ch => !char.IsLetterOrDigit(ch) && ch != '-'))
                return;

            string where = string.Empty;

            // Only the gxht_cpqd table goes on to the query; any other TableName returns before
            // any SQL is built.
            switch (TableName)
            {
                case "gxht_cpqd":
                    break;
                default:
                    return;
            }

            // where is empty here, so the text reads "... del = 0 AND gxht_gysxx_id = '<id>' ORDER
            // BY cgname"; s[0] ends with AND, so s[2] must always follow it.
            string[] s = new string[5];
            s[0] = "SELECT * FROM dbo.ghs_cpxx WHERE dbo.ghs_cpxx.del = 0 AND  ";
            s[1] = where;
            s[2] = " dbo.ghs_cpxx.gxht_gysxx_id = '";
            s[3] = ghs_id;
            s[4] = @"' ORDER BY dbo.ghs_cpxx.cgname ASC";

            string sql = String.Concat(s);

            // Replaces the whole collection rather than adding items, so the setter's change
            // notice makes the combo box rebind.
            Ghs_cpxxCollection = new ObservableCollection<ghs_cpxx>(_bizLogic.QueryData<ghs_cpxx>(sql));
        }

        /// <summary>
        /// 提交数据  一般情况这个方法不需要更该 可以在编辑域中的属性更改
        /// </summary>
        protected override void  Submit()
        {
            // Any failure is written to the exception log and swallowed. In that case nothing is
            // added to ChangedDatas and no event is raised.
            try
            {  
                //将UI上编辑的非空数据添加到字典，统一处理
                var dic = GetDataDic(DataEntity, listColNames);

                // Captured before the insert branch overwrites KeyValue, so the event carries the
                // old key for an edit and the original empty value for a new row.
                string changedKeyValue = KeyValue;

                //如果KeyValue里有数据，说明是修改， 否则是添加
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    dic[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(dic, TableName, KeyFiled);
                }
                else
                {
                    // Format "N" gives 32 hex digits with no hyphens.
                    KeyValue = Guid.NewGuid().ToString("N");

                    // Stamps the new key on the entity so the copy sent out below carries it too.
                    DataEntity.SetPrimaryKeyValue(KeyValue);

                    dic.Add(KeyFiled, KeyValue);
                    dic.Add(ParentIDKey, ParentIDValue);                           

                    _bizLogic.InsertData(dic,TableName);
                }

                // A copy is sent out, so later edits to DataEntity on this form do not change the
                // item held in ChangedDatas.
                var newEntity = CommonFunctions.GetCopyObject<gxht_cpqd>(DataEntity);

                ChangedDatas.Add(newEntity);

                //添写完数据之后需要将数据传出
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(newEntity, changedKeyValue));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "");
            }
        }

        /// <summary>
        /// 验证所有数据
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh error object drops the flags from the last check before every field is
            // checked again.
            ErrorEntity = new gxht_cpqdIsErrorEntity();

            //Entity中字段的都不能为空
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);
        }

        //后面作为编辑域上做删除，修改等等操作
        #region Command

        //失去焦点之后进行数据验证   编辑域不需要做承压以及大额验证（可能需要做合计验证） 
        public ICommand LostFocusCommond
        {
            get
            {
                // A new command is built on each read of the property.
                return new RelayCommand<ExCommandParameter>((p) =>
                {                
                    TextBox textBox = null;

                    // Only events from a TextBox are handled; any other sender ends the command.
                    if (p.Sender is TextBox)
                        textBox = (TextBox)p.Sender;
                    else
                        return;

                    //编辑域后面还可以做必填，长度，小于0等等验证
                    if (p.EventArgs is KeyEventArgs)
                    {
                        KeyEventArgs arg = p.EventArgs as KeyEventArgs;

                        // For key events on the je box, only Enter goes on; keys in other boxes
                        // always go on.
                        if (arg.Key != Key.Enter && textBox.Name.Equals("je"))
                            return;
                    }

                    // Recalculation runs only when the field's value passes CheckValue.
                    if (CheckValue(textBox.Name, textBox.Text.Trim(), false, null, false))
                    {
                        TextProp_TextChanged(textBox.Name, textBox.Text.Trim());
                    }

                    // An exact type match, so only TextChangedEventArgs triggers formatting. The
                    // box name is the lookup key into the field map, so Initial must have run
                    // first.
                    if (p.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        SetFormatValue(DataEntity, textBox, _filedsInfo[textBox.Name]);
                    }
                });
            }
        }

        private void TextProp_TextChanged(string colName, string value)
        {
            if (colName.Equals("pri") || colName.Equals("qnt"))
            {
                // Amount is quantity times price, rounded to 2 places with halves rounded away
                // from zero; for example, qnt 3 and pri 1.125 give 3.375, which becomes 3.38.
                DataEntity.je = Math.Round(DataEntity.qnt * DataEntity.pri, 2, MidpointRounding.AwayFromZero);
            }
        }
        #endregion
    }
}
