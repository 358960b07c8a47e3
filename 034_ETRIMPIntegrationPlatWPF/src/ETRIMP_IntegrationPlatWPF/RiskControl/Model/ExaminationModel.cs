/*
 * View-model for one audit item. It holds a title, a ckzbxf_info entity, an error DataSet, and an
 * ItemState and IsEnabled pair that each setter keeps in step with the other. EnabledCommand runs
 * an update against the database, picked by the current IsEnabled value. It then flips IsEnabled,
 * which also moves ItemState.
 */
using System;
using ElraDor.Helper;
using Entities;
using System.Data;
using DradaZo;
using ElraDor;
using ElraDor.ResourceDic.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// 单一窗口审核视图
    /// </summary>
    public class ExaminationModel : ObservableObject
    {
        public ExaminationModel()
        {
            // The fields are set directly, so the constructor sends no notifications and the two
            // setters do not call each other. Both start in the enabled state.
            itemState = ItemState.SelectedItem;
            isEnabled = true;
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                RaisePropertyChanged("Title");
            }
        }

        private string title;

        /// <summary>
        /// 窗口标志
        /// </summary>
        public ItemState ItemState
        {
            get
            {
                return itemState;
            }
            set
            {
                // Setting the same state returns without a notification. This early return also
                // ends the call back from the IsEnabled setter.
                if (value == itemState)
                {
                    itemState = value;
                    return;
                }

                // The field is assigned before IsEnabled changes. For example, setting
                // DisabledItem while enabled sets IsEnabled to false, which sets ItemState to
                // DisabledItem again. That nested call matches the field and returns at once.
                itemState = value;

                // Only DisabledItem disables the item. Any other state enables it.
                if (value == ItemState.DisabledItem)
                {
                    IsEnabled = false;
                }

                else
                {
                    IsEnabled = true;
                }

                RaisePropertyChanged("ItemState");

                itemState = value;
            }
        }

        private ItemState itemState;

        /// <summary>
        /// 窗口是否启用
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                // Without this guard, the two setters would call each other endlessly.
                if (value == isEnabled)
                {
                    return;
                }

                isEnabled = value;
                if (isEnabled)
                {
                    // Enabling always resets the state to SelectedItem, even if another enabled
                    // state was set before.
                    ItemState = ItemState.SelectedItem;
                }
                else
                {
                    ItemState = ItemState.DisabledItem;
                }
                RaisePropertyChanged("IsEnabled");

            }
        }

        private bool isEnabled;

        /// <summary>
        /// 启用命令
        /// </summary>
        public RelayCommand EnabledCommand
        {
            get
            {
                // A new command object is built on every read. It needs Zb_info to be set before
                // it runs.
                return new RelayCommand(() =>
                {
                    // While enabled, the command appends a fixed marker text to every EDI_Obj row
                    // whose content contains tID. It clears IsStart only if at least one row
                    // changed.
                    if (IsEnabled)
                    {
                        var sql = "update ECSMIOP.dbo.EDI_Obj set content = content + '此单已撤回' where Content like '%" + EscapeSql(Zb_info.tID) + "%'";

                        if (new RiskControlBizLogic().ExecuteSql(sql) > 0)
                        {
                            Zb_info.IsStart = false;
                        }
                    }
                    else
                    {
                        // While disabled, the command sets a fixed MStatus code on the EDI_Obj
                        // rows that link through EDI_Guid to the MStatus of the ckzbxf_info row
                        // for tID. It sets IsStart only if at least one row changed.
                        var sql = @"UPDATE ECSMIOP.dbo.EDI_Obj 
                                SET MStatus = '805010150001'
                                WHERE GUID in (SELECT  Guid
                                FROM            ECSMIOP.dbo.EDI_Guid
                                WHERE        (MainGUID IN
                                                             (SELECT        MStatus
                                                               FROM            EVBEVEL_ALLIANCE.dbo.ckzbxf_info
                                                               WHERE        (tID = '" + EscapeSql(Zb_info.tID) + "'))))";

                        if (new RiskControlBizLogic().ExecuteSql(sql) > 0)
                        {
                            Zb_info.IsStart = true;
                        }
                    }

                    // The flip happens whether or not either update changed any rows.
                    IsEnabled = !IsEnabled;


                });
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal. For example, a'b
        /// becomes a''b, and null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }


        /// <summary>
        /// 审核信息实体
        /// </summary>
        public ckzbxf_info Zb_info
        {
            get
            {
                return zb_info;
            }
            set
            {
                zb_info = value;
                RaisePropertyChanged("Zb_info");
            }
        }

        /// <summary>
        /// 审核信息实体
        /// </summary>
        private ckzbxf_info zb_info;

        /// <summary>
        /// 错误信息数据集
        /// </summary>
        public DataSet ErrorDs
        {
            get
            {
                return errorDs;
            }
            set
            {
                errorDs = value;
                RaisePropertyChanged("ErrorDs");
            }
        }

        /// <summary>
        /// 错误信息数据集
        /// </summary>
        private DataSet errorDs;
    }
}
