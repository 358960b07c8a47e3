/*
 * View model for the add or edit user dialog. Initial loads field metadata and the table's column
 * names. It then reads the user_info row whose key equals KeyValue, or prepares an entity for a
 * new user. Submit turns DataEntity into a column dictionary. It updates when KeyValue is set and
 * otherwise inserts under a new GUID key. Database reads and writes switch the data layer to the
 * server database and back to the company database afterwards, and _isInital is true only while
 * Initial loads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Entities;
using EvmeBex;
using ElraDor.WPFWindow;
using System.Windows.Controls;
using System.Windows;
using System.Data.Common;
using ElraDor.Model;
using ETRIMP_Common;
using MahApps.Metro.Controls;
using ETRIMP_BusinessLogic;
using Microsoft.Win32;

namespace ElraDor.Server.ViewModels
{
    /// <summary>
    /// 修改、添加用户窗体拥有的简单属性。Model为“user_info_model”。
    /// </summary>
    public class ModifyOrAddUserViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// 这是一个业务逻辑类，它连接数据友元类和UI层
        /// </summary>
        protected readonly PlatformProcessing _bizLogic;

         /// <summary>
        /// DAL对象
        /// </summary>
        private readonly DataOperate _dataHelper;
         /// <summary>
        /// 保存数据库中实体的集合的列名
        /// </summary>
        protected List<string> listColNames;
        /// <summary>
        /// 数据实体的属性（用户基本信息实体
        /// </summary>
        private user_info _dataEntity;
        /// <summary>
        /// 错误实体，用于向视图层触发验证信息用。
        /// </summary>
        private UserInfoErrorEntity _errorEntity;

         /// <summary>
        /// 角色列表集合
        /// </summary>
        private ObservableCollection<role_info> _roleCollection;

        /// <summary>
        /// The selected role; its setter copies Role_ID and Role_Name into DataEntity.
        /// </summary>
        private role_info _roleSelectedItem;

       /// <summary>
       /// Backing field for _isInital.
       /// </summary>
       private bool initial=false;
         /// <summary>
        /// 是否正在加载初始化，会影响某些触发机制
        /// </summary>
       public bool _isInital
       {
           get { return initial; }
           set { initial = value; }
       }

        /// <summary>
        /// 获取或设置数据实体
        /// </summary>
        public user_info DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// 获取或设置错误实体,用于向视图层触发验证信息用。
        /// </summary>
        public UserInfoErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }
        /// <summary>
        /// 角色列表集合
        /// </summary>
        public ObservableCollection<role_info> RoleCollection
        {
            get { return _roleCollection; }
            set
            {
                _roleCollection = value;
                RaisePropertyChanged("RoleCollection");
            }
        }
        /// <summary>
        /// 角色列表中选择的角色项
        /// </summary>
        public role_info RoleSelectedItem
        {
            get { return _roleSelectedItem; }
            set
            {
                _roleSelectedItem = value;
                // DataEntity must already be assigned, because this setter writes into it;
                // clearing the selection blanks both role fields instead of keeping the old role.
                if (_roleSelectedItem != null)
                    DataEntity.Role_ID = value.Role_ID;
                else
                    DataEntity.Role_ID = String.Empty;
                if (_roleSelectedItem != null)
                    DataEntity.Role_Name = value.Role_Name;
                else
                    DataEntity.Role_Name = String.Empty;
                RaisePropertyChanged("RoleSelectedItem");
            }
        }

        /// <summary>
        /// 窗体初始化回调函数。
        /// 通常用于进行按钮属性、状态、表的初始化。
        /// </summary>
        public override void Initial()
        {
            _filedsInfo= _bizLogic.LoadEntitiesDictionary(EntityName, "parseControl", "importencrease");
            //要用于验证先查询一下这个表的所有列名
            CommonFunctions.SetDLServerDBPath();
            // Column names live in the server database, so the path is switched only for this call
            // and restored right after; the list is later passed to GetDataDic in Submit.
            listColNames = _dataHelper.GetTableColNames(TableName);
            CommonFunctions.SetDLCompanyDBPath();
            _isInital = true;
            //对错误实体初始化
            ErrorEntity = new UserInfoErrorEntity();
            // A non-blank KeyValue means edit mode. Single quotes are doubled for the SQL filter,
            // e.g. O'Neil gives KeyFiled='O''Neil'. Only the first matching row is used, and an
            // empty result fails at [0].
            if (KeyValue != null && !string.IsNullOrWhiteSpace(KeyValue.ToString()))
            {
                CommonFunctions.SetDLServerDBPath();
                DataEntity = _dataHelper.QueryEntityList<user_info>(TableName, string.Format("{0}='{1}'",KeyFiled, Convert.ToString(KeyValue).Replace("'", "''")))[0];
                CommonFunctions.SetDLCompanyDBPath();
            }
            else
            {
                // In add mode an entity already present is reset through ResetDataEntiyValue with
                // continueFields rather than replaced; only a null entity gets a new user_info.
                if (DataEntity != null)
                {
                    ResetDataEntiyValue(DataEntity,continueFields);
                }
                else
                {
                    DataEntity = new user_info();
                }
            }
            // Cleared only after DataEntity is in place, so the whole load runs with the flag on.
            _isInital = false;
        }

        /// <summary>
        /// (非公共方法)将界面的基本信息封装为实体对象，然后向数据库插入实体对象
        /// </summary>
        protected override void Submit()
        {
            try
            {
                // Every write goes to the server database. If an exception is thrown, the catch
                // logs it, switches the path back to the company database and rethrows it.
                CommonFunctions.SetDLServerDBPath();
                Dictionary<string, object> dic = GetDataDic(DataEntity,listColNames);
                //设置键值，以便于在数据层判断是修改还是添加
                if (!string.IsNullOrWhiteSpace((string)KeyValue))
                {
                    // Edit: the key column gets KeyValue and update_timestamp the current time,
                    // and Update finds the row by KeyFiled. The (string) cast needs KeyValue to be
                    // a string or null, and Add throws if GetDataDic already put update_timestamp
                    // in the dictionary.
                    dic[KeyFiled] = KeyValue;
                    dic.Add("update_timestamp", DateTime.Now);
                    _dataHelper.Update(dic, TableName, KeyFiled);
                }
                else
                {
                    // Add: a new GUID in D format, 32 hex digits with hyphens, becomes KeyValue,
                    // so a later Submit on this view model takes the update branch for the same
                    // row.
                    KeyValue =Guid.NewGuid().ToString("D");
                    dic.Add(KeyFiled, KeyValue);
                    dic.Add("update_timestamp", DateTime.Now);
                    _dataHelper.Insert(TableName, dic);
                }
                // Restored only on success; the catch block restores it on failure.
                CommonFunctions.SetDLCompanyDBPath();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "用户基本信息添加");
                CommonFunctions.SetDLCompanyDBPath();
                throw;
            }       
        }

        /// <summary>
        /// (非公共方法)检测所有需要验证数据库的字段是否合格
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh error entity drops earlier messages before BaseAllFiledCheck fills it from
            // DataEntity.
            ErrorEntity = new UserInfoErrorEntity();
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, null);
        }
    }
}
