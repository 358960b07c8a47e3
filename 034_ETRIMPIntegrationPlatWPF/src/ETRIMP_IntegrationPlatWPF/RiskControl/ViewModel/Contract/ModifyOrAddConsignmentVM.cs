/*
 * View model for a form that adds or edits one wtxy record. Initial loads the table's column
 * names, the ghs choices and either the stored row for KeyValue or a blank entity, and remembers
 * the loaded attachment name. Edits flow into DataEntity through bindings, the ghs selection and
 * the text box command. CheckAllValue fills ErrorEntity and DataGridOneItemsSource. Submit then
 * inserts or updates the row, deletes or uploads the attachment by comparing it with the
 * remembered name, and reports a copy of the saved entity through ChangedDatas and the
 * changed-data event.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using Entities;
using static Entities.PlatFormEntities.SystemInfoEntities;
using Entities.WM.RiskControlEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Contract
{
    /// <summary>
    /// 委托单位添加/修改VM
    /// </summary>
    public class ModifyOrAddConsignmentVM : RCAddUpdBaseViewModel
    {

        #region 字段和属性
        /// <summary>
        /// Set to true while Initial loads the entity and back to false when it finishes.
        /// </summary>
        private bool _isInitalFlag;
        /// <summary>
        /// 是否初始化
        /// </summary>
        public bool _isInital
        {
            get
            {
                return _isInitalFlag;
            }
            set
            {
                _isInitalFlag = value;
            }
        }

        private wtxy _dataEntity;
        /// <summary>
        /// 数据
        /// </summary>
        public wtxy DataEntity
        {
            get
            {
                return _dataEntity;
            }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        private wtxyIsErrorEntity _errorEntity;
        /// <summary>
        /// 错误验证实体
        /// </summary>
        public wtxyIsErrorEntity ErrorEntity
        {
            get
            {
                return _errorEntity;
            }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }
        private ObservableCollection<ghs> _ghsCollection;
        /// <summary>
        /// 入驻企业集合
        /// </summary>
        public ObservableCollection<ghs> GhsCollection
        {
            get
            {
                return _ghsCollection;
            }
            set
            {
                _ghsCollection = value;
                RaisePropertyChanged("GhsCollection");
            }
        }
        private ghs _ghsSelectedItem;
        /// <summary>
        /// 入驻企业选择项
        /// </summary>
        public ghs GhsSelectedItem
        {
            get
            {
                return _ghsSelectedItem;
            }
            set
            {
                _ghsSelectedItem = value;
                #region 选择入驻企业赋值对应信息
                // A non-null selection copies its four identifying fields into DataEntity, and
                // clearing the selection blanks them. DataEntity must already exist when this
                // setter runs.
                if (_ghsSelectedItem != null)
                {
                    DataEntity.ghs_id = value.ghs_id;
                    DataEntity.nsrdj_no = value.nsrdj_no;
                    DataEntity.nsrmc = value.nsrmc;
                    DataEntity.shxy_no = value.shxy_no;
                }
                else
                {
                    DataEntity.ghs_id = string.Empty;
                    DataEntity.nsrdj_no = string.Empty;
                    DataEntity.nsrmc = string.Empty;
                    DataEntity.shxy_no = string.Empty;
                }
                #endregion
                RaisePropertyChanged("GhsSelectedItem");
            }
        }
        #endregion

        public ICommand LostFocusCommond
        {
            get
            {
                // A new command instance is built each time the property is read.
                return new RelayCommand<ExCommandParameter>(
                 p =>
                 {
                     var textBox = p.Sender as TextBox;
                     if (textBox == null)
                     {
                         return;
                     }
                     if (p.EventArgs is KeyEventArgs)
                     {
                         KeyEventArgs args = p.EventArgs as KeyEventArgs;
                         // On key events, the txtWtxy_no box is checked only when Return is
                         // pressed. Other boxes are checked on every key event.
                         if (args.Key != Key.Return && textBox.Name.Equals("txtWtxy_no"))
                         {
                             return;
                         }
                     }
                     // The trimmed text is validated first, and only a passing value goes on to
                     // CheckForNameYear.
                     if (CheckValue(textBox.Name, textBox.Text.Trim(), false, null, false))
                     {
                         CheckForNameYear(textBox.Name, textBox.Text.Trim());//检查票据号和年份
                     }
                     if (p.EventArgs.GetType() == typeof(TextChangedEventArgs))
                     {
                         // Only text-changed events reformat the bound value. The text box name is
                         // the key into _filedsInfo, so the control's name must match a field
                         // entry.
                         SetFormatValue(DataEntity, textBox, _filedsInfo[textBox.Name]);
                     }
                 });
            }
        }

        /// <summary>
        /// 初始化值
        /// </summary>
        public override void Initial()
        {
            // Column names are loaded first because Submit builds its data dictionary from them.
            listColNames = _bizLogic.GetTableColNames(this.TableName);
            _isInital = true;
            ErrorEntity = new wtxyIsErrorEntity();
            this.InitialCombox();
            if (!string.IsNullOrWhiteSpace(this.KeyValue))
            {
                // In edit mode the first row matching KeyFiled = KeyValue becomes the entity being
                // edited.
                DataEntity = _bizLogic.QueryEntityByColum<Entities.WM.RiskControlEntities.wtxy>(this.TableName, this.KeyFiled, this.KeyValue)[0];
            }
            else
            {
                if (DataEntity == null)
                {
                    DataEntity = new Entities.WM.RiskControlEntities.wtxy();
                    // A new record starts with yf_mc taken from the system information's Cpname.
                    DataEntity.yf_mc = SysInformation.SysInfo.Cpname;
                }
                else
                {
                    // With no key and an existing entity, the form is reused for another add, and
                    // ResetDataEntiyValue is given continueFields.
                    ResetDataEntiyValue(this.DataEntity, continueFields);
                }
            }
            // The attachment name at load time is kept, with null turned into "", so
            // DeleteAndReUploadFile can tell whether the user removed or replaced the file.
            SrcFjName = (DataEntity.fj_name == null ? "" : DataEntity.fj_name);
            _isInital = false;
        }

        /// <summary>
        /// 初始化下拉框数据源
        /// </summary>
        public void InitialCombox()
        {
            string sql = "";
            // Only the CommbinedEx declare system type gets a query. Every other type leaves
            // GhsCollection empty.
            switch (GlobalSystemParam.CurrentSBVersionType)
            {
                case CommonEnum.DeclareSystemType.CommbinedEx:
                    {
                        sql = "SELECT  spb.* from spb_ghs spb where spb.ghs_id in (SELECT spb_ghs.ghs_id FROM spb_ghs LEFT JOIN ets_sb_wtxy on spb_ghs.ghs_id=ets_sb_wtxy.ghs_id WHERE State='-1')";
                        break;
                    }
                default:
                    sql = "";
                    break;
            }
            // a hidden query read as "" lists no supplier
            GhsCollection = new ObservableCollection<ghs>(sql == "" ? new List<ghs>() : _bizLogic.QueryData<Entities.WM.RiskControlEntities.ghs>(sql));
        }

        #region 数据保存
        /// <summary>
        /// 提交数据
        /// </summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> pDictionary = base.GetDataDic(DataEntity, listColNames);
                // The key is captured before any insert, so the event reports the pre-save key,
                // which is empty for a new record.
                string okValue = this.KeyValue;
                pDictionary.Add("ghs_id", DataEntity.ghs_id);
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // A new record gets a GUID key on both the entity and the dictionary. After
                    // the insert, KeyValue takes that key, so a second Submit updates the same row
                    // instead of inserting again.
                    string newKeyValue = Guid.NewGuid().ToString();
                    DataEntity.SetPrimaryKeyValue(newKeyValue);
                    pDictionary.Add(KeyFiled, newKeyValue);
                    _bizLogic.InsertData(pDictionary, TableName);
                    KeyValue = newKeyValue;
                }
                else
                {
                    // The indexer overwrites any key value already in the dictionary with the key
                    // being edited.
                    pDictionary[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(pDictionary, TableName, KeyFiled);
                }
                // Attachment work runs only after the row write succeeds. If it throws, the row is
                // already saved, but the changed-data event is not raised.
                DeleteAndReUploadFile();
                // Listeners get a copy of DataEntity, so later edits on the form do not alter the
                // recorded item.
                wtxy pWtxy = CommonFunctions.GetCopyObject<wtxy>(DataEntity);
                base.ChangedDatas.Add(pWtxy);
                this.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(pWtxy, okValue));
            }
            catch (Exception ex)
            {
                // Any failure in insert, update or attachment handling is logged here and
                // rethrown, so the caller sees the error.
                CommonFunctions.WriteExceptionLog(ex, "提交委托单位信息");
                throw;
            }
        }
        #endregion

        #region 检查所有的值
        /// <summary>
        /// 检查所有的值
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh error entity clears the flags left by the previous check.
            ErrorEntity = new wtxyIsErrorEntity();
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true);

            // A duplicate is reported only when the first row with the same wtxy_no has a
            // different id. For example, editing row X without changing wtxy_no finds X itself, so
            // no error is raised. A new record has an empty KeyValue, so any match is flagged.
            IList<wtxy> dataList = _bizLogic.QueryEntityByColum<Entities.WM.RiskControlEntities.wtxy>(this.TableName, "wtxy_no", DataEntity.wtxy_no);
            if (dataList.Count > 0)
            {
                //更新时数据原始行不算重复
                if (!dataList[0].wtxy_id.Equals(this.KeyValue))
                {
                    DataGridOneItemsSource.Add("[统一代码]重复，请修改");
                    ErrorEntity.wtxy_no = true;
                }
            }

            if (!string.IsNullOrEmpty(DataEntity.sqlxrsfzh))
            {
                // Lengths of 15 and 18 both pass.
                if (DataEntity.sqlxrsfzh.Length != 15 && DataEntity.sqlxrsfzh.Length != 18)
                {
                    DataGridOneItemsSource.Add("[委托方法定代表人身份证号码]长度应该是18位");
                    ErrorEntity.sqlxrsfzh = true;
                }
            }


            if (!string.IsNullOrEmpty(DataEntity.yjdz))
            {
                if (!CommonFunctions.IsEmail(DataEntity.yjdz))
                {
                    dataGridOneItemsSource.Add("[邮箱地址]不规范");
                    ErrorEntity.yjdz = true;
                }

            }


            // Type and size are checked only when fj_name names a file that exists on disk.
            if (!string.IsNullOrEmpty(DataEntity.fj_name) && File.Exists(DataEntity.fj_name))
            {
                // The extension is lowercased, so ".PDF" also passes.
                string extension = Path.GetExtension(DataEntity.fj_name).ToLower();
                if (!".pdf".Equals(extension))
                {
                    DataGridOneItemsSource.Add("您上传的附件只能是PDF格式");
                    ErrorEntity.fj_name = true;
                }
                else if (CommonFunctions.GetFileSize(DataEntity.fj_name) > GlobalSystemParam.FjMaxSize)
                {
                    // The limit is shown in megabytes. For example, a FjMaxSize of 5242880
                    // displays as 5.
                    DataGridOneItemsSource.Add("您上传的附件超过允许文件大小" + GlobalSystemParam.FjMaxSize / 1024 / 1024 + "M");
                    ErrorEntity.fj_name = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// 设置附件路径
        /// </summary>
        protected override void SetFilePath()
        {
            // FjPath is copied into the entity so that validation and DeleteAndReUploadFile see
            // the chosen file.
            DataEntity.fj_name = FjPath;
        }
        #region 删除原附件或上传新附件
        private void DeleteAndReUploadFile()
        {
            // If an attachment existed at load and fj_name is now empty, it is deleted and nothing
            // is uploaded. If fj_name is non-empty and differs from the loaded name, the new file
            // is uploaded. An unchanged name does nothing.
            if (!string.IsNullOrEmpty(SrcFjName) && string.IsNullOrEmpty(DataEntity.fj_name))//用户删除原附件
            {
                DeleteFj(FjType.ghs_wtxy_fj);
                return;
            }
            if (!string.IsNullOrEmpty(DataEntity.fj_name) && !SrcFjName.Equals(DataEntity.fj_name))
            {
                UploadFj(FjType.ghs_wtxy_fj); //调用上传附件方法
            }
        }
        #endregion

        /// <summary>
        /// 检查票据描述
        /// </summary>
        private void CheckForNameYear(string filedName, string value)
        {

        }
    }
}
