/*
 * Starts the desktop application only after a global parameter check on the command-line arguments
 * passes, and otherwise shows a warning naming the system. It also holds the view model for the
 * currency type add/edit window. Initial must run first: it loads the table's column names that
 * Submit later uses, and it either loads the record for KeyValue or prepares a new one.
 * CheckAllValue fills ErrorEntity from the field checks and a duplicate-bicode lookup. Submit then
 * updates or inserts the row and reports a copy of the entity through ChangedDatas and the
 * changed-data event.
 */
using System;
using DradaZo;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using ResourceHost;
namespace StartupLauncher
{
    internal class StartupProgram
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // If the check fails, the method returns after the message box, so the application
            // object is never created.
            if (!new SysLogic().CheckGlobleParam(args))
            {
                ETRIMP_MessageBoxWPF.Show(null, string.Format(ResourceHost.ResourceStrings.GetString(480), GlobalSystemParam.SysName), ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.确定);
                return;
            }
            // InitializeComponent has to run before Run so that the application's resources and
            // startup settings are loaded.
            NorsaRen.App app = new NorsaRen.App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
namespace NorsaRen.ViewModel
{
    using System;
    using System.Text;
    using System.Collections.Generic;
    using System.Windows;
    using ElraDor;
    using ElraDor.Helper;
    using ElraDor.WPFWindow;
    using ETRIMP_Common;
    using Entities;
    using ETRIMP_BusinessLogic;
    using DradaZo;
    using NorsaRen.Model;
    using ResourceHost;

    /// <summary>
    /// Modify Entity 视图对应的ViewModel
    /// </summary>   
    public class ModifyOrAddCurrencyTypeVM : AddUpdBaseVM
    {
        /// <summary>
        ///  Colns 取得业务逻辑对象
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic = new RiskControlBizLogic();

        /// <summary>
        /// 调用业务逻辑层对象
        /// </summary>
        protected readonly PlatformProcessing _platformLogic = new PlatformProcessing();

        /// <summary>
        /// 表中字段名列表
        /// </summary>
        protected List<string> listColNames;

        /// <summary>
        /// 是否正在初始化
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// 币种类型
        /// </summary>
        CurrencyType _dataEntity;
        public CurrencyType DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged(GetResourceString(512));
            }
        }
 
        /// <summary>
        /// 错误对象
        /// </summary>
        CurrencyTypeErrorEntity _errorEntity;
        public CurrencyTypeErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged(GetResourceString(536));
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ModifyOrAddCurrencyTypeVM()
        {
            // Sets the table, entity and key field names here, because Initial, Submit and
            // CheckAllValue all read them.
            TableName = GetResourceString(562);
            EntityName = GetResourceString(592);
            KeyFiled = GetResourceString(140);
            _filedsInfo = _platformLogic.LoadEntitiesDictionary(EntityName, GetResourceString(620), GetResourceString(646));
        }

        #region Methods

        /// <summary>
        /// 初始化编辑窗口
        /// </summary>
        public override void Initial()
        {
            listColNames = _bizLogic.GetTableColNames(TableName);
            // The flag stays true while the entity is loaded or reset, and goes back to false at
            // the end of the method.
            _isInital = true;
            ErrorEntity = new CurrencyTypeErrorEntity();
            // A non-blank KeyValue means edit mode. The key has to match at least one row, and
            // only the first match is used.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity = _bizLogic.QueryEntityByColum<CurrencyType>(TableName, KeyFiled, KeyValue)[0];
            }
            else
            {
                if (DataEntity == null)
                {
                    DataEntity = new CurrencyType();
                }
                else
                {
                    // In add mode, if an entity is already present, it is reset through
                    // continueFields instead of being replaced with a new one.
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                DataEntity.flag = GetResourceString(654);
            }
            _isInital = false;
        }

        /// <summary>
        /// 业务操作
        /// </summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dic = base.GetDataDic(DataEntity, listColNames);
                // The key is saved before the insert branch changes it. Listeners therefore get an
                // empty original key for a new record and the old key for an update.
                string originalKeyValue = KeyValue;
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    dic[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(dic, TableName, KeyFiled);
                }
                else
                {
                    // A new record gets a fresh GUID key. That key is stored on both the entity
                    // and the column dictionary before the insert.
                    KeyValue = Guid.NewGuid().ToString(GetResourceString(660));
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                    dic.Add(KeyFiled, KeyValue);
                    _bizLogic.InsertData(dic, TableName);
                }
                // The copy is recorded only when the update or insert returns normally.
                CurrencyType copyCurrencyType = CommonFunctions.GetCopyObject<CurrencyType>(DataEntity);
                base.ChangedDatas.Add(copyCurrencyType);
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(copyCurrencyType, originalKeyValue));
            }
            catch (Exception err)
            {
                // Any failure is logged and not rethrown, so nothing is added to ChangedDatas and
                // no event is raised.
                CommonFunctions.WriteExceptionLog(err, GetResourceString(666));
            }
        }

        /// <summary>
        /// 检查所有输入项
        /// </summary>
        protected override void CheckAllValue()
        {
            ErrorEntity = new CurrencyTypeErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, null);
            // Single quotes are doubled, so O'Ren becomes O''Ren, before the value is joined into
            // the query condition text. A null bicode becomes empty.
            string bicode = (DataEntity.bicode ?? string.Empty).Replace("'", "''");
            string conditionCBP = GetResourceString(676) + bicode + GetResourceString(768);
            IList<CurrencyType> list = _bizLogic.QueryData<CurrencyType>(conditionCBP);
            // A matching row with a different bicode_ID counts as a duplicate. In add mode
            // KeyValue is empty, so any match is a duplicate. Only the first returned row is
            // compared.
            if (list.Count > 0 && !list[0].bicode_ID.Equals(KeyValue))
            {
                dataGridOneItemsSource.Add(GetResourceString(774));
                ErrorEntity.bicode = true;
            }
        }
        #endregion

        private static string GetResourceString(int id)
        {
            return ResourceStrings.GetString(id);
        }
    }
}
