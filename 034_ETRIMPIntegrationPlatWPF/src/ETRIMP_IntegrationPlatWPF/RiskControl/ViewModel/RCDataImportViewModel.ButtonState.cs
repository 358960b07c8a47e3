/*
 * Sets per-screen button state for the risk-control import view model by writing the strings
 * "true" or "false" into m_ButtonStateDictionary. Entries are looked up by button name, then by
 * IsEnabled or IsVisible. SetButtonState picks its rules from MenuName, EntiyName, CurrentTaskType
 * and, for one menu, the global user right. Only the first rule returns early. The other checks
 * run top to bottom and are mostly not exclusive, so several blocks can write the same button and
 * the last write wins. Entries not named here keep whatever value the dictionary already held.
 */
using System.Windows;
using ETRIMP_Common;
using DetailEntities;
using ElraDor.Helper;
using System.Windows.Threading;
using System.Data.SqlClient;
using static ETRIMP_Common.CommonEnum;
using ETRIMP_BusinessLogic;
using WelveLio;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 风险布控Base-ViewModel
    /// </summary>
    public partial class RCDataImportViewModel : ObservableObject
    {
        /// <summary>
        /// 供导入界面的应用
        /// </summary>
        private void SetButtonState()
        {
            // The menus KJPZCX, JZDJDR and QDYDRDR get sixteen buttons disabled and then leave the
            // method, so no later rule ever applies to them, including the user-right check. Only
            // IsEnabled is written here; visibility keeps its prior value.
            if (MenuName == "KJPZCX" || MenuName == "JZDJDR" || MenuName == "QDYDRDR")
            {
                // The outer index is only read by button name and the inner IsEnabled key is
                // assigned, so every button named here needs an entry in m_ButtonStateDictionary
                // before this method runs.
                m_ButtonStateDictionary["btnAddNew"]["IsEnabled"] = "false";
                m_ButtonStateDictionary["btnModify"]["IsEnabled"] = "false";
                m_ButtonStateDictionary["btnSave"]["IsEnabled"] = "false";//保存按钮
                m_ButtonStateDictionary["btnExport"]["IsEnabled"] = "false"; // 附件导出按钮
                m_ButtonStateDictionary["btnAnalysis"]["IsEnabled"] = "false"; //附件解析按钮
                m_ButtonStateDictionary["btnCopyStoreFile"]["IsEnabled"] = "false"; // 拷贝存储文件按钮              
                m_ButtonStateDictionary["btnDelFileData"]["IsEnabled"] = "false"; //删除文件数据
                m_ButtonStateDictionary["btnDelModifyOper"]["IsEnabled"] = "false"; //修改文件数据
                m_ButtonStateDictionary["btnAddDelModifyHis"]["IsEnabled"] = "false"; //添加记录
                m_ButtonStateDictionary["btnToExcel"]["IsEnabled"] = "false";//导出EXCEL
                m_ButtonStateDictionary["btnEdit"]["IsEnabled"] = "false";//EDIT
                m_ButtonStateDictionary["btnSign"]["IsEnabled"] = "false"; //签名按钮
                m_ButtonStateDictionary["btnRepair"]["IsEnabled"] = "false"; //文件修复
                m_ButtonStateDictionary["btnDelFileDataFormRunLib"]["IsEnabled"] = "false"; //删除运行库中的数据
                m_ButtonStateDictionary["btnCreateDecTask"]["IsEnabled"] = "false"; //生成报文
                m_ButtonStateDictionary["btnModifyFileData"]["IsEnabled"] = "false"; //重生成成功文件

                return;
            }


            // Under the KHD_SBD_HEAD menu the entity decides what changes. Entity KHD_SBD_HEAD
            // gets a visibility layout plus the disabled set, and CD_SBD gets only the disabled
            // set. Any other entity gets neither and is touched only by the user-right rule below.
            if (MenuName == "KHD_SBD_HEAD")
            {
                if (EntiyName == "CD_SBD" || EntiyName == "KHD_SBD_HEAD")//com_filedata 和 KHD_SBD_HEAD 都是用的布控类型的界面
                {
                    if (EntiyName == "KHD_SBD_HEAD")
                    {
                        //顺序和 ABDssddsdwwwwwcaajDEQ.xml中一致
                        //附件管理窗体
                        m_ButtonStateDictionary["btnAddNew"]["IsVisible"] = "true";
                        // For entity KHD_SBD_HEAD, add, modify and save are shown while the rest
                        // of this group is hidden. The following block then disables those three,
                        // so they appear greyed out rather than missing.
                        m_ButtonStateDictionary["btnModify"]["IsVisible"] = "true";
                        m_ButtonStateDictionary["btnSave"]["IsVisible"] = "true";//保存按钮
                        m_ButtonStateDictionary["btnExport"]["IsVisible"] = "false"; // 附件导出按钮
                        m_ButtonStateDictionary["btnAnalysis"]["IsVisible"] = "false"; //附件解析按钮
                        m_ButtonStateDictionary["btnRemoveAnalysis"]["IsVisible"] = "false"; //解除解析按钮
                        m_ButtonStateDictionary["btnCreateDecTask"]["IsVisible"] = "false"; //生成报文
                        m_ButtonStateDictionary["btnRemoveCreateDecTask"]["IsVisible"] = "false"; //解除生成报文
                        m_ButtonStateDictionary["btnRead"]["IsVisible"] = "false"; //读取报文
                        m_ButtonStateDictionary["btnParse"]["IsVisible"] = "false"; //解析报文
                        m_ButtonStateDictionary["btnFileReceive"]["IsVisible"] = "false"; //文件回执
                        m_ButtonStateDictionary["btnCopyStoreFile"]["IsVisible"] = "false"; // 拷贝存储文件按钮              
                        m_ButtonStateDictionary["btnDelFileData"]["IsVisible"] = "false"; //删除文件数据
                        m_ButtonStateDictionary["btnDelModifyOper"]["IsVisible"] = "false"; //修改文件数据
                        m_ButtonStateDictionary["btnAddDelModifyHis"]["IsVisible"] = "false"; //添加记录
                        m_ButtonStateDictionary["btnToExcel"]["IsVisible"] = "false";//导出EXCEL
                        m_ButtonStateDictionary["btnEdit"]["IsVisible"] = "false";//EDIT
                        m_ButtonStateDictionary["btnSign"]["IsVisible"] = "false"; //签名按钮
                        m_ButtonStateDictionary["btnRepair"]["IsVisible"] = "false"; //文件修复
                        m_ButtonStateDictionary["btnDelFileDataFormRunLib"]["IsVisible"] = "false"; //删除运行库中的数据

                    }

                    //顺序和 ABDssddsdwwwwwcaajDEQ.xml中一致
                    //附件管理窗体
                    m_ButtonStateDictionary["btnAddNew"]["IsEnabled"] = "false";
                    // This disabled set does not include btnModifyFileData, unlike the
                    // early-return set, so that button's IsEnabled keeps its prior value here.
                    m_ButtonStateDictionary["btnModify"]["IsEnabled"] = "false";
                    m_ButtonStateDictionary["btnSave"]["IsEnabled"] = "false";//保存按钮
                    m_ButtonStateDictionary["btnExport"]["IsEnabled"] = "false"; // 附件导出按钮
                    m_ButtonStateDictionary["btnAnalysis"]["IsEnabled"] = "false"; //附件解析按钮
                    m_ButtonStateDictionary["btnCopyStoreFile"]["IsEnabled"] = "false"; // 拷贝存储文件按钮              
                    m_ButtonStateDictionary["btnDelFileData"]["IsEnabled"] = "false"; //删除文件数据
                    m_ButtonStateDictionary["btnDelModifyOper"]["IsEnabled"] = "false"; //修改文件数据
                    m_ButtonStateDictionary["btnAddDelModifyHis"]["IsEnabled"] = "false"; //添加记录
                    m_ButtonStateDictionary["btnToExcel"]["IsEnabled"] = "false";//导出EXCEL
                    m_ButtonStateDictionary["btnEdit"]["IsEnabled"] = "false";//EDIT
                    m_ButtonStateDictionary["btnSign"]["IsEnabled"] = "false"; //签名按钮
                    m_ButtonStateDictionary["btnRepair"]["IsEnabled"] = "false"; //文件修复
                    m_ButtonStateDictionary["btnDelFileDataFormRunLib"]["IsEnabled"] = "false"; //删除运行库中的数据
                    m_ButtonStateDictionary["btnCreateDecTask"]["IsEnabled"] = "false"; //生成报文
                }

                // Users whose global right is insp_agency have the delete-file-data button hidden
                // for any entity under this menu. For CD_SBD or KHD_SBD_HEAD the same button is
                // also disabled.
                if (ETRIMP_Common.GlobalSystemParam.UserRight == ETRIMP_Common.CommonEnum.UserRights.insp_agency)
                {
                    m_ButtonStateDictionary["btnDelFileData"]["IsVisible"] = "false"; //删除文件数据
                }
            }
            #region 服务器端报表
            // On the server-side report screen only add and modify are disabled. Both names must
            // match exactly, since string equality here is case-sensitive.
            if (MenuName == "DBCX" && EntiyName == "ONLINE_DECLARE_REPORT")
            {
                m_ButtonStateDictionary["btnAddNew"]["IsEnabled"] = "false";
                m_ButtonStateDictionary["btnModify"]["IsEnabled"] = "false";
            }
            #endregion
            // MenuName is compared with the empty string, so a null MenuName does not match this
            // case. The block first shows add and delete and hides the export and task-message
            // buttons, then reopens some of them by task type.
            if ((MenuName == "" && EntiyName == "CN_RW_HEAD") || (MenuName == "STATE_READ_HEAD" && EntiyName == "CN_RW_HEAD"))
            {
                //顺序和 BEDsdxc.xml中一致
                m_ButtonStateDictionary["btnAddNew"]["IsVisible"] = "true";
                m_ButtonStateDictionary["btnDel"]["IsVisible"] = "true";
                m_ButtonStateDictionary["btnQueryToExcel"]["IsVisible"] = "false";
                m_ButtonStateDictionary["btnCreateDecTask"]["IsVisible"] = "false"; //生成任务报文
                m_ButtonStateDictionary["btnReadCnRW"]["IsVisible"] = "false"; //读取（生产）任务报文
                m_ButtonStateDictionary["btnParseCnRW"]["IsVisible"] = "false"; //解析（生产）任务报文

                // CurrentTaskType is held as text, so each enum member is cast to int and
                // converted to a string before comparing. A value matching neither the receive nor
                // the send number leaves all three task-message buttons hidden.
                if (CurrentTaskType == ((int)ETRIMP_Common.CommonEnum.TaskType.Task_Receive).ToString())//生产任务
                {
                    m_ButtonStateDictionary["btnReadCnRW"]["IsVisible"] = "true"; //读取（生产）任务报文
                    m_ButtonStateDictionary["btnParseCnRW"]["IsVisible"] = "true"; //解析（生产）任务报文
                }
                else if (CurrentTaskType == ((int)ETRIMP_Common.CommonEnum.TaskType.Task_Send).ToString())//下发任务
                {
                    m_ButtonStateDictionary["btnCreateDecTask"]["IsVisible"] = "true"; //生成任务报文
                }
            }
            // For CN_RW_TASKS this hides delete and export. The else-if below tests the same
            // condition and makes btnQueryToExcel visible again, so in the end export is shown and
            // delete stays hidden.
            if ((MenuName == "" && EntiyName == "CN_RW_TASKS") || (MenuName == "STATE_READ_HEAD" && EntiyName == "CN_RW_TASKS"))
            {
                //顺序和 DECsdxc.xml中一致
                m_ButtonStateDictionary["btnDel"]["IsVisible"] = "false";
                m_ButtonStateDictionary["btnQueryToExcel"]["IsVisible"] = "false";
            }
            // These three branches are exclusive. With STATE_READ_HEAD and CN_RW_LOG_DETAIL, the
            // five editing buttons are disabled and export is hidden. The same menu with
            // CN_RW_TASKS takes the else-if, while CN_RW_TASKS under another menu such as DBCX
            // falls to the else and hides export.
            if ((MenuName == "" && EntiyName == "CN_RW_LOG_DETAIL") || (MenuName == "STATE_READ_HEAD" && EntiyName == "CN_RW_LOG_DETAIL"))
            {
                //顺序和 FGCsdxc.xml中一致
                m_ButtonStateDictionary["btnAddNew"]["IsEnabled"] = "false";
                m_ButtonStateDictionary["btnModify"]["IsEnabled"] = "false";
                m_ButtonStateDictionary["btnDel"]["IsEnabled"] = "false";
                m_ButtonStateDictionary["btnSave"]["IsEnabled"] = "false";
                m_ButtonStateDictionary["btnCancel"]["IsEnabled"] = "false";
                m_ButtonStateDictionary["btnQueryToExcel"]["IsVisible"] = "false";
            }
            else if ((MenuName == "" && EntiyName == "CN_RW_TASKS") || (MenuName == "STATE_READ_HEAD" && EntiyName == "CN_RW_TASKS"))
            {
                //顺序和 GHGsdxc.xml中一致
                m_ButtonStateDictionary["btnAddNew"]["IsVisible"] = "false";
                m_ButtonStateDictionary["btnModify"]["IsVisible"] = "false";
                m_ButtonStateDictionary["btnDel"]["IsVisible"] = "false";
                m_ButtonStateDictionary["btnSave"]["IsVisible"] = "false";
                m_ButtonStateDictionary["btnCancel"]["IsVisible"] = "false";
                m_ButtonStateDictionary["btnQueryToExcel"]["IsVisible"] = "true";
            }
            else
            {
                if (EntiyName == "CN_RW_TASKS")
                {
                    m_ButtonStateDictionary["btnQueryToExcel"]["IsVisible"] = "false";
                }
            }
            // For the send task type on STATE_READ_HEAD, btnCreateDecTask is set visible here as
            // well, so it ends up shown for this combination.
            if (MenuName == "STATE_READ_HEAD" && EntiyName == "CN_RW_HEAD" && CurrentTaskType == ((int)ETRIMP_Common.CommonEnum.TaskType.Task_Send).ToString())//StateManage界面则用户自定界面
            {
                //顺序和 UYTsdxc.xml中一致
                m_ButtonStateDictionary["btnCreateDecTask"]["IsVisible"] = "true";
            }
            // RW_BATCH is checked apart from EntiyName and after all entity rules, so these four
            // file-line save buttons are hidden for any entity under that menu.
            if (MenuName == "RW_BATCH")//StateManage界面则用户自定界面
            {
                //顺序和 UYTsdxc.xml中一致
                m_ButtonStateDictionary["btnStoreFileLinePSave"]["IsVisible"] = "false";
                m_ButtonStateDictionary["btnCancelFileLinePSave"]["IsVisible"] = "false";
                m_ButtonStateDictionary["btnAllFileLinePSave"]["IsVisible"] = "false";
                m_ButtonStateDictionary["btnCancelAllFileLinePSave"]["IsVisible"] = "false";
            }
        }
    }
}
