/*
 * Backs an add/update form for tshzb_info records on top of AddUpdBaseVM. The constructor fixes
 * the table, entity and key names, lists the fields carried over between consecutive entries, and
 * loads a flag, the table's column names and a field-info dictionary. Initial then chooses the
 * record: for an update it loads the one at KeyValue; for an add it reuses the one at LastKeyValue
 * with its carry-over fields reset, or else starts a new one. CheckAllValue re-runs full
 * validation into a fresh error model. LostFocusCommond routes TextBox events through formatting
 * and a per-field check before ComboBoxChanged.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.Helper;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using DetailEntities.WM;
using ElraDor.WPFWindow;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class AddUpdTshzbInfoViewModel : AddUpdBaseVM
    {
        #region 数据库字段列表
        private List<string> DatabaseCulumns;
        #endregion
        #region 是否修改物资编码
        private bool IsModeWzbm = false;
        #endregion

        #region 逻辑处理类
        private DataBizLogic dbLogic = new DataBizLogic();
        #endregion 逻辑处理类
        #region 初始化标识
        public bool _isInital
        {
            get;
            set;
        }
        #endregion
        #region 森报调度的标识
        public bool isDeclare
        {
            get;
            set;
        }
        #endregion
        #region 主键实体
        DetailCollectionBizLogic DCBLLOC = new DetailCollectionBizLogic();
        #endregion
        #region 编辑设备的实体
        private tshzb_info _dataEntity;
        public tshzb_info DataEntity
        {
            get
            {
                return _dataEntity;
            }
            set
            {
                _dataEntity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }
        #endregion

        #region 错误提示模型
        private WMCmdyInfoIsErrorEntity _erroEntity;
        public WMCmdyInfoIsErrorEntity ErroEntity
        {
            get
            {
                return _erroEntity;
            }
            set
            {
                _erroEntity = value;

                this.RaisePropertyChanged("ErroEntity");
            }
        }
        #endregion
        private DetailCollectionBizLogic detailLogic = new DetailCollectionBizLogic();
        #region 构造方法
        public AddUpdTshzbInfoViewModel()
        {
            TableName = "tshzb_info";
            EntityName = "detailentities.wm.TSHZB_INFO";
            // The key column name is read from a blank entity, so it follows whatever tshzb_info
            // declares as its primary key.
            KeyFiled = new tshzb_info().GetPrimaryKeyName();

            //需要连续输入的字段:森类名称,大类名称,中类名称,小类名称,型号,生产厂家,物资编码,技术参数,计量单位

            continueFields = new string[] { "zblx", "dllx", "zllx", "xllx", "wzbm", "ggxh", "ccsccjmch", "jzjldw", "ccjs" };
            IsAllEnabled = true;
            ErroEntity = new WMCmdyInfoIsErrorEntity();
            IsModeWzbm = dbLogic.GetSBcmcodeFlag();
            DatabaseCulumns = dbLogic.GetTableColNames(TableName);
            DetailCollectionBizLogic dcLogic = new DetailCollectionBizLogic();
            // LostFocus looks this dictionary up by TextBox Name, so each TextBox that raises
            // TextChanged must be named after a key here; otherwise the lookup throws and the
            // exception is only logged.
            _filedsInfo = dcLogic.LoadEntitiesDictionary(EntityName, "添加");
        }

        #endregion
        #region ViewModel的界面控件绑定的方法集合
        public override void Initial()
        {
            // The flag is true only while DataEntity is being chosen in this call.
            _isInital = true;
            // On the update path the query result is indexed at [0], so a key with no row throws
            // instead of falling back to a new record.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                //更新
                DataEntity = dbLogic.QueryEntityByColum<tshzb_info>(TableName, KeyFiled, KeyValue)[0];
            }
            else
            {
                //新增
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    // Only runs when DataEntity is still null, so a view model that already holds
                    // an entity keeps it.
                    DataEntity = dbLogic.QueryEntityByColum<tshzb_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
                }
                if (DataEntity == null)
                {
                    DataEntity = new tshzb_info();
                    // The period is stamped as six digits, year then month, from the local clock.
                    DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
                }
                else
                {
                    //重置联动属性的值
                    this.ResetDataEntiyValue(DataEntity, continueFields);
                }
            }
            _isInital = false;
        }

        protected override void Submit()
        {
        }

        protected override void CheckAllValue()
        {
            // Both grids and the error model are replaced before the base check, so results from
            // an earlier check don't mix with the new ones.
            DataGridOneItemsSource.Clear();
            DataGridTwoItemsSource.Clear();
            ErroEntity = new WMCmdyInfoIsErrorEntity();
            BaseAllFiledCheck(this.DataEntity, true, ErroEntity, false, null);
        }

        #endregion

        #region 设备大类、装备类别、调剂来源、资金来源的下拉菜单联动
        private void ComboBoxChanged(string name, string value)
        {
        }

        #endregion



        #region 处理输入框的一些逻辑（通用）
        public ICommand LostFocusCommond
        {
            get
            {
                // A new RelayCommand is built on every read of the property.
                return new RelayCommand<ExCommandParameter>(LostFocus);
            }
        }

        private void LostFocus(ExCommandParameter parameter)
        {
            try
            {
                if (parameter.Sender is TextBox)
                {
                    TextBox txtbox = (TextBox)parameter.Sender;
                    bool isEnter = false;
                    if (parameter.EventArgs is KeyEventArgs)
                    {
                        KeyEventArgs k = parameter.EventArgs as KeyEventArgs;
                        if (k.Key == Key.Return)
                        {
                            isEnter = true;
                        }
                    }
                    // The sbdlxcb box is handled only on the Return key; a TextChanged event or
                    // any other key on it leaves here with nothing formatted or checked.
                    if (!isEnter && txtbox.Name.Equals("sbdlxcb"))
                    {
                        return;
                    }
                    // The exact type is compared, so formatting runs only for a
                    // TextChangedEventArgs itself and not for a subclass.
                    if (parameter.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        SetFormatValue(DataEntity, txtbox, _filedsInfo[txtbox.Name]);
                    }
                    // ComboBoxChanged is reached only when CheckValue accepts the current text.
                    if (CheckValue(txtbox.Name, txtbox.Text, false, null, false))
                    {
                        ComboBoxChanged(txtbox.Name, txtbox.Text);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the UI event never fails.
                CommonFunctions.WriteExceptionLog(ex, "AddUpdTSHZBInfoViewModel->LostFocus");
            }
        }
        #endregion
    }
}
